// Stand-in for Unity's 3D physics queries: Ray, RaycastHit, Collider, BoxCollider and Physics.Raycast.
// A box is the transform's own, axis-aligned in world space: position and lossyScale (rotation is not used).
namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin;

		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }

		public Vector3 point { get; internal set; }
	}

	public abstract class Collider : Component
	{
		/// <summary>Distance along the ray where it enters this collider, or false.</summary>
		internal abstract bool Intersect(Ray ray, out float distance);
	}

	public class BoxCollider : Collider
	{
		internal override bool Intersect(Ray ray, out float distance)
		{
			Vector3 middle = transform.position;
			Vector3 scale = transform.lossyScale;
			Vector3 half = new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z)) * 0.5f;
			float min = float.NegativeInfinity;
			float max = float.PositiveInfinity;
			distance = 0f;

			if (!Physics.Slab(ray.origin.x, ray.direction.x, middle.x - half.x, middle.x + half.x, ref min, ref max)
				|| !Physics.Slab(ray.origin.y, ray.direction.y, middle.y - half.y, middle.y + half.y, ref min, ref max)
				|| !Physics.Slab(ray.origin.z, ray.direction.z, middle.z - half.z, middle.z + half.z, ref min, ref max))
			{
				return false;
			}

			// As Unity, a ray that starts inside the box does not hit it.
			distance = min;
			return min >= 0f;
		}
	}

	public static class Physics
	{
		/// <summary>Every layer but Ignore Raycast.</summary>
		public const int DefaultRaycastLayers = ~(1 << 2);

		/// <summary>The nearest collider on an active object in layerMask that the ray enters within maxDistance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			bool found = false;

			foreach (Collider collider in Object.FindObjectsOfType<Collider>())
			{
				float distance;
				if ((layerMask & (1 << collider.gameObject.layer)) == 0
					|| !collider.Intersect(ray, out distance)
					|| distance > maxDistance)
				{
					continue;
				}

				maxDistance = distance;
				hitInfo = new RaycastHit { collider = collider, point = ray.origin + ray.direction * distance };
				found = true;
			}
			return found;
		}

		/// <summary>One axis of a ray/box test: narrows [min, max] to where the ray is between low and high.</summary>
		internal static bool Slab(float origin, float direction, float low, float high, ref float min, ref float max)
		{
			if (Mathf.Abs(direction) < 1e-8f)
			{
				return origin >= low && origin <= high;
			}

			float t1 = (low - origin) / direction;
			float t2 = (high - origin) / direction;
			min = Mathf.Max(min, Mathf.Min(t1, t2));
			max = Mathf.Min(max, Mathf.Max(t1, t2));
			return min <= max;
		}
	}
}
