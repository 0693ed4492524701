// Stand-in for Unity's 2D physics: LayerMask.NameToLayer, Collider2D, BoxCollider2D, CircleCollider2D,
// RaycastHit2D, Physics2D.Raycast and the trigger messages (OnTriggerEnter2D / Stay2D / Exit2D) sent each frame.
// Shapes are in world space from the transform's position and lossyScale; rotation is not used.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A layer mask, with the project's layer names.</summary>
	public struct LayerMask
	{
		private static readonly string[] names =
		{
			"Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
			"Item", "Enemy", "Boss", "Death", "Object",
		};

		/// <summary>The layer number of a layer name, or -1 for an unknown name.</summary>
		public static int NameToLayer(string layerName)
		{
			return System.Array.IndexOf(names, layerName);
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }

		public float distance { get; internal set; }
	}

	/// <summary>A 2D collider: a box or a circle around transform.position.</summary>
	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }

		internal Vector2 Center
		{
			get { return transform.position; }
		}

		/// <summary>Half the size of a box, or zero for a circle.</summary>
		internal abstract Vector2 HalfSize { get; }

		/// <summary>The radius of a circle, or a negative number for a box.</summary>
		internal abstract float Radius { get; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1f, 1f);

		internal override Vector2 HalfSize
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				return new Vector2(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y)) * 0.5f;
			}
		}

		internal override float Radius
		{
			get { return -1f; }
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		internal override Vector2 HalfSize
		{
			get { return Vector2.zero; }
		}

		/// <summary>The radius times the larger of the x and y scales.</summary>
		internal override float Radius
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				return radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
			}
		}
	}

	public static class Physics2D
	{
		/// <summary>Pairs (either order) that overlapped at the last trigger pass.</summary>
		private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		internal static void Reset()
		{
			touching.Clear();
		}

		/// <summary>
		/// The nearest enabled 2D collider on an active object in layerMask along the ray within distance. A
		/// collider the ray starts in is hit at distance 0, as Unity (queries start in colliders). Triggers are hit.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			direction = direction.normalized;
			RaycastHit2D hit = new RaycastHit2D();

			foreach (Collider2D collider in Colliders())
			{
				float at;
				if ((layerMask & (1 << collider.gameObject.layer)) == 0
					|| !Intersect(collider, origin, direction, out at)
					|| at > distance)
				{
					continue;
				}

				distance = at;
				hit = new RaycastHit2D { collider = collider, distance = at };
			}
			return hit;
		}

		/// <summary>
		/// The trigger pass, once a frame after LateUpdate: every pair of overlapping enabled colliders on active
		/// objects, one of them a trigger, gets OnTriggerEnter2D the first frame, then OnTriggerStay2D, and
		/// OnTriggerExit2D when they part. Both objects get the message with the other collider.
		/// </summary>
		internal static void StepTriggers()
		{
			List<Collider2D> colliders = Colliders();
			var now = new HashSet<(Collider2D, Collider2D)>();

			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i];
					Collider2D b = colliders[j];
					if ((!a.isTrigger && !b.isTrigger) || a.gameObject == b.gameObject || !Overlap(a, b))
					{
						continue;
					}

					string message = touching.Contains((a, b)) || touching.Contains((b, a)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
					now.Add((a, b));
					Send(a, message, b);
					Send(b, message, a);
				}
			}

			foreach (var pair in touching)
			{
				if (!now.Contains(pair) && !now.Contains((pair.Item2, pair.Item1)))
				{
					Send(pair.Item1, "OnTriggerExit2D", pair.Item2);
					Send(pair.Item2, "OnTriggerExit2D", pair.Item1);
				}
			}
			touching = now;
		}

		private static void Send(Collider2D self, string message, Collider2D other)
		{
			if (self != null)
			{
				self.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
			}
		}

		private static List<Collider2D> Colliders()
		{
			var list = new List<Collider2D>();
			foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>())
			{
				if (collider.enabled)
				{
					list.Add(collider);
				}
			}
			return list;
		}

		private static bool Overlap(Collider2D a, Collider2D b)
		{
			Vector2 d = b.Center - a.Center;
			float ra = a.Radius;
			float rb = b.Radius;

			if (ra >= 0f && rb >= 0f)
			{
				return d.magnitude < ra + rb;
			}
			if (ra < 0f && rb < 0f)
			{
				Vector2 ha = a.HalfSize;
				Vector2 hb = b.HalfSize;
				return Mathf.Abs(d.x) < ha.x + hb.x && Mathf.Abs(d.y) < ha.y + hb.y;
			}

			// A box and a circle: the box's point nearest the circle's centre is inside the circle.
			Collider2D box = ra < 0f ? a : b;
			Collider2D circle = ra < 0f ? b : a;
			Vector2 half = box.HalfSize;
			Vector2 centre = circle.Center - box.Center;
			Vector2 nearest = new Vector2(Mathf.Clamp(centre.x, -half.x, half.x), Mathf.Clamp(centre.y, -half.y, half.y));
			return (centre - nearest).magnitude < circle.Radius;
		}

		private static bool Intersect(Collider2D collider, Vector2 origin, Vector2 direction, out float distance)
		{
			Vector2 centre = collider.Center;
			float radius = collider.Radius;
			distance = 0f;

			if (radius >= 0f)
			{
				Vector2 from = origin - centre;
				if (from.magnitude <= radius)
				{
					return true;
				}

				float b = Vector2.Dot(from, direction);
				float discriminant = b * b - (from.sqrMagnitude - radius * radius);
				distance = -b - Mathf.Sqrt(Mathf.Max(discriminant, 0f));
				return discriminant >= 0f && distance >= 0f;
			}

			Vector2 half = collider.HalfSize;
			float min = 0f;
			float max = float.PositiveInfinity;
			bool hit = Physics.Slab(origin.x, direction.x, centre.x - half.x, centre.x + half.x, ref min, ref max)
				&& Physics.Slab(origin.y, direction.y, centre.y - half.y, centre.y + half.y, ref min, ref max);
			distance = min;
			return hit;
		}
	}
}
