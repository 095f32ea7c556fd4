using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ダイアログ定義(Resources/DialogDefine)
/// </summary>
public class DialogDefine : FU2ScriptableObject<DialogDefine>
{
	[Serializable]
	public class DialogData
	{
		/// <summary>animationsの番号</summary>
		public int animationId = 0;
		public GameObject prefab;
		public string[] replaceText = new string[0];
	}

	[Serializable]
	public class DialogDictionary : SerializedDictionary<DialogData>
	{
		[Serializable]
		public class DialogKeyValue : KeyValue
		{
		}

		[DictionaryList]
		public DialogKeyValue[] DictionaryList = new DialogKeyValue[0];

		protected override Dictionary<string, DialogData> GetDictionary()
		{
			return CreateDictionary<DialogKeyValue>(DictionaryList);
		}
	}

	public int startCameraDepth = 10;
	/// <summary>一番上のダイアログだけを表示する</summary>
	public bool visibleTopOnly = false;
	public DialogDictionary dialogs = new DialogDictionary();
	/// <summary>ダイアログの開閉演出</summary>
	public GameObject[] animations = new GameObject[0];
}
