/*
 * Stand-in for the Unity engine's physics, written from what the scripts in src/ call; it is not
 * a physics engine. Every collider is a sphere around its transform's position, the only ground
 * is a flat floor at y = 0 for the CharacterController, and bodies pass through each other: an
 * overlap only sends the trigger and collision messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public float radius = 0.5f;
		public bool isTrigger;

		public Rigidbody attachedRigidbody
		{
			get { return rigidbody; }
		}
	}

	public class CharacterController : Collider
	{
		public bool isGrounded;

		/// <summary>Moves by motion; the floor at y = 0 stops the sphere from sinking below it.</summary>
		public void Move(Vector3 motion)
		{
			Vector3 p = transform.position + motion;
			isGrounded = p.y <= radius;
			if (isGrounded)
				p.y = radius;
			transform.position = p;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1, drag, angularDrag;
		public bool useGravity = true;
		Vector3 force;

		public void AddForce(Vector3 force)
		{
			this.force += force;
		}

		internal void Step(float dt)
		{
			if (useGravity)
				velocity.y -= 9.81f * dt;
			velocity = (velocity + force / mass * dt) * (1 - drag * dt);
			force = Vector3.zero;
			transform.position += velocity * dt;
		}
	}

	public class Collision
	{
		public GameObject gameObject;
		public Vector3 relativeVelocity;
	}

	public struct RaycastHit
	{
		public Transform transform;
	}

	/// <summary>The host's part adds the names of the layers it uses; the index is the layer.</summary>
	public static class LayerMask
	{
		public static readonly List<string> layerNames = new List<string> { "Default" };

		public static int NameToLayer(string layerName)
		{
			return layerNames.IndexOf(layerName);
		}
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static Collider[] Colliders()
		{
			return Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>().ToArray();
		}

		/// <summary>The nearest collider on a layer in the mask whose sphere the segment enters.</summary>
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 d = end - start;
			double nearest = 2;
			foreach (Collider c in Colliders())
			{
				Vector3 f = start - c.transform.position;
				double b = Vector3.Dot(f, d), a = Vector3.Dot(d, d), outside = Vector3.Dot(f, f) - c.radius * c.radius;
				double t = (-b - Math.Sqrt(b * b - a * outside)) / a;
				if ((layerMask & 1 << c.gameObject.layer) != 0 && outside > 0 && t >= 0 && t < nearest)
				{
					nearest = t;
					hitInfo.transform = c.transform;
				}
			}
			return nearest <= 1;
		}

		/// <summary>Moves the rigidbodies, then sends the trigger and collision messages of the overlaps.</summary>
		internal static void Step()
		{
			foreach (Rigidbody body in Object.FindObjectsOfType(typeof(Rigidbody)))
				body.Step(Time.deltaTime);
			Collider[] all = Colliders();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
				{
					Collider a = all[i], b = all[j];
					bool moving = a.attachedRigidbody != null || b.attachedRigidbody != null;
					bool trigger = a.isTrigger || b.isTrigger;
					if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius
						|| !(moving || (trigger && (a is CharacterController || b is CharacterController))))
						continue;
					now.Add((a, b));
					bool fresh = !touching.Contains((a, b));
					if (trigger)
					{
						if (fresh)
							Both(a, b, "OnTriggerEnter", b, a);
						Both(a, b, "OnTriggerStay", b, a);
					}
					else if (fresh)
					{
						Vector3 relative = Velocity(a) - Velocity(b);
						Both(a, b, "OnCollisionEnter",
							new Collision { gameObject = b.gameObject, relativeVelocity = relative },
							new Collision { gameObject = a.gameObject, relativeVelocity = Vector3.zero - relative });
					}
				}
			touching = now;
		}

		static Vector3 Velocity(Collider c)
		{
			return c.attachedRigidbody?.velocity ?? Vector3.zero;
		}

		static void Both(Collider a, Collider b, string message, object toA, object toB)
		{
			Engine.SendMessage(a.gameObject, message, toA);
			Engine.SendMessage(b.gameObject, message, toB);
		}
	}
}
