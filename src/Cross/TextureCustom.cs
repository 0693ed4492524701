using UnityEngine;

namespace Cross
{
	/// <summary>
	/// Textures from image file bytes (PNG or JPG).
	/// </summary>
	public static class TextureCustom
	{
		/// <summary>
		/// A texture sized and filled by the image bytes.
		/// </summary>
		public static Texture2D ToTexture2D(this byte[] bytes)
		{
			Texture2D texture = new Texture2D(2, 2);
			texture.LoadImage(bytes);
			return texture;
		}

		/// <summary>
		/// The TextAsset's image as a texture, named after the asset, with the filter mode given.
		/// </summary>
		public static Texture2D ToTexture2D(TextAsset textAsset, FilterMode filterMode)
		{
			Texture2D texture = textAsset.bytes.ToTexture2D();
			texture.name = textAsset.name;
			texture.filterMode = filterMode;
			return texture;
		}
	}
}
