// Stand-in for UnityEngine.Transform and RectTransform: the hierarchy and the pose. Rotation is kept but
// not used: position = parent.position + Scale(parent.lossyScale, localPosition).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		private Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform()
		{
		}

		#region Hierarchy

		public Transform parent
		{
			get { return parentValue; }
			set { SetParent(value); }
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		/// <summary>With worldPositionStays the world position and scale are kept.</summary>
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 world = position;
			Vector3 scale = lossyScale;
			Attach(parent);
			// Only position and scale are carried over. Unity also keeps the world rotation, but
			// here localRotation is left as it was.
			if (worldPositionStays)
			{
				position = world;
				localScale = Divide(scale, parent == null ? Vector3.one : parent.lossyScale);
			}
			gameObject.Refresh();
		}

		/// <summary>Links the hierarchy only (no pose change, no messages).</summary>
		internal void Attach(Transform parent)
		{
			parentValue?.children.Remove(this);
			parentValue = parent;
			parent?.children.Add(this);
		}

		#endregion

		#region Pose

		public Vector3 localPosition { get; set; }

		public Vector3 localScale { get; set; } = Vector3.one;

		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Vector3 position
		{
			get { return parentValue == null ? localPosition : parentValue.position + Vector3.Scale(parentValue.lossyScale, localPosition); }
			set { localPosition = parentValue == null ? value : Divide(value - parentValue.position, parentValue.lossyScale); }
		}

		public Vector3 lossyScale
		{
			get { return parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); }
		}

		internal virtual void CopyPose(Transform source)
		{
			localPosition = source.localPosition;
			localScale = source.localScale;
			localRotation = source.localRotation;
		}

		private static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? a.x : a.x / b.x, b.y == 0 ? a.y : a.y / b.y, b.z == 0 ? a.z : a.z / b.z);
		}

		#endregion
	}

	/// <summary>The transform of every GameObject here.</summary>
	public sealed class RectTransform : Transform
	{
		internal RectTransform()
		{
		}

		public Vector2 sizeDelta { get; set; }

		internal override void CopyPose(Transform source)
		{
			base.CopyPose(source);
			sizeDelta = ((RectTransform)source).sizeDelta;
		}
	}
}
