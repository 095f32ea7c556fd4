/*
 * A ScriptableObject asset that holds the fade list and one entry per scene, read through static
 * accessors on Instance. Scene lookup is a linear search by name that throws for an undefined
 * scene, so every scene name that is used must be in the asset.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// シーン定義(Resources/SceneDefine)
/// シーンのカテゴリ、パーツ、必要なシーン、削除可能、同一再開の設定とフェード一覧
/// </summary>
public class SceneDefine : FU2ScriptableObject<SceneDefine>
{
	[Serializable]
	public class SceneData
	{
		public string sceneName = string.Empty;
		public string category = string.Empty;
		/// <summary>単体では開けない部品のシーン</summary>
		public bool isParts = false;
		/// <summary>カテゴリが変わる遷移で破棄してよい</summary>
		public bool isDeletable = true;
		/// <summary>表示中でも遷移時に一時停止と再開をする</summary>
		public bool isSameResume = false;
		/// <summary>一緒に読み込むシーン</summary>
		public string[] needScenes = new string[0];
	}

	[Serializable]
	public class SceneDataList
	{
		public SceneData[] list = new SceneData[0];

		public SceneData this[string sceneName]
		{
			get
			{
				foreach (SceneData data in list)
				{
					if (data.sceneName == sceneName) return data;
				}
				// An undefined scene name is an error here rather than a null result.
				throw new KeyNotFoundException("Scene not defined: " + sceneName);
			}
		}
	}

	public SceneFade[] fadeList = new SceneFade[0];
	public SceneDataList sceneList = new SceneDataList();

	public static SceneFade[] FadeList { get { return Instance.fadeList; } }
	public static SceneDataList SceneList { get { return Instance.sceneList; } }

	public static SceneData GetSceneData(string sceneName)
	{
		return SceneList[sceneName];
	}

	public static List<string> GetNeedSceneList(string sceneName)
	{
		// A new list is returned, so callers can add to or remove from it without changing the
		// asset's array.
		return new List<string>(SceneList[sceneName].needScenes);
	}
}
