/*
 * Returns the first non-null text asset whose name matches, converted by TextureCustom.ToTexture2D
 * with trilinear filtering, or null when none matches.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Cross.ScriptableObject
{
	public class TextAsset : UnityEngine.ScriptableObject
	{
		public List<UnityEngine.TextAsset> asset;
		
		public Texture2D GetTexture2D(string name)
		{
			for (int i = 0; i < asset.Count; i ++)
			{
				if (asset[i] == null) continue;
				
				if (asset[i].name == name)
				{
					return TextureCustom.ToTexture2D(asset[i], FilterMode.Trilinear);
				}
			}
			return null;
		}
	}
}
