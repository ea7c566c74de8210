// Stand-in for Unity's physics (not Unity's code), kept simple: axis-aligned boxes without rotation,
// gravity on bodies, contacts reported when they start, and bodies that come to rest on colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 size = new Vector3(1, 1, 1);
		internal bool on { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		bool kinematic;
		internal Collider support;
		internal Vector3 offset, last;

		/// <summary>Setting it stops the body.</summary>
		public bool isKinematic
		{
			get { return kinematic; }
			set
			{
				kinematic = value;
				velocity = new Vector3();
				support = null;
			}
		}

		/// <summary>A force over one fixed step.</summary>
		public void AddForce(Vector3 force)
		{
			velocity += force * (0.02f / mass);
			support = null;
		}

		public void AddTorque(Vector3 torque) { }
	}

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Transform transform { get; internal set; }
	}

	public class Camera : Behaviour
	{
		/// <summary>The screen is 800 x 600 pixels, 40 to a world unit, centred on the camera; the ray
		/// goes straight ahead (+z).</summary>
		public Ray ScreenPointToRay(Vector3 pos)
		{
			return new Ray(transform.position + new Vector3((pos.x - 400) / 40, (pos.y - 300) / 40, 0), new Vector3(0, 0, 1));
		}
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static List<Collider> Colliders()
		{
			return Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();
		}

		/// <summary>The nearest collider along a ray that goes along +z.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			foreach (Collider c in Colliders())
			{
				Vector3 p = c.transform.position, h = c.size * 0.5f;
				float d = p.z - h.z - ray.origin.z;
				if (Math.Abs(ray.origin.x - p.x) <= h.x && Math.Abs(ray.origin.y - p.y) <= h.y && p.z + h.z >= ray.origin.z && d < best)
				{
					best = d;
					hitInfo.transform = c.transform;
				}
			}
			return hitInfo.transform is not null;
		}

		/// <summary>Moves the bodies one step, then reports the contacts that start. The box of a moving
		/// body covers its whole path through the step.</summary>
		internal static void Step()
		{
			float dt = Time.deltaTime;
			var bodies = Host.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody>()).Where(b => b is not null && !b.isKinematic).ToList();
			foreach (Rigidbody b in bodies)
			{
				b.last = b.transform.position;
				if (b.support is not null && !b.support.on) b.support = null;
				if (b.support is not null)
				{
					b.transform.position = b.support.transform.position + b.offset;
				}
				else
				{
					b.velocity.y -= 9.81f * dt;
					b.transform.position += b.velocity * dt;
				}
			}
			var now = new HashSet<(Collider, Collider)>();
			List<Collider> colliders = Colliders();
			foreach (Rigidbody b in bodies)
			{
				Collider a = b.GetComponent<Collider>();
				if (a is null || !a.on) continue;
				Vector3 p = b.transform.position, h = a.size * 0.5f;
				Vector3 min = Vector3.Min(p, b.last) - h, max = Vector3.Max(p, b.last) + h;
				foreach (Collider c in colliders)
				{
					Vector3 q = c.transform.position, k = c.size * 0.5f;
					if (c.gameObject == a.gameObject || !(min.x < q.x + k.x && q.x - k.x < max.x && min.y < q.y + k.y && q.y - k.y < max.y && min.z < q.z + k.z && q.z - k.z < max.z)) continue;
					bool known = touching.Contains((a, c)) || touching.Contains((c, a)) || now.Contains((c, a));
					now.Add((a, c));
					if (!known && c.on) Enter(b, a, c);
				}
			}
			touching = now;
		}

		static void Enter(Rigidbody b, Collider a, Collider c)
		{
			if (a.isTrigger || c.isTrigger)
			{
				Host.Send(a.gameObject, "OnTriggerEnter", c);
				Host.Send(c.gameObject, "OnTriggerEnter", a);
				return;
			}
			// A falling body stops on a collider without a body, and is carried along with it.
			if (c.GetComponent<Rigidbody>() is null && b.velocity.y <= 0 && b.support is null)
			{
				Vector3 p = b.transform.position;
				p.y = c.transform.position.y + (c.size.y + a.size.y) / 2;
				b.transform.position = p;
				b.velocity = new Vector3();
				b.support = c;
				b.offset = p - c.transform.position;
			}
			Host.Send(a.gameObject, "OnCollisionEnter", new Collision { gameObject = c.gameObject });
			Host.Send(c.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
		}
	}
}
