/*
 * Changes one axis of a Transform's world position, local position or local scale and keeps the
 * other axes; each Add reads the current value of that axis and passes the sum to the matching
 * Set.
 */
using UnityEngine;

namespace Cross
{
	/// <summary>
	/// Sets or adds one axis of a Transform's position or scale.
	/// </summary>
	public static class TransformCustom
	{
		#region position

		public static void SetPositionX(this Transform transform, float x)
		{
			// Transform.position returns a copy of the Vector3 struct, so the axis is changed on
			// the copy, which only takes effect when written back; assigning transform.position.x
			// directly does not compile.
			Vector3 position = transform.position;
			position.x = x;
			transform.position = position;
		}

		public static void SetPositionY(this Transform transform, float y)
		{
			Vector3 position = transform.position;
			position.y = y;
			transform.position = position;
		}

		/// <summary>
		/// Example: at world x 2.5, adding -1 sets x to 1.5.
		/// </summary>
		public static void AddPositionX(this Transform transform, float x)
		{
			SetPositionX(transform, transform.position.x + x);
		}

		public static void AddPositionY(this Transform transform, float y)
		{
			SetPositionY(transform, transform.position.y + y);
		}

		#endregion

		#region local position

		public static void SetLocalPositionX(this Transform transform, float x)
		{
			Vector3 position = transform.localPosition;
			position.x = x;
			transform.localPosition = position;
		}

		public static void AddLocalPositionX(this Transform transform, float x)
		{
			SetLocalPositionX(transform, transform.localPosition.x + x);
		}

		#endregion

		#region local scale

		public static void SetLocalScaleY(this Transform transform, float y)
		{
			Vector3 scale = transform.localScale;
			scale.y = y;
			transform.localScale = scale;
		}

		#endregion
	}
}
