// Stand-in for UnityEngine.Collider, BoxCollider, Collider2D and BoxCollider2D (Unity's physics is not
// here). A box's world bounds come from its transform (position, rotation, lossy scale) and its
// center and size. Each frame, before Update, enabled colliders on active objects whose world boxes
// start or stop overlapping get OnTriggerEnter/OnTriggerExit with the other collider, as Unity's
// physics sends them: to every script of both objects, disabled ones too, and no exit when a
// collider is disabled, deactivated or destroyed.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Collider : Component
	{
		bool m_Enabled = true;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		internal bool Live { get { return m_Enabled && !m_Destroyed && gameObject != null && gameObject.activeInHierarchy; } }
	}

	public partial class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		public override Bounds bounds { get { return ColliderTriggers.WorldBox(transform, center, size); } }
	}

	public partial class Collider2D : Behaviour
	{
		public Vector2 offset { get; set; }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public partial class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;

		public override Bounds bounds { get { return ColliderTriggers.WorldBox(transform, offset, size); } }
	}

	static class ColliderTriggers
	{
		static readonly HashSet<(Component, Component)> s_Touching = new HashSet<(Component, Component)>();

		internal static void Hook()
		{
			EngineLoop.BeforeUpdate += Check;
			EngineLoop.OnReset += s_Touching.Clear;
		}

		/// <summary>The world axis-aligned box around a local box (center, size) under a transform.</summary>
		internal static Bounds WorldBox(Transform t, Vector3 center, Vector3 size)
		{
			Vector3 h = size * 0.5f;
			Bounds b = new Bounds(t.TransformPoint(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(t.TransformPoint(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z)));
			return b;
		}

		// Boxes overlap when they share more than an edge (2D objects have zero depth: z only has to meet).
		static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 alo = a.min, ahi = a.max, blo = b.min, bhi = b.max;
			return alo.x < bhi.x && ahi.x > blo.x && alo.y < bhi.y && ahi.y > blo.y && alo.z <= bhi.z && ahi.z >= blo.z;
		}

		static void Check()
		{
			List<Collider> live = new List<Collider>();
			foreach (Object o in EngineLoop.AllLiveObjects(typeof(Collider)))
				if (((Collider)o).Live) live.Add((Collider)o);

			Bounds[] boxes = new Bounds[live.Count];
			for (int i = 0; i < live.Count; i++) boxes[i] = live[i].bounds;

			HashSet<(Component, Component)> now = new HashSet<(Component, Component)>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
					if (live[i].gameObject != live[j].gameObject && Overlap(boxes[i], boxes[j])) now.Add((live[i], live[j]));

			foreach ((Component, Component) pair in now)
				if (!Has(s_Touching, pair)) Send(pair, "OnTriggerEnter");
			foreach ((Component, Component) pair in new List<(Component, Component)>(s_Touching))
				if (!Has(now, pair) && ((Collider)pair.Item1).Live && ((Collider)pair.Item2).Live) Send(pair, "OnTriggerExit");
			s_Touching.Clear();
			s_Touching.UnionWith(now);
		}

		static bool Has(HashSet<(Component, Component)> set, (Component, Component) pair) { return set.Contains(pair) || set.Contains((pair.Item2, pair.Item1)); }

		static void Send((Component, Component) pair, string message)
		{
			Deliver(pair.Item1, pair.Item2, message);
			Deliver(pair.Item2, pair.Item1, message);
		}

		static void Deliver(Component self, Component other, string message)
		{
			if (self.m_Destroyed || self.gameObject == null || !self.gameObject.activeInHierarchy) return;
			foreach (Component c in self.gameObject.m_Components.ToArray())
				if (c is MonoBehaviour) EngineLoop.SendToComponent((MonoBehaviour)c, message, other);
		}
	}
}
