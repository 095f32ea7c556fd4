// Stand-in for the Unity engine and the Android device (not rebuilt): screen, input, system
// information, the inspector attributes, and plain components that keep their fields (camera,
// audio, art). Only an orthographic camera's screen/world conversion is real.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }
	public enum KeyCode { None = 0, Escape = 27 }

	public static class Screen
	{
		public static int width = 640;
		public static int height = 1136;
		public static float dpi { get { return 320f; } }
		public static bool fullScreen { get; set; }
		public static ScreenOrientation orientation { get; set; }
	}

	/// <summary>Input as the start sets it: a key pressed for one frame; no mouse button is down.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static int pressedFrame = -1;
		public static Vector3 mousePosition;
		public static Vector3 acceleration { get { return Vector3.zero; } }
		public static readonly Compass compass = new Compass();
		public static readonly Gyroscope gyro = new Gyroscope();
		/// <summary>The key counts as pressed down during the next frame.</summary>
		public static void Press(KeyCode key) { if (pressedFrame != Engine.FrameCount) pressed.Clear(); pressed.Add(key); pressedFrame = Engine.FrameCount; }
		public static bool GetKeyDown(KeyCode key) { return pressedFrame == Engine.FrameCount && pressed.Contains(key); }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
	}
	public class Compass { public bool enabled { get; set; } }
	public class Gyroscope { public bool enabled { get; set; } }

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get { return File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName; }
		}
		public static string deviceModel { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
		public static int graphicsMemorySize { get { return 0; } }
	}

	/// <summary>Unity's built-in layer names; an unnamed user layer N answers to "Layer N".</summary>
	public static class LayerMask
	{
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public static int NameToLayer(string layerName)
		{
			int index = Array.IndexOf(builtIn, layerName);
			if (index >= 0 && layerName != "") return index;
			return layerName.StartsWith("Layer ") && int.TryParse(layerName.Substring(6), out int n) && n < 32 ? n : -1;
		}
	}

	/// <summary>Nothing is drawn.</summary>
	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public static class QualitySettings { public static int vSyncCount { get; set; } }

	public static class Caching
	{
		public static bool CleanCache() { Debug.Log("Caching.CleanCache"); return true; }
		public static bool IsVersionCached(string url, int version) { return false; }
	}

	public class Camera : Behaviour
	{
		public float depth;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float fieldOfView = 60f;
		public bool orthographic = true;
		public float orthographicSize = 1f;
		public int cullingMask = -1;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public static Camera[] allCameras
		{
			get { return Engine.Roots().SelectMany(r => r.GetComponentsInChildren<Camera>(false)).Where(c => c.enabled).ToArray(); }
		}

		/// <summary>Screen pixels (origin bottom left) to world, for an orthographic camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float vx = p.x / Screen.width * 2f - 1f, vy = p.y / Screen.height * 2f - 1f;
			Vector3 local = new Vector3(vx * orthographicSize * aspect, vy * orthographicSize, p.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(local.x / (orthographicSize * aspect) * 0.5f + 0.5f, local.y / orthographicSize * 0.5f + 0.5f, local.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
	}

	public class Texture : Object { public int width, height; }
	public enum TextureFormat { RGB24 = 3 }
	/// <summary>Blank: nothing is drawn, so nothing is read or encoded.</summary>
	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
		public byte[] EncodeToPNG() { return new byte[0]; }
	}
	public class Material : Object
	{
		public Texture mainTexture;
		public Vector2 mainTextureOffset, mainTextureScale = new Vector2(1f, 1f);
		public Material() { }
		public Material(Shader shader) { }
		public Material(Material source) { mainTexture = source?.mainTexture; }
	}
	public class Shader : Object { }
	public class Font : Object { }
	public class TextAsset : Object { public string text = string.Empty; }

	/// <summary>A clip as a blank placeholder: length 0 unless set.</summary>
	public class AudioClip : Object { public float length { get; set; } }

	/// <summary>Keeps its fields; a play lasts the clip's length, so a blank clip ends at once.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public int priority = 128;
		public float volume = 1f;
		public float time;
		public int timeSamples;
		float endTime = -1f;
		public bool isPlaying { get { return endTime >= 0f && (loop && clip != null && clip.length > 0f || Time.realtimeSinceStartup < endTime); } }
		public void Play() { endTime = Time.realtimeSinceStartup + (clip == null ? 0f : clip.length - time); }
		public void Stop() { endTime = -1f; time = 0f; }
		public void Pause() { endTime = -1f; }
		public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f) { }
	}

	public class Renderer : Component { public bool enabled = true; public Material material; }
	public class MeshRenderer : Renderer { }
	public class TextMesh : Component { public string text = string.Empty; public Color color = Color.white; }
	public class Collider : Component
	{
		public bool enabled = true;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}
	/// <summary>Bounds in world space from the center and radius, scaled as the transform is.</summary>
	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))) * 2f;
				return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r));
			}
		}
	}
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)));
			}
		}
	}
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	/// <summary>A play ends at once.</summary>
	public class Animation : Behaviour
	{
		public bool isPlaying { get { return false; } }
		public bool Play() { return true; }
		public bool Play(string animationName) { return true; }
		public void Stop() { }
		public void CrossFade(string animationName) { }
		public bool IsPlaying(string animationName) { return false; }
		/// <summary>The clips set on the component; foreach gives a state for each.</summary>
		public AnimationClip[] animations = new AnimationClip[0];
		public System.Collections.IEnumerator GetEnumerator() { foreach (AnimationClip c in animations) yield return new AnimationState { name = c.name }; }
	}
	/// <summary>A play ends at once.</summary>
	public class ParticleSystem : Component
	{
		public bool loop;
		public float startSize = 1f;
		public bool isPlaying { get { return false; } }
		public void Play(bool withChildren = true) { }
		public void Stop(bool withChildren = true) { }
		public void Pause(bool withChildren = true) { }
		public void Clear(bool withChildren = true) { }
	}
}

namespace UnityEngine
{
	public class GUIContent
	{
		public string text;
		public GUIContent(string text = "") { this.text = text; }
	}
}
