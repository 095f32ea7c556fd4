// Stand-in for the Unity engine (not rebuilt): the frame loop that Unity runs around the scripts.
// Awake and OnEnable when a component comes alive, Start before its first Update, Update,
// coroutines, LateUpdate, end-of-frame coroutines, then destruction. Step() runs one frame; the
// start and the tests call it. Scenes are not files here: LoadLevel hands the name to SceneLoader.
// Later puts a call off to the start of the next frame, as an outside service answers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<(AsyncOperation op, string name, bool additive)> loads = new List<(AsyncOperation, string, bool)>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		static readonly List<Action> later = new List<Action>();

		/// <summary>Objects made while this is set are prefab assets: no frame loop, not in the scene.</summary>
		public static bool BuildingAsset;
		/// <summary>Seconds of game time a frame lasts.</summary>
		public static float FrameTime = 1f / 30f;
		/// <summary>Builds the named scene's objects; the flag says additive.</summary>
		public static Action<string, bool> SceneLoader;
		/// <summary>Called every frame after Update, for the trigger checks.</summary>
		public static event Action Physics;
		public static bool QuitRequested { get; set; }
		public static int FrameCount { get; private set; }

		internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
		internal static void RemoveRoot(GameObject go) { roots.Remove(go); }
		public static GameObject[] Roots() { return roots.Where(r => !r.destroyed).ToArray(); }
		/// <summary>Runs the action at the start of the next frame.</summary>
		public static void Later(Action action) { later.Add(action); }

		// ---- lifecycle ----
		internal static void Awaken(Component c)
		{
			if (c.awoken || c.destroyed || c.gameObject.asset) return;
			c.awoken = true;
			if (c is MonoBehaviour) Invoke(c, "Awake", null, false);
			if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) SetEnabledCalled(c, true);
		}
		static void SetEnabledCalled(Component c, bool value)
		{
			if (c.enabledCalled == value || c.gameObject.asset) return;
			c.enabledCalled = value;
			if (c is MonoBehaviour) Invoke(c, value ? "OnEnable" : "OnDisable", null, false);
		}
		internal static void EnableChanged(Behaviour b) { SetEnabledCalled(b, b.enabled); }
		internal static void Activated(GameObject go)
		{
			if (!go.active || go.destroyed || go.asset) return;
			foreach (Component c in go.components.ToArray())
			{
				if (!c.awoken) Awaken(c);
				else if (c is Behaviour b && b.enabled) SetEnabledCalled(c, true);
			}
			foreach (Transform t in go.transform.children.ToArray()) Activated(t.gameObject);
		}
		internal static void Deactivated(GameObject go)
		{
			if (go.asset) return;
			foreach (Component c in go.components.ToArray())
			{
				if (c.enabledCalled) SetEnabledCalled(c, false);
				if (c is MonoBehaviour m) m.coroutines.Clear();
			}
			foreach (Transform t in go.transform.children.ToArray()) if (t.gameObject.active) Deactivated(t.gameObject);
		}

		internal static void QueueDestroy(Object obj) { if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj); }
		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) Deactivated(go);
				DestroyTree(go);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				roots.Remove(go);
			}
			else if (obj is Component c && !(c is Transform))
			{
				if (c.enabledCalled) SetEnabledCalled(c, false);
				if (c.awoken && c is MonoBehaviour) Invoke(c, "OnDestroy", null, false);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}
		static void DestroyTree(GameObject go)
		{
			foreach (Transform t in go.transform.children.ToArray()) DestroyTree(t.gameObject);
			foreach (Component c in go.components.ToArray())
			{
				if (c.awoken && c is MonoBehaviour) Invoke(c, "OnDestroy", null, false);
				c.destroyed = true;
			}
			go.destroyed = true;
		}

		// ---- the frame ----
		public static void Step()
		{
			Time.Advance(FrameTime);
			RunLoads();
			Action[] due = later.ToArray();
			later.Clear();
			foreach (Action action in due)
			{
				try { action(); }
				catch (Exception e) { Debug.LogException(e); }
			}
			List<MonoBehaviour> live = LiveBehaviours();
			foreach (MonoBehaviour m in live)
			{
				if (m.started || !Alive(m) || !m.enabled) continue;
				m.started = true;
				MethodInfo[] start = Find(m.GetType(), "Start");
				if (start.Length > 0 && Call(m, start, null, false) is IEnumerator routine) StartCoroutine(m, routine, "Start");
			}
			foreach (MonoBehaviour m in live) if (m.started && Alive(m) && m.enabled) Invoke(m, "Update", null, false);
			RunCoroutines(false);
			// Trigger checks run here once per frame, after Update and the coroutines. Unity steps
			// physics and sends trigger messages in its fixed-time loop, which comes before Update
			// and can run zero or several times in one frame.
			Physics?.Invoke();
			foreach (MonoBehaviour m in live) if (m.started && Alive(m) && m.enabled) Invoke(m, "LateUpdate", null, false);
			RunCoroutines(true);
			Object[] doomed = destroyQueue.ToArray();
			destroyQueue.Clear();
			foreach (Object obj in doomed) DestroyNow(obj);
			FrameCount++;
		}
		static bool Alive(Component c) { return !c.destroyed && c.gameObject.activeInHierarchy; }
		static List<MonoBehaviour> LiveBehaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in roots.ToArray()) list.AddRange(go.GetComponentsInChildren<MonoBehaviour>(false));
			return list;
		}
		/// <summary>Every live behaviour, for messages that Unity sends to all (pause, quit).</summary>
		public static void Broadcast(string message, object value)
		{
			foreach (MonoBehaviour m in LiveBehaviours()) if (!m.destroyed) Invoke(m, message, value, true);
		}

		internal static void RequestLoad(AsyncOperation op, string name, bool additive) { loads.Add((op, name, additive)); }
		static void RunLoads()
		{
			foreach (var load in loads.ToArray())
			{
				loads.Remove(load);
				if (!load.additive)
					foreach (GameObject go in roots.ToArray()) if (!go.dontDestroyOnLoad) DestroyNow(go);
				if (SceneLoader == null) Debug.LogError("no scene loader for " + load.name);
				else SceneLoader(load.name, load.additive);
				load.op.isDone = true;
			}
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			var co = new Coroutine { routine = routine, methodName = name };
			owner.coroutines.Add(co);
			Resume(owner, co);
			return co;
		}
		static void Resume(MonoBehaviour owner, Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext()) { co.done = true; return; }
			}
			catch (Exception e) { Debug.LogException(e); co.done = true; return; }
			object wait = co.routine.Current;
			if (wait is WaitForSeconds w) w.until = Time.time + w.seconds;
			if (wait is IEnumerator nested) wait = StartCoroutine(owner, nested, null);
			co.waiting = wait;
		}
		static bool Ready(object wait, bool endOfFrame)
		{
			if (wait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (wait is WaitForSeconds w) return Time.time >= w.until;
			if (wait is AsyncOperation op) return op.isDone;
			if (wait is Coroutine c) return c.done;
			if (wait is IYield y) return y.IsDone;
			return true;
		}
		static void RunCoroutines(bool endOfFrame)
		{
			foreach (MonoBehaviour m in LiveBehaviours())
			{
				foreach (Coroutine co in m.coroutines.ToArray())
				{
					if (!co.done && Alive(m) && Ready(co.waiting, endOfFrame)) Resume(m, co);
					if (co.done) m.coroutines.Remove(co);
				}
			}
		}
		// ---- messages by name ----
		static MethodInfo[] Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo[] found)) return found;
			found = new MethodInfo[0];
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				var declared = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && !m.IsGenericMethodDefinition).ToArray();
				if (declared.Length > 0) { found = declared; break; }
			}
			methods[(type, name)] = found;
			return found;
		}
		/// <summary>Calls the named method, as Unity calls its messages; false when there is none.</summary>
		public static bool Invoke(Object target, string name, object value, bool withValue)
		{
			MethodInfo[] candidates = Find(target.GetType(), name);
			if (candidates.Length == 0) return false;
			Call(target, candidates, value, withValue);
			return true;
		}
		internal static object Call(Object target, string name, object value)
		{
			MethodInfo[] candidates = Find(target.GetType(), name);
			if (candidates.Length == 0) { Debug.LogError("no method " + name + " on " + target); return null; }
			return Call(target, candidates, value, value != null);
		}
		static object Call(Object target, MethodInfo[] candidates, object value, bool withValue)
		{
			MethodInfo method = candidates.FirstOrDefault(m => m.GetParameters().Length == (withValue ? 1 : 0))
				?? candidates.FirstOrDefault(m => m.GetParameters().Length <= 1);
			if (method == null) return null;
			ParameterInfo[] ps = method.GetParameters();
			if (ps.Length == 1 && value is string text && ps[0].ParameterType != typeof(string) && typeof(IConvertible).IsAssignableFrom(ps[0].ParameterType))
				value = ps[0].ParameterType.IsEnum ? Enum.Parse(ps[0].ParameterType, text) : System.Convert.ChangeType(text, ps[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture);
			object[] args = ps.Length == 0 ? new object[0] : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try { return method.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		// ---- Instantiate: a deep copy whose references inside the tree point into the copy ----
		internal static Object Clone(Object original, Vector3? position = null, Quaternion? rotation = null)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) return CloneAsset(original);
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, map);
			foreach (var pair in map.ToArray())
				if (pair.Key is Component from) CopyFields(from, pair.Value, from.GetType(), map);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			if (!BuildingAsset)
			{
				copy.name += "(Clone)";
				AddRoot(copy);
				if (copy.activeInHierarchy) Activated(copy);
			}
			return map[original];
		}
		static Object CloneAsset(Object original)
		{
			Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
			CopyFields(original, copy, original.GetType(), new Dictionary<Object, Object>());
			copy.name = original.name;
			return copy;
		}
		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			bool building = BuildingAsset;
			BuildingAsset = true;
			var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
			BuildingAsset = building;
			copy.asset = building;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType());
				nc.gameObject = copy;
				copy.components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform child in source.transform.children)
				CopyTree(child.gameObject, map).transform.SetParentRaw(copy.transform);
			return copy;
		}
		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
		{
			if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Serialized(f)) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}
		public static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}
		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType) return value;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && type.IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				object copy = Activator.CreateInstance(type, true);
				CopyFields(value, copy, type, map);
				return copy;
			}
			return value;
		}
	}

	internal interface IYield { bool IsDone { get; } }

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds, until;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// Progress here is only 0 or 1, because RunLoads finishes a load in one go at the start of
		/// the next frame. Unity's progress also reports values in between.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
	}

	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale = 1f;
		/// <summary>
		/// deltaTime is always the fixed FrameTime times timeScale, and realtimeSinceStartup grows
		/// by exactly FrameTime each frame. In Unity both follow the measured wall-clock length of
		/// each frame.
		/// </summary>
		internal static void Advance(float frame)
		{
			deltaTime = frame * timeScale;
			time += deltaTime;
			realtimeSinceStartup += frame;
		}
	}
}
