using UnityEngine;

namespace Cross
{
	/// <summary>
	/// World sizes of a 2D screen laid out for a base screen size, at 100 pixels a unit.
	/// </summary>
	public class Adjust2dCamera : MonoBehaviour
	{
		/// <summary>
		/// Pixels per world unit, as the images are laid out.
		/// </summary>
		public const float PixelsPerUnit = 100;

		/// <summary>
		/// The screen size the layout is made for, in pixels.
		/// </summary>
		[SerializeField]
		private Vector2 screenSize = new Vector2(640, 1136);

		/// <summary>
		/// Half extents of the base screen in world units (the orthographic size is its y).
		/// </summary>
		public Vector2 OrthographicSize
		{
			get
			{
				return GetOrthographicSize(screenSize);
			}
		}

		/// <summary>
		/// Full extents of the base screen in world units: what one screen of movement is worth.
		/// </summary>
		public Vector2 Aspect
		{
			get
			{
				return OrthographicSize * 2;
			}
		}

		/// <summary>
		/// Half extents in world units of an image of that many pixels, e.g. 640x1136 gives 3.2x5.68.
		/// </summary>
		public Vector2 GetOrthographicSize(Vector2 pixels)
		{
			return pixels / PixelsPerUnit / 2;
		}
	}
}
