// Stand-in for Unity's physics and legacy particles: box colliders, rigidbodies, raycasts,
// trigger and collision messages, particle emitters. Plain own code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	// A box on its transform, turned and scaled with it.
	public class Collider : Component
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		public bool isTrigger;
		public bool enabled = true;
		// Every collider made since the last reset, so raycasts need not search the whole scene.
		internal static readonly List<Collider> made = new List<Collider>();
		public Collider() { made.Add(this); }
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody>() is Rigidbody r) return r;
				return null;
			}
		}
	}

	public class BoxCollider : Collider { }

	public class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero;
		public float mass = 1;
		public float drag;
		public void AddForce(Vector3 force) => velocity += force / mass * Time.fixedDeltaTime;
	}

	public struct RaycastHit
	{
		public float distance;
		public Vector3 point, normal;
		public Vector2 textureCoord;
		public Collider collider;
		public Transform transform => collider ? collider.transform : null;
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		public Transform transform => collider.transform;
		public GameObject gameObject => collider.gameObject;
	}

	public struct Particle
	{
		public Vector3 position;
		public float energy;
	}

	// Legacy particles: while emit is on, particles appear at a rate between minEmission and
	// maxEmission a second, at the emitter, and each dies after its energy (lifetime) runs out.
	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minEmission = 10, maxEmission = 10;
		public float minEnergy = 1, maxEnergy = 1;
		public Particle[] particles = new Particle[0];
		float due;

		internal void Tick(float dt)
		{
			var alive = new List<Particle>();
			foreach (var p in particles)
				if (p.energy > dt) alive.Add(new Particle { position = p.position, energy = p.energy - dt });
			if (emit)
			{
				due += Random.Range(minEmission, maxEmission) * dt;
				for (; due >= 1; due--) alive.Add(new Particle { position = transform.position, energy = Random.Range(minEnergy, maxEnergy) });
			}
			else due = 0;
			particles = alive.ToArray();
		}
	}

	public static class Physics
	{
		public static int solverIterationCount = 6;
		static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static List<Collider> Colliders()
		{
			Collider.made.RemoveAll(c => c.destroyed);
			return Collider.made.Where(c => c.enabled && c.gameObject != null && c.gameObject.InScene).ToList();
		}

		// The box in world space: its centre, its axes and its half sizes along them.
		static (Vector3 c, Vector3[] axes, Vector3 half) Box(Collider col)
		{
			Transform t = col.transform;
			Quaternion r = t.rotation;
			Vector3 s = Vector3.Scale(t.lossyScale, col.size) / 2;
			return (t.TransformPoint(col.center), new[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward },
				new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
		}

		static Vector3 Local((Vector3 c, Vector3[] axes, Vector3 half) b, Vector3 p)
		{
			Vector3 d = p - b.c;
			return new Vector3(Vector3.Dot(d, b.axes[0]), Vector3.Dot(d, b.axes[1]), Vector3.Dot(d, b.axes[2]));
		}

		static bool Contains((Vector3 c, Vector3[] axes, Vector3 half) b, Vector3 p)
		{
			Vector3 l = Local(b, p);
			return Mathf.Abs(l.x) <= b.half.x && Mathf.Abs(l.y) <= b.half.y && Mathf.Abs(l.z) <= b.half.z;
		}

		// The nearest non-trigger box along the ray, leaving out boxes that hold the origin.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			hit = default;
			bool found = false;
			Vector3 dir = direction.normalized;
			foreach (var col in Colliders())
			{
				if (col.isTrigger) continue;
				var b = Box(col);
				// Boxes whose bounding sphere the ray misses are left out at once.
				Vector3 oc = b.c - origin;
				float ahead = Vector3.Dot(oc, dir), radius = b.half.magnitude;
				if (ahead < -radius || ahead - radius > distance || (oc - dir * ahead).sqrMagnitude > radius * radius) continue;
				if (Contains(b, origin)) continue;
				Vector3 o = Local(b, origin);
				Vector3 d = new Vector3(Vector3.Dot(dir, b.axes[0]), Vector3.Dot(dir, b.axes[1]), Vector3.Dot(dir, b.axes[2]));
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				int face = 0;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					if (Mathf.Abs(d[i]) < 1e-8f) { miss = Mathf.Abs(o[i]) > b.half[i]; continue; }
					float t1 = (-b.half[i] - o[i]) / d[i], t2 = (b.half[i] - o[i]) / d[i];
					if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
					if (t1 > near) { near = t1; face = i; }
					far = Mathf.Min(far, t2);
					miss = near > far;
				}
				if (miss || near < 0 || near > distance || (found && near >= hit.distance)) continue;
				found = true;
				Vector3 at = o + d * near;
				hit.distance = near;
				hit.point = origin + dir * near;
				hit.normal = b.axes[face] * (d[face] > 0 ? -1 : 1);
				hit.collider = col;
				int u = face == 0 ? 2 : 0, v = face == 1 ? 2 : 1;
				hit.textureCoord = new Vector2((at[u] / b.half[u] + 1) / 2, (at[v] / b.half[v] + 1) / 2);
			}
			return found;
		}

		public static void IgnoreCollision(Collider a, Collider b) { ignored.Add((a, b)); ignored.Add((b, a)); }

		// Two boxes overlap unless one of the fifteen separating axes parts them.
		static bool Overlap((Vector3 c, Vector3[] axes, Vector3 half) a, (Vector3 c, Vector3[] axes, Vector3 half) b)
		{
			var tests = new List<Vector3>(a.axes.Concat(b.axes));
			foreach (var x in a.axes) foreach (var y in b.axes) tests.Add(Vector3.Cross(x, y));
			foreach (var axis in tests)
			{
				if (axis.sqrMagnitude < 1e-8f) continue;
				float ra = 0, rb = 0;
				for (int i = 0; i < 3; i++)
				{
					ra += a.half[i] * Mathf.Abs(Vector3.Dot(a.axes[i], axis));
					rb += b.half[i] * Mathf.Abs(Vector3.Dot(b.axes[i], axis));
				}
				if (Mathf.Abs(Vector3.Dot(b.c - a.c, axis)) > ra + rb) return false;
			}
			return true;
		}

		// The point of box b nearest to a point.
		static Vector3 Nearest((Vector3 c, Vector3[] axes, Vector3 half) b, Vector3 p)
		{
			Vector3 l = Local(b, p);
			Vector3 q = b.c;
			for (int i = 0; i < 3; i++) q += b.axes[i] * Mathf.Clamp(l[i], -b.half[i], b.half[i]);
			return q;
		}

		// One physics step: particles, rigidbodies moved by their velocity, then the contact messages.
		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			foreach (var e in Engine.InScene<ParticleEmitter>()) e.Tick(dt);
			foreach (var body in Engine.InScene<Rigidbody>())
			{
				body.velocity *= Mathf.Clamp01(1 - body.drag * dt);
				body.transform.position += body.velocity * dt;
			}
			var cols = Colliders();
			var boxes = cols.Select(Box).ToArray();
			var bodies = cols.Select(c => c.attachedRigidbody).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Rigidbody ra = bodies[i], rb = bodies[j];
					if ((ra == null && rb == null) || ReferenceEquals(ra, rb)) continue;
					// Boxes whose bounding spheres are apart do not touch.
					float reach = boxes[i].half.magnitude + boxes[j].half.magnitude;
					if ((boxes[i].c - boxes[j].c).sqrMagnitude > reach * reach) continue;
					if (!ignored.Contains((cols[i], cols[j])) && Overlap(boxes[i], boxes[j])) now.Add((cols[i], cols[j]));
				}
			foreach (var pair in now) Tell(pair, touching.Contains(pair) ? "Stay" : "Enter");
			foreach (var pair in touching.Where(p => !now.Contains(p) && p.Item1 && p.Item2).ToList()) Tell(pair, "Exit");
			touching = now;
		}

		static void Tell((Collider a, Collider b) pair, string phase)
		{
			bool trigger = pair.a.isTrigger || pair.b.isTrigger;
			Tell(pair.a, pair.b, trigger, phase);
			Tell(pair.b, pair.a, trigger, phase);
		}

		// To the scripts on the collider's object and on its rigidbody's object.
		static void Tell(Collider self, Collider other, bool trigger, string phase)
		{
			object arg = other;
			if (!trigger)
			{
				var ob = Box(other);
				Vector3 point = Nearest(ob, Box(self).c);
				Vector3 normal = (Box(self).c - point).normalized;
				arg = new Collision { collider = other, contacts = new[] { new ContactPoint { point = point, normal = normal } } };
			}
			string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
			var receivers = new List<GameObject> { self.gameObject };
			var body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject) receivers.Add(body.gameObject);
			foreach (var go in receivers)
				foreach (var script in go.components.OfType<MonoBehaviour>().ToList())
					if (self && other && Engine.HasMethod(script, message)) Engine.Call(script, message, arg, true);
		}

		internal static void Reset() { ignored.Clear(); touching.Clear(); Collider.made.Clear(); solverIterationCount = 6; }
	}
}
