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

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minEmission = 10, maxEmission = 10;
		public float minEnergy = 1, maxEnergy = 1;
		public Particle[] particles = new Particle[0];
	}

	public static class Physics
	{
		public static int solverIterationCount = 6;

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			hit = default;
			return false;
		}

		public static void IgnoreCollision(Collider a, Collider b) { }

		internal static void Step() { }
		internal static void Reset() { }
	}
}
