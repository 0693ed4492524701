// Stand-in for Unity's asset classes: TextAsset, Texture, Texture2D (LoadImage reads a PNG's size) and AudioClip.
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset() : this(new byte[0])
		{
		}

		internal TextAsset(byte[] bytes)
		{
			this.bytes = bytes;
		}

		public byte[] bytes { get; }
	}

	public enum FilterMode
	{
		Bilinear,
		Trilinear,
	}

	public class Texture : Object
	{
		public int width { get; protected set; }

		public int height { get; protected set; }

		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>Takes the width and height from PNG bytes (the IHDR chunk); false, and no change, for other data.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[0] != 0x89 || Encoding.ASCII.GetString(data, 1, 3) != "PNG"
				|| Encoding.ASCII.GetString(data, 12, 4) != "IHDR")
			{
				return false;
			}
			width = BigEndian(data, 16);
			height = BigEndian(data, 20);
			return true;
		}

		private static int BigEndian(byte[] data, int at)
		{
			return data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3];
		}
	}

	public sealed class AudioClip : Object
	{
		internal AudioClip(string name)
		{
			this.name = name;
		}
	}
}
