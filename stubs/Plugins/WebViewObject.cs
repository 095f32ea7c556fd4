// Stand-in for the WebViewObject plugin, a native browser view (not rebuilt): keeps its URL (with
// a back/forward history), margins and visibility; EvaluateJS does nothing and no page is loaded.
using System;
using System.Collections.Generic;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public string Url;
	public int Left, Top, Right, Bottom;
	public bool Visible;
	public Action<string> Callback;
	readonly List<string> history = new List<string>();
	int current = -1;

	public void Init(Action<string> cb) { Callback = cb; }
	public void SetMargins(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
	public void SetVisibility(bool v) { Visible = v; }
	public void EvaluateJS(string js) { }

	public void LoadURL(string url)
	{
		history.RemoveRange(current + 1, history.Count - current - 1);
		history.Add(url);
		current++;
		Url = url;
	}
	public void PostURL(string url, string data) { LoadURL(url); }
	public void LoadHtml(string url, string html) { LoadURL(url); }

	public bool CanGoBack() { return current > 0; }
	public bool CanGoForward() { return current < history.Count - 1; }
	public void GoBack() { if (CanGoBack()) Url = history[--current]; }
	public void GoForward() { if (CanGoForward()) Url = history[++current]; }
	public void Reload() { }
}
