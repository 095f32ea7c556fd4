using UnityEngine;

public class Option : FU2Behaviour
{
	protected override void OnResume()
	{
	}

	private void Help()
	{
		// The device model is escaped, since it may hold spaces or reserved characters.
		string url = "http://support.example/qna?id=" 
					+ ServerData.userId + "&device=" + EscapeURL( SystemInfo.deviceModel );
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
