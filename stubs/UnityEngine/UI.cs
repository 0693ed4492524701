// Stand-in for Unity's UI (UnityEngine.UI): Graphic, Text, Image and Slider.
// Nothing is drawn; they hold the state the game sets and reads.
namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		/// <summary>The transform, which is a RectTransform on every object here.</summary>
		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}
	}

	public class Text : Graphic
	{
		public string text { get; set; } = string.Empty;
	}

	public class Image : Graphic
	{
		private float fill = 1f;

		/// <summary>From 0 to 1; set values are clamped.</summary>
		public float fillAmount
		{
			get { return fill; }
			set { fill = Mathf.Clamp01(value); }
		}
	}

	/// <summary>A slider: value is kept between 0 and maxValue (1 until set).</summary>
	public class Slider : MonoBehaviour
	{
		private float current;
		private float max = 1f;

		public float maxValue
		{
			get { return max; }
			set { max = value; this.value = current; }
		}

		public float value
		{
			get { return current; }
			set { current = Mathf.Clamp(value, 0f, max); }
		}
	}
}
