using UnityEngine;

namespace Cross
{
	/// <summary>
	/// GameObject helpers.
	/// </summary>
	public static class GameObjectCustom
	{
		/// <summary>
		/// A copy under the same parent with the same local pose; returns its T component.
		/// </summary>
		public static T Clone<T>(this GameObject gameObject) where T : Component
		{
			Transform origin = gameObject.transform;
			GameObject clone = UnityEngine.Object.Instantiate<GameObject>(gameObject);
			clone.transform.SetParent(origin.parent);
			clone.transform.localPosition = origin.localPosition;
			clone.transform.localRotation = origin.localRotation;
			clone.transform.localScale = origin.localScale;
			return clone.GetComponent<T>();
		}

		/// <summary>
		/// Destroys the GameObject (at the end of the frame).
		/// </summary>
		public static void Destroy(this GameObject gameObject)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}
}
