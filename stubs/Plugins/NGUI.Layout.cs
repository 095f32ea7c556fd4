// Stand-in for NGUI (a UI library, not rebuilt): the root's sizing fields, viewports, widget bounds
// and the localization table.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public bool automatic = true;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;
}

public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public float fullSize = 1f;
}

public static class NGUIMath
{
	/// <summary>
	/// The bounds of the widgets under root, in relativeTo's space; a widget is its localScale
	/// across, centred on its position (NGUI 2's sizing).
	/// </summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform root)
	{
		UIWidget[] widgets = root.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
		Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
		foreach (UIWidget w in widgets)
		{
			Vector3 center = relativeTo.InverseTransformPoint(w.transform.position);
			Vector3 half = w.transform.localScale * 0.5f;
			min = new Vector3(Mathf.Min(min.x, center.x - half.x), Mathf.Min(min.y, center.y - half.y), Mathf.Min(min.z, center.z));
			max = new Vector3(Mathf.Max(max.x, center.x + half.x), Mathf.Max(max.y, center.y + half.y), Mathf.Max(max.z, center.z));
		}
		return new Bounds((min + max) * 0.5f, max - min);
	}
}

/// <summary>
/// The text of each key in the current language: a language is a TextAsset of "key = value" lines,
/// taken from languages by name or else from Resources.
/// </summary>
public class Localization : MonoBehaviour
{
	static Localization me;
	public string startingLanguage = "Japanese";
	public TextAsset[] languages = new TextAsset[0];
	string language;
	readonly Dictionary<string, string> table = new Dictionary<string, string>();

	public static Localization instance
	{
		get
		{
			if (me == null) me = FindObjectOfType<Localization>() ?? new GameObject("Localization").AddComponent<Localization>();
			return me;
		}
	}

	public string currentLanguage
	{
		get { return language ?? startingLanguage; }
		set
		{
			language = value;
			table.Clear();
			TextAsset asset = System.Array.Find(languages, l => l != null && l.name == value) ?? Resources.Load<TextAsset>(value);
			if (asset == null) return;
			foreach (string line in asset.text.Split('\n'))
			{
				int eq = line.IndexOf('=');
				if (eq > 0) table[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
			}
		}
	}

	public string Get(string key) { return key != null && table.TryGetValue(key, out string value) ? value : key; }
}
