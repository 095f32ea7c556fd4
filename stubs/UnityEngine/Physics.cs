// Stand-in for the Unity engine's physics (not rebuilt): only trigger messages. Once a frame,
// through Engine.Physics, every pair of active, enabled Sphere/Box colliders whose world bounds
// overlap gets OnTriggerEnter (first frame), OnTriggerStay (later frames) and OnTriggerExit (when
// they part while both stay live), each sent to the one's object with the other collider.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		[ModuleInitializer]
		internal static void Hook() { Engine.Physics += Step; }

		static bool Live(Collider c) { return c != null && c.enabled && c.gameObject.activeInHierarchy; }

		static void Step()
		{
			Collider[] all = Engine.Roots().SelectMany(r => r.GetComponentsInChildren<Collider>(false))
				.Where(c => (c is SphereCollider || c is BoxCollider) && Live(c)).ToArray();
			Bounds[] bounds = all.Select(c => c.bounds).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
					if (all[i].gameObject != all[j].gameObject && bounds[i].Intersects(bounds[j])) now.Add((all[i], all[j]));
			HashSet<(Collider, Collider)> before = touching;
			touching = now;
			foreach (var pair in now) Send(pair, before.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (var pair in before)
				if (!now.Contains(pair) && Live(pair.Item1) && Live(pair.Item2)) Send(pair, "OnTriggerExit");
		}

		static void Send((Collider a, Collider b) pair, string message)
		{
			if (Live(pair.a) && Live(pair.b)) pair.a.gameObject.SendMessage(message, pair.b, SendMessageOptions.DontRequireReceiver);
			if (Live(pair.a) && Live(pair.b)) pair.b.gameObject.SendMessage(message, pair.a, SendMessageOptions.DontRequireReceiver);
		}
	}
}
