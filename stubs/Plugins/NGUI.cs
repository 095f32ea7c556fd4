// Stand-in for NGUI (a UI library, not rebuilt): widgets keep their fields, tweens play over time
// and call their finished target, and nothing is drawn.
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
	/// <summary>Text that DialogDefine gives a dialog's label in place of its own.</summary>
	public string replaceText { set { text = value; } }
	public UIFont font;
	/// <summary>The text's size in characters: the longest line by the number of lines.</summary>
	public Vector2 relativeSize
	{
		get { string[] lines = text.Split('\n'); return new Vector2(lines.Max(l => l.Length), lines.Length); }
	}
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UILocalize : MonoBehaviour
{
	public string key;
	/// <summary>The label shows the key's text in the current language.</summary>
	public void Localize() { UILabel label = GetComponent<UILabel>(); if (label != null) label.text = Localization.instance.Get(key); }
}

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }
}

public class UICamera : MonoBehaviour
{
	/// <summary>Orders the UI cameras by depth; nothing is drawn here, so there is nothing to order.</summary>
	public static void Sort() { }
	/// <summary>The touch being handled; the start's taps use this one.</summary>
	public class MouseOrTouch { public bool isDraggable = true; }
	public static MouseOrTouch currentTouch = new MouseOrTouch();
	public static RaycastHit lastHit;
	public Camera cachedCamera { get { return camera; } }
	/// <summary>The UI camera whose culling mask draws the layer.</summary>
	public static UICamera FindCameraForLayer(int layer)
	{
		foreach (GameObject root in Engine.Roots())
			foreach (UICamera c in root.GetComponentsInChildren<UICamera>())
				if (c.camera != null && (c.camera.cullingMask & (1 << layer)) != 0) return c;
		return null;
	}
}

public static class NGUITools
{
	public static float soundVolume = 1f;
}

/// <summary>Plays from 0 to 1 (or back) over duration, then calls callWhenFinished on eventReceiver.</summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	float factor;
	float direction = 1f;

	public float tweenFactor { get { return factor; } set { factor = Mathf.Clamp01(value); } }
	public float amountPerDelta { get { return duration > 0f ? direction / duration : direction * 1000f; } }

	void Update()
	{
		factor = Mathf.Clamp01(factor + amountPerDelta * Time.deltaTime);
		OnUpdate(factor);
		if (direction > 0f ? factor >= 1f : factor <= 0f)
		{
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
	}

	protected abstract void OnUpdate(float value);

	public void Play(bool forward)
	{
		direction = forward ? 1f : -1f;
		enabled = true;
	}

	public void Reset()
	{
		factor = direction > 0f ? 0f : 1f;
		OnUpdate(factor);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float value)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.alpha = Mathf.Lerp(from, to, value);
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = go.GetComponent<TweenAlpha>() ?? go.AddComponent<TweenAlpha>();
		UIWidget widget = go.GetComponent<UIWidget>();
		tween.from = widget != null ? widget.alpha : 1f;
		tween.to = alpha;
		tween.duration = duration;
		tween.tweenFactor = 0f;
		tween.Play(true);
		return tween;
	}
}

public class UISlider : MonoBehaviour
{
	public delegate void OnValueChange(float value);
	public Transform foreground;
	public OnValueChange onValueChange;
	/// <summary>Another sprite becomes the bar.</summary>
	public void SetForeground(Transform bar) { foreground = bar; }
	float value;

	/// <summary>Setting a new value calls onValueChange.</summary>
	public float sliderValue
	{
		get { return value; }
		set
		{
			float clamped = Mathf.Clamp01(value);
			if (this.value == clamped) return;
			this.value = clamped;
			if (onValueChange != null) onValueChange(clamped);
		}
	}
}

public class UIFont : MonoBehaviour { }
public class UIAtlas : MonoBehaviour
{
	public class Sprite { public string name = string.Empty; public Rect outer; }
	public Material spriteMaterial;
}
public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName = string.Empty;
	public UIAtlas.Sprite GetAtlasSprite() { return new UIAtlas.Sprite { name = spriteName }; }
}

public class UIPanel : MonoBehaviour { public Vector4 clipRange; }

/// <summary>Lays its active children out in cells, in one line.</summary>
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow = false;

	void LateUpdate() { if (repositionNow) Reposition(); }

	public void Reposition()
	{
		repositionNow = false;
		int x = 0;
		foreach (Transform child in transform)
		{
			if (child.gameObject.activeSelf) child.localPosition = new Vector3(cellWidth * x++, 0f, 0f);
		}
	}
}

/// <summary>Stacks its active children downwards, each below the last.</summary>
public class UITable : MonoBehaviour
{
	public bool repositionNow = false;
	public float rowHeight = 100f;

	void LateUpdate() { if (repositionNow) Reposition(); }

	public void Reposition()
	{
		repositionNow = false;
		int row = 0;
		foreach (Transform child in transform)
			if (child.gameObject.activeSelf) child.localPosition = new Vector3(0f, -rowHeight * row++, 0f);
	}
}

/// <summary>A scroll view: moving it moves its content; nothing is clipped here.</summary>
public class UIDraggablePanel : MonoBehaviour
{
	public delegate void OnStopScroll(UIDraggablePanel panel, Vector4 clipRange);
	public static event OnStopScroll StopScrollEvent;
	public Vector3 offset { get; private set; }

	public void MoveRelative(Vector3 relative)
	{
		offset += relative;
		transform.localPosition += relative;
		if (StopScrollEvent != null) StopScrollEvent(this, GetComponent<UIPanel>() != null ? GetComponent<UIPanel>().clipRange : Vector4.zero);
	}
	public void ResetPosition() { transform.localPosition -= offset; offset = Vector3.zero; }
	public void Resume() { }
}

public class UIScrollBar : MonoBehaviour { public float scrollValue; }
public class UIInput : MonoBehaviour
{
	public string text = string.Empty;
	/// <summary>Typed characters, as UICamera sends them.</summary>
	void OnInput(string input) { text += input; }
}
public class UIImageButton : MonoBehaviour { public bool isEnabled = true; }
public class UIPopupList : MonoBehaviour { public System.Collections.Generic.List<string> items = new System.Collections.Generic.List<string>(); }

