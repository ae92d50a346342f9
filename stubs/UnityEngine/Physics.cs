// Stand-in for Unity's engine (UnityEngine), not the engine: bodies that move by their velocity, trigger
// colliders in the XY plane, and the raycast of a tap through an orthographic camera.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;

		internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }

		// Half extents of the collider's area around its object, in the XY plane.
		internal virtual Vector2 Extents { get { return new Vector2(0f, 0f); } }

		internal bool Contains(float px, float py)
		{
			// Rotation and scale of the object are ignored here, unlike Unity, where the collider
			// follows both.
			Vector3 c = transform.position;
			return Math.Abs(px - c.x) <= Extents.x && Math.Abs(py - c.y) <= Extents.y
				&& (!(this is SphereCollider) || Distance(px, py, c) <= Extents.x);
		}

		internal bool Overlaps(Collider other)
		{
			Vector3 a = transform.position, b = other.transform.position;
			if (this is SphereCollider && other is SphereCollider) return Distance(a.x, a.y, b) <= Extents.x + other.Extents.x;
			if (this is SphereCollider) return other.Overlaps(this);
			if (other is SphereCollider)
			{
				float nearestX = Math.Max(a.x - Extents.x, Math.Min(b.x, a.x + Extents.x));
				float nearestY = Math.Max(a.y - Extents.y, Math.Min(b.y, a.y + Extents.y));
				return Distance(nearestX, nearestY, b) <= other.Extents.x;
			}
			return Math.Abs(a.x - b.x) <= Extents.x + other.Extents.x && Math.Abs(a.y - b.y) <= Extents.y + other.Extents.y;
		}

		static float Distance(float x, float y, Vector3 c) { return (float)Math.Sqrt((x - c.x) * (x - c.x) + (y - c.y) * (y - c.y)); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal override Vector2 Extents { get { return new Vector2(size.x * 0.5f, size.y * 0.5f); } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override Vector2 Extents { get { return new Vector2(radius, radius); } }
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;

		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		static readonly HashSet<Tuple<Collider, Collider>> ignored = new HashSet<Tuple<Collider, Collider>>();
		static readonly HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

		public static void IgnoreCollision(Collider a, Collider b)
		{
			ignored.Add(Tuple.Create(a, b));
			ignored.Add(Tuple.Create(b, a));
		}

		// The nearest live collider under the ray (the ray runs along +z, from an orthographic camera).
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			foreach (Collider collider in Colliders())
			{
				// The ray's direction is never read, and the distance is the z gap to the
				// collider's object, not to the collider's surface as in Unity.
				float d = collider.transform.position.z - ray.origin.z;
				if (d < 0f || d > distance || (hit.collider != null && d >= hit.distance)) continue;
				if (!collider.Contains(ray.origin.x, ray.origin.y)) continue;
				hit.collider = collider;
				hit.distance = d;
			}
			return hit.collider != null;
		}

		internal static void Clear()
		{
			ignored.Clear();
			touching.Clear();
		}

		static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject obj in StandIn.objects)
			{
				if (!obj.activeInHierarchy) continue;
				foreach (Component component in obj.components)
				{
					if (component is Collider && ((Collider)component).enabled) list.Add((Collider)component);
				}
			}
			return list;
		}

		// One physics step: bodies move by their velocity, then trigger enters and exits are sent.
		internal static void Step()
		{
			foreach (GameObject obj in StandIn.objects.ToArray())
			{
				Rigidbody body = obj.GetComponent<Rigidbody>();
				if (body != null && !body.isKinematic && obj.activeInHierarchy)
				{
					// No gravity and no fixed timestep here: a body moves by velocity times the
					// frame time, unlike Unity, which applies gravity when useGravity is on and
					// steps physics on a fixed timestep.
					obj.transform.position = obj.transform.position + body.velocity * Time.deltaTime;
				}
			}
			List<Collider> colliders = Colliders();
			List<Tuple<Collider, Collider>> entered = new List<Tuple<Collider, Collider>>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Tuple<Collider, Collider> pair = Tuple.Create(a, b);
					// No Rigidbody is needed here, unlike Unity, which sends trigger messages only
					// when one of the pair has one.
					if (a.gameObject == b.gameObject || (!a.isTrigger && !b.isTrigger) || ignored.Contains(pair)) continue;
					if (a.Overlaps(b) && touching.Add(pair)) entered.Add(pair);
				}
			}
			List<Tuple<Collider, Collider>> exited = new List<Tuple<Collider, Collider>>();
			foreach (Tuple<Collider, Collider> pair in touching)
			{
				if (!pair.Item1.Live || !pair.Item2.Live || !pair.Item1.Overlaps(pair.Item2)) exited.Add(pair);
			}
			foreach (Tuple<Collider, Collider> pair in exited)
			{
				touching.Remove(pair);
				Send(pair, "OnTriggerExit");
			}
			foreach (Tuple<Collider, Collider> pair in entered) Send(pair, "OnTriggerEnter");
		}

		static void Send(Tuple<Collider, Collider> pair, string message)
		{
			pair.Item1.gameObject.SendMessage(message, pair.Item2, SendMessageOptions.DontRequireReceiver);
			pair.Item2.gameObject.SendMessage(message, pair.Item1, SendMessageOptions.DontRequireReceiver);
		}
	}
}
