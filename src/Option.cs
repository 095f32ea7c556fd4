using UnityEngine;

public class Option : FU2Behaviour
{
	protected override void OnResume()
	{
	}

	private void Help()
	{
		// The user id and device model are appended without escaping.
		string url = "http://support.example/qna?id=" 
					+ ServerData.userId + "&device=" + SystemInfo.deviceModel;
		Application.OpenURL ( url );
	}

	private string EscapeURL(string url)
	{
		return WWW.EscapeURL( url );
	}

	private void FacebookLogout()
	{
		FacebookMng.Instance.Logout();
	}
}
