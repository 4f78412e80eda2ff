// Stand-in for the Unity engine's physics: colliders are world boxes (a mesh collider with triangles
// is tested per triangle), casts return the nearest hit, Step moves rigidbodies and sends trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Ray
	{
		Vector3 dir;
		public Vector3 origin { get; set; }
		public Vector3 direction { get => dir; set => dir = value.normalized; }
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
		public Vector3 GetPoint(float distance) => origin + dir * distance;
		public override string ToString() => $"Origin: {origin}, Dir: {dir}";
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public int triangleIndex { get; set; }
		public Collider collider { get; internal set; }
		/// <summary>As in Unity, the rigidbody's transform when the collider belongs to one.</summary>
		public Transform transform => collider == null ? null : collider.body != null ? collider.body.transform : collider.transform;
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		internal Rigidbody body => GetComponentInParent<Rigidbody>();
		internal virtual Bounds localBox => new Bounds(Vector3.zero, Vector3.one);
		public virtual Bounds bounds => Physics.WorldBox(transform, localBox);
		internal bool live => !destroyed && enabled && gameObject.activeInHierarchy;
		/// <summary>Nearest entry of the ray into this collider grown by pad (world half-extents).</summary>
		internal virtual bool Cast(Ray ray, Vector3 pad, float maxDistance, out RaycastHit hit)
		{
			Bounds b = bounds;
			b.extents += pad;
			hit = default;
			if (!Physics.Slab(ray, b, out float t, out Vector3 n) || t > maxDistance) return false;
			Vector3 entry = ray.GetPoint(t);
			hit = new RaycastHit { point = entry - Vector3.Scale(n, pad), normal = n, distance = t, triangleIndex = -1, collider = this };
			return true;
		}
	}
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override Bounds localBox => new Bounds(center, size);
	}
	public class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
		public override Bounds bounds
		{
			// The sphere is treated as the box around it, sized by the largest axis scale and
			// centred on the transform with no centre offset, so casts and trigger tests count the
			// box's corners; Unity tests the sphere itself, so a ray passing near a corner hits
			// here but misses there.
			get { Vector3 s = transform.lossyScale; float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); return new Bounds(transform.position, Vector3.one * 2 * r); }
		}
	}
	/// <summary>Upright (along y).</summary>
	public class CapsuleCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2;
		/// <summary>
		/// Casts and trigger tests use this box around the capsule, so its rounded ends act as
		/// square corners; the stub also has no centre or direction setting. Unity tests the true
		/// capsule shape along its chosen axis.
		/// </summary>
		internal override Bounds localBox => new Bounds(Vector3.zero, new Vector3(2 * radius, Math.Max(height, 2 * radius), 2 * radius));
	}
	public class MeshCollider : Collider
	{
		Mesh mesh;
		/// <summary>Like Unity, the object's MeshFilter mesh unless one is set.</summary>
		public Mesh sharedMesh { get => mesh ?? GetComponent<MeshFilter>()?.sharedMesh; set => mesh = value; }
		internal override Bounds localBox => sharedMesh?.bounds ?? new Bounds(Vector3.zero, Vector3.zero);
		internal override bool Cast(Ray ray, Vector3 pad, float maxDistance, out RaycastHit hit)
		{
			var m = sharedMesh;
			if (m == null || pad != Vector3.zero || m.vertices.Length == 0) return base.Cast(ray, pad, maxDistance, out hit);
			hit = default;
			int[] tris = m.triangles;
			var world = m.vertices.Select(v => transform.TransformPoint(v)).ToArray();
			bool found = false;
			for (int i = 0; i + 2 < tris.Length; i += 3)
			{
				Vector3 a = world[tris[i]], b = world[tris[i + 1]], c = world[tris[i + 2]];
				// Both faces of each triangle are hit here, so a ray from behind a surface still
				// hits it; Unity's mesh colliders skip back faces by default.
				if (!Physics.Triangle(ray, a, b, c, out float t) || t > maxDistance || found && t >= hit.distance) continue;
				Vector3 n = Vector3.Cross(b - a, c - a).normalized;
				if (Vector3.Dot(n, ray.direction) > 0) n = -n;
				hit = new RaycastHit { point = ray.GetPoint(t), normal = n, distance = t, triangleIndex = i / 3, collider = this };
				found = true;
			}
			return found;
		}
	}

	/// <summary>Moves by its velocity each step (with gravity); a move into another solid collider is stopped on that axis.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public bool useGravity { get; set; } = true;
	}

	public static class Physics
	{
		// Without a mask, casts skip the layer "Ignore Raycast" (2); triggers are hit, as by default in Unity.
		const int DefaultRaycastLayers = ~(1 << 2);
		static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);

		public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray, out hit, Mathf.Infinity, DefaultRaycastLayers);
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Raycast(ray, out hit, maxDistance, DefaultRaycastLayers);
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) => Cast(ray, Vector3.zero, maxDistance, layerMask, out hit);

		/// <summary>The ray against each collider's bounds grown by the radius.</summary>
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hit, float maxDistance) => Cast(ray, Vector3.one * radius, maxDistance, DefaultRaycastLayers, out hit);

		public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation, float maxDistance) => BoxCast(center, halfExtents, direction, orientation, maxDistance, DefaultRaycastLayers);
		/// <summary>The ray from the centre against each collider's bounds grown by the box's world half-extents.</summary>
		public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation, float maxDistance, int layerMask)
		{
			// The box's world half-extents: the axis-aligned box around the rotated one.
			Vector3 ax = orientation * new Vector3(halfExtents.x, 0, 0), ay = orientation * new Vector3(0, halfExtents.y, 0), az = orientation * new Vector3(0, 0, halfExtents.z);
			var pad = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
			return Cast(new Ray(center, direction), pad, maxDistance, layerMask, out _);
		}

		static bool Cast(Ray ray, Vector3 pad, float maxDistance, int layerMask, out RaycastHit hit)
		{
			hit = default;
			bool found = false;
			foreach (var h in Hits(ray, pad, maxDistance, layerMask))
				if (!found || h.distance < hit.distance) { hit = h; found = true; }
			return found;
		}
		static IEnumerable<RaycastHit> Hits(Ray ray, Vector3 pad, float maxDistance, int layerMask)
		{
			foreach (var c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (c.Cast(ray, pad, maxDistance, out var h)) yield return h;
			}
		}
		static List<Collider> Colliders() => Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.live).ToList();

		/// <summary>Slab test: the distance where the ray enters b, and the face normal there. A ray starting inside misses, as in Unity.</summary>
		internal static bool Slab(Ray ray, Bounds b, out float t, out Vector3 normal)
		{
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1;
			t = 0; normal = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
				if (Math.Abs(d) < 1e-9f) { if (o < lo || o > hi) return false; continue; }
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				if (t1 > t2) (t1, t2) = (t2, t1);
				if (t1 > tmin) { tmin = t1; axis = i; }
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			if (axis < 0 || tmin < 0) return false;
			t = tmin;
			normal[axis] = ray.direction[axis] > 0 ? -1 : 1;
			return true;
		}
		/// <summary>Möller–Trumbore, both faces.</summary>
		internal static bool Triangle(Ray ray, Vector3 a, Vector3 b, Vector3 c, out float t)
		{
			t = 0;
			Vector3 e1 = b - a, e2 = c - a, p = Vector3.Cross(ray.direction, e2);
			float det = Vector3.Dot(e1, p);
			if (Math.Abs(det) < 1e-9f) return false;
			Vector3 s = ray.origin - a;
			float u = Vector3.Dot(s, p) / det;
			if (u < 0 || u > 1) return false;
			Vector3 q = Vector3.Cross(s, e1);
			float v = Vector3.Dot(ray.direction, q) / det;
			if (v < 0 || u + v > 1) return false;
			t = Vector3.Dot(e2, q) / det;
			return t >= 0;
		}
		/// <summary>The world axis-aligned box around a local box under a transform.</summary>
		internal static Bounds WorldBox(Transform t, Bounds local)
		{
			Vector3 lo = local.min, hi = local.max;
			var b = new Bounds(t.TransformPoint(lo), Vector3.zero);
			for (int i = 1; i < 8; i++) b.Encapsulate(t.TransformPoint(new Vector3((i & 1) != 0 ? hi.x : lo.x, (i & 2) != 0 ? hi.y : lo.y, (i & 4) != 0 ? hi.z : lo.z)));
			return b;
		}

		// --- step: rigidbody motion and trigger messages ---
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Reset() => touching.Clear();
		internal static void Step()
		{
			var all = Colliders();
			float dt = Time.deltaTime;
			foreach (var rb in Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()).ToList())
				Move(rb, all, dt);

			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (!a.isTrigger && !b.isTrigger) continue;
					Rigidbody ra = a.body, rb = b.body;
					if (ra == null && rb == null || a.gameObject == b.gameObject || ra != null && ra == rb) continue;
					if (a.bounds.Intersects(b.bounds)) now.Add((a, b));
				}
			foreach (var p in now) Send(p, touching.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
			// A pair whose collider was disabled or destroyed ends without OnTriggerExit, as in Unity.
			foreach (var p in touching) if (!now.Contains(p) && p.Item1.live && p.Item2.live) Send(p, "OnTriggerExit");
			touching = now;
		}
		static void Send((Collider a, Collider b) p, string message)
		{
			Tell(p.a, p.b, message);
			Tell(p.b, p.a, message);
		}
		static void Tell(Collider to, Collider other, string message)
		{
			var targets = new List<GameObject> { to.gameObject };
			var rb = to.body;
			if (rb != null && rb.gameObject != to.gameObject) targets.Add(rb.gameObject);
			foreach (var go in targets)
				foreach (var c in go.GetComponents<MonoBehaviour>()) Engine.Invoke(c, message, other);
		}
		static void Move(Rigidbody rb, List<Collider> all, float dt)
		{
			if (rb.useGravity) rb.velocity += gravity * dt;
			var own = all.Where(c => !c.isTrigger && c.body == rb).ToList();
			var others = all.Where(c => !c.isTrigger && c.body != rb).ToList();
			Vector3 v = rb.velocity;
			for (int axis = 0; axis < 3; axis++)
			{
				if (v[axis] == 0) continue;
				var step = Vector3.zero;
				step[axis] = v[axis] * dt;
				// The move stops at the first solid it would newly sink into, touching it.
				float allowed = step[axis];
				foreach (var b in own.Select(c => c.bounds))
				{
					var moved = new Bounds(b.center + step, b.size);
					foreach (var o in others)
					{
						var ob = o.bounds;
						if (!Overlap(moved, ob) || Overlap(b, ob)) continue;
						float gap = step[axis] > 0 ? ob.min[axis] - b.max[axis] : ob.max[axis] - b.min[axis];
						float room = Math.Max(0, Math.Sign(step[axis]) * gap);
						if (room < Math.Abs(allowed)) allowed = Math.Sign(step[axis]) * room;
						// A blocked axis only has its velocity set to zero, and no
						// OnCollisionEnter, OnCollisionStay or OnCollisionExit message is sent;
						// Unity sends these messages for solid bodies that touch.
						v[axis] = 0;
					}
				}
				step[axis] = allowed;
				rb.transform.position += step;
			}
			rb.velocity = v;
		}
		static bool Overlap(Bounds a, Bounds b)
		{
			const float eps = 1e-4f;
			for (int i = 0; i < 3; i++) if (a.min[i] >= b.max[i] - eps || a.max[i] <= b.min[i] + eps) return false;
			return true;
		}
	}
}
