/*
 * An event that reloads a WebView or steps it back or forward in its history.
 */
using UnityEngine;

[EventObjectSetting("WebViewを操作します")]
public class EventWebViewControl : EventObject
{
	public enum ControlType
	{
		[DisplayName("リロード")]
		Reload,
		
		[DisplayName("戻る")]
		Back,
		
		[DisplayName("進む")]
		Forward,
	}
	
	[DisplayName("実行動作")]
	public ControlType controlType;
	
	[DisallowNullOrEmpty]
	[DisplayName("操作対象のWebView")]
	public WebView webView;
	
	public override bool Execute()
	{
		switch(this.controlType)
		{
			case ControlType.Reload:
				this.webView.Reload();
				break;
				
			case ControlType.Back:
				// Back and Forward check CanGoBack and CanGoForward first. When the step is not
				// possible nothing happens, and Execute still returns true.
				if(this.webView.CanGoBack() == true)
				{
					this.webView.GoBack();
				}
				break;
				
			case ControlType.Forward:
				if(this.webView.CanGoForward() == true)
				{
					this.webView.GoForward();
				}
				break;
		}
		
		return true;
	}
}
