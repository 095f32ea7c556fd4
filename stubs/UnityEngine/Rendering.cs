// Stand-in for the Unity engine (not rebuilt): the scene render settings, the profiler, the social
// platform types, animation clips and ray hits: values kept as set, nothing drawn and no physics.
namespace UnityEngine
{
	public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor;
		public static FogMode fogMode = FogMode.ExponentialSquared;
		public static float fogDensity;
		public static float fogStartDistance;
		public static float fogEndDistance = 300f;
		public static Color ambientLight;
		public static float haloStrength;
		public static float flareStrength;
		public static Material skybox;
	}

	/// <summary>Memory figures of this process.</summary>
	public static class Profiler
	{
		public static uint usedHeapSize { get { return (uint)System.Environment.WorkingSet; } }
		public static uint GetMonoUsedSize() { return (uint)System.GC.GetTotalMemory(false); }
		public static uint GetMonoHeapSize() { return (uint)System.Math.Max(System.GC.GetTotalMemory(false), System.GC.GetGCMemoryInfo().TotalCommittedBytes); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public enum TimeScope { Today = 0, Week = 1, AllTime = 2 }
}

namespace UnityEngine
{
	public class AnimationClip : Object { }
	public class AnimationState { public string name; }
	/// <summary>What a ray hit; no physics runs here, so only what a caller sets.</summary>
	public struct RaycastHit { public Transform transform; }
}
