/*
 * Checks the typed name and sends it as the user's new name. OnDeside refuses empty or space-only
 * input with a dialog and otherwise posts the text. ResponseUpdateUserName shows the NG-word
 * dialog or a generic error, or on success stores the name locally and closes.
 */
using UnityEngine;

public class WindowNameInput : FU2Behaviour
{
	[SerializeField, DisplayName("名前入力")]
	UIInput input;


	[SerializeField, DisplayName("NGワードのダイアログ")]
	EventManager openNGWord;
	[SerializeField, DisplayName("名無しのダイアログ")]
	EventManager openEmpty;

	void OnInput( string text )
	{
	}

	void OnDeside()
	{
		if(string.IsNullOrEmpty(input.text))
		{
			openEmpty.EventExecute();
			return;
		}
		else
		{
			string checkStr = input.text;
			checkStr = checkStr.Replace(" ", string.Empty).Replace("　", string.Empty);
			if(string.IsNullOrEmpty(checkStr))
			{
				openEmpty.EventExecute();
				return;
			}
		}

		DWConnection connection = DWRequest.Create("user/updateUserName", new APIReqUpdateUserName(input.text));
		connection.OnResponse += ResponseUpdateUserName;
		connection.Send();
	}

	void ResponseUpdateUserName(WWW response)
	{
		APIResUpdateUserName parameter = DWResponse.GetResponse<APIResUpdateUserName>( response );

		if( parameter.IsError )
		{
			if ( parameter.ret_code == (int)APIResponse.ResponseCode.NGWord )
			{
				openNGWord.EventExecute();
			}
			else
			{
				// リクエスト処理エラーダイアログを開く
				DialogManager.Open("Error2");
			}
			return;
		}
		ServerData.nickname = input.text;
		if (ServerData.userDatas.ContainsKey(ServerData.userId)) {
			ServerData.userDatas[ServerData.userId].name = input.text;
		}

		DialogManager.Close("Close", 1);
	}
}
