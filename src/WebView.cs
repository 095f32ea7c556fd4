/*
 * Shows a native web view over the screen area covered by this object's collider and relays page
 * messages to target GameObjects. Awake stores the inspector URL and visibility, then hides the
 * view. Start creates the WebViewObject, computes a scale from the screen-fit settings, sets the
 * margins and then applies the stored URL and visibility. The visible field holds the wanted
 * state; the Visible setter loads the current content and shows the view, or hides it and blanks
 * the page.
 */
using UnityEngine;
using System;

[AddComponentMenu("FU2/UI/Web View")]
public class WebView : MonoBehaviour
{
	#region 変数
	/// <summary>
	/// Each page message is sent by SendMessage to every one of these; a target without a matching
	/// method is allowed.
	/// </summary>
	[SerializeField]
	private GameObject[] targets;

	private WebViewObject webView;
	private int marginLeft;
	private int marginTop;
	private int marginRight;
	private int marginBottom;
	private bool isStarted = false;
	private string postData;
	private string htmlData;
	#endregion

	#region プロパティ
	//html
	[SerializeField]
	private bool visible = true;
	[SerializeField]
	private string url = string.Empty;
	private float viewRatio = 1.0f;
	private string cacheUrl = string.Empty;
	private string initUrl = string.Empty;
	private bool initVisible = true;
	#endregion

	#region メソッド
	private void Awake()
	{
		// inspectorにて予め変更されていた値を保存しておく.
		initUrl = url;
		initVisible = visible;

		// メッセージでのみ表示させるのでここでは表示させない.
		visible = false;
	}

	// Use this for initialization
	void Start()
	{
		webView = new GameObject("WebViewObject").AddComponent<WebViewObject>();

		webView.Init((msg) =>
		{
			OnJavascriptMessage(msg);
		});

		// インスペクタで表示したい為に上位のコンポーネントからコードで取得.
		ApplicationDefine.RatioKeep ratioKeep = ApplicationDefine.ScreenRatioKeep;
		float screenRatio = ApplicationDefine.ScreenRatio;
		UIRootScreenSize screenSize = UIRootScreenSize.GetComponent(transform);
		if (screenSize != null)
		{
			ratioKeep = screenSize.RatioKeep;
			screenRatio = screenSize.ScreenRatio;
		}

		// With a ratio-keep mode the scale is the fit ratio; otherwise it is screen height over
		// design height, e.g. 1920 / 960 = 2.
		viewRatio = (ratioKeep != ApplicationDefine.RatioKeep.None) ? screenRatio : (float)Screen.height / ApplicationDefine.ScreenHeight;
		// rectの割合は常に見る.
		Resize();

		isStarted = true;

		// ここで表示させる.
		if (!string.IsNullOrEmpty (initUrl)) {
			Url = initUrl;
		}

		Visible = initVisible;
	}

	private void OnEnable()
	{
		if (isStarted)
		{
			Resize();
		}

		// If visible is set here, OnDisable found the view shown, so the view is shown again.
		if (isStarted && (visible))
		{
			Visible = true;
		}
	}

	private void OnDisable()
	{
		if (Visible)
		{
			Visible = false;
			// The Visible setter has just cleared the field; it is set back to true so OnEnable
			// restores the view.
			visible = true;
		}
	}

	private void OnDestroy()
	{
		// The native web view lives on its own GameObject, so it goes with this component.
		if (webView != null)
		{
			Destroy(webView.gameObject);
		}
	}

	private void OnJavascriptMessage(string message)
	{
		// Messages starting with http open externally. Others are a method name, optionally
		// followed by @ and a URL-escaped argument; e.g. "Close@a%20b" calls Close with "a b" on
		// each target.
		if (message.StartsWith("http"))
		{
			Application.OpenURL(message);
		}
		else
		{
			int splitIndex = message.IndexOf("@");
			if (splitIndex == -1)
			{
				foreach (GameObject target in targets) {
					target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
				}
			}
			else
			{
				string functionName = message.Substring(0, splitIndex);
				string functionParam = WWW.UnEscapeURL(message.Substring(splitIndex + 1));
				foreach (GameObject target in targets) {
					target.SendMessage(functionName, functionParam, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	public void Resize()
	{
		float x = 1 / this.transform.lossyScale.x;
		float y = 1 / this.transform.lossyScale.y;

		float sizeX = this.collider.bounds.size.x;
		float sizeY = this.collider.bounds.size.y;
		float scale = viewRatio;

		// Takes the collider's top-right corner, divided by the lossy scale and multiplied by the
		// view ratio, as a pixel offset from the screen center; each margin is the gap from the
		// resulting rectangle to a screen edge.
		float centerX = (this.collider.bounds.center.x + (sizeX / 2f)) * x * scale;
		float centerY = (this.collider.bounds.center.y + (sizeY / 2f)) * y * scale;

		// E.g. on a screen 1000 wide, a right edge at 300 and a width of 400 give marginRight 200
		// and marginLeft 400.
		sizeX = sizeX * x * scale;
		sizeY = sizeY * y * scale;

		// 右側の余白を取得.
		this.marginRight = (Screen.width / 2) - (int)centerX;
		// 上部の余白を取得.
		this.marginTop = (Screen.height / 2) - (int)centerY;
		// 左側の余白を取得
		this.marginLeft = Screen.width - (marginRight + (int)sizeX);
		// 下部の余白を取得.
		this.marginBottom = Screen.height - (marginTop + (int)sizeY);

		if (this.marginLeft < 0) { this.marginLeft = 0; }
		if (this.marginTop < 0) { this.marginTop = 0; }
		if (this.marginRight < 0) { this.marginRight = 0; }
		if (this.marginBottom < 0) { this.marginBottom = 0; }
		if (webView != null)
		{
			webView.SetMargins(marginLeft, marginTop, marginRight, marginBottom);
		}
	}

	public string Url
	{
		set
		{
			url = value;
			postData = null;
			htmlData = null;

			// Appends a tick-count parameter so each set yields a distinct URL, e.g. page?a=1
			// becomes page?a=1&dtnt= followed by the ticks; the getter still returns the plain
			// URL.
			if (url.Contains("?")) {
				cacheUrl = url + "&dtnt=" + DateTime.Now.Ticks;
			} else {
				cacheUrl = url + "?dtnt=" + DateTime.Now.Ticks;
			}

			// While hidden, nothing loads; the Visible setter loads cacheUrl when the view is next
			// shown.
			if (webView != null && visible)
			{
				webView.LoadURL(cacheUrl);
			}
		}

		get
		{
			return url;
		}
	}

	public void LoadPost(string url, string data)
	{
		if (!string.IsNullOrEmpty (url)) {
			// Clears visible around the Url setter so it only rebuilds cacheUrl and does not start
			// a GET that the POST below would replace.
			bool old = visible;
			visible = false;
			Url = url;
			visible = old;
		}

		postData = data;
		htmlData = null;
		if (webView != null && visible)
		{
			webView.PostURL(cacheUrl, postData);
		}
	}

	public void LoadHtml(string url, string html)
	{
		if (!string.IsNullOrEmpty (url)) {
			bool old = visible;
			visible = false;
			Url = url;
			visible = old;
		}

		postData = null;
		htmlData = html;
		if (webView != null && visible)
		{
			webView.LoadHtml(cacheUrl, htmlData);
		}
	}

	//html
	public bool Visible
	{
		set
		{
			// Before Start only the wanted state is stored; Start applies it.
			if(!isStarted) {
				// Awake直後は初期化前なので実行形跡をおこなわない.
				initVisible = value;
			} else {
					
				visible = value;
				if (webView != null)
				{
					if (visible && gameObject.activeInHierarchy)
					{
						// HTML takes precedence over POST data, which takes precedence over a
						// plain GET; each loader clears the other kind, so at most one is set.
						if (!string.IsNullOrEmpty(htmlData))
						{
							webView.LoadHtml(cacheUrl, htmlData);
						}
						else if (!string.IsNullOrEmpty(postData))
						{
							webView.PostURL(cacheUrl, postData);
						}
						else
						{
							webView.LoadURL(cacheUrl);
						}
						webView.SetMargins(marginLeft, marginTop, marginRight, marginBottom);
						webView.SetVisibility(true);
						// On page load, defines window.Unity.call(message), which adds an iframe
						// with a unity: URL and removes it at once.
						webView.EvaluateJS("window.addEventListener('load', function() {" +
										   "  window.Unity = {" +
										   "    version:1," +
										   "    call:function(message) {" +
										   "      var iframe = document.createElement('IFRAME');" +
										   "      iframe.setAttribute('src', 'unity:' + message);" +
										   "      document.documentElement.appendChild(iframe);" +
										   "      iframe.parentNode.removeChild(iframe);" +
										   "      iframe = null;" +
										   "    }" +
										   "  };" +
										   "}, false);");
					}
					else
					{
						webView.SetVisibility(false);

						// メモリを解放.
						webView.LoadURL("about:blank");
					}
				}
			}
		}

		get
		{
			return visible;
		}
	}

	/// <summary>
	/// 戻る.
	/// </summary>
	public void GoBack()
	{
		if (webView != null) {
			webView.GoBack ();
		}
	}
		
	/// <summary>
	/// 戻れるかどうか.
	/// </summary>
	/// <returns>The back.</returns>
	public bool CanGoBack()
	{
		if (webView != null) {
			return webView.CanGoBack ();
		}

		return false;
	}

	/// <summary>
	/// 進む.
	/// </summary>
	public void GoForward()
	{
		if (webView != null) {
			webView.GoForward ();
		}
	}

	/// <summary>
	/// 進める.
	/// </summary>
	/// <returns><c>true</c>, if forward was caned, <c>false</c> otherwise.</returns>
	public bool CanGoForward()
	{
		if (webView != null) {
			return webView.CanGoForward ();
		}

		return false;
	}

	/// <summary>
	/// リロード.
	/// </summary>
	public void Reload()
	{
		if (webView != null) {
			webView.Reload ();
		}
	}

	/// <summary>
	/// 編集デバッグ用
	/// </summary>
	private void OnDrawGizmos()
	{
		// Edit mode only: draws in yellow the XY rectangle of the collider, the same area Resize
		// maps to the web view.
		if (!Application.isPlaying)
		{
			// 左下の位置に変更
			Vector3 origin = collider.bounds.center;
			origin.x -= collider.bounds.size.x / 2;
			origin.y -= collider.bounds.size.y / 2;

			Vector3 x = new Vector3(collider.bounds.size.x, 0, 0);
			Vector3 y = new Vector3(0, collider.bounds.size.y, 0);

			Gizmos.color = Color.yellow;
			Gizmos.DrawLine(origin, origin + x);
			Gizmos.DrawLine(origin, origin + y);

			Gizmos.DrawLine(origin + x + y, origin + x);
			Gizmos.DrawLine(origin + x + y, origin + y);
		}
	}
	#endregion
}
