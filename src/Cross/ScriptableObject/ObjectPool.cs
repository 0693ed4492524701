/*
 * Finds the first non-null asset in the serialized list whose name matches and which is a
 * Texture2D, or returns null.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Cross.ScriptableObject
{
	public class ObjectPool : UnityEngine.ScriptableObject
	{
		public List<Object> asset;
		
		public Texture2D GetTexture2D(string name)
		{
			for (int i = 0; i < asset.Count; i ++)
			{
				if (asset[i] == null) continue;
				
				if (asset[i].name == name && asset[i] is Texture2D)
				{
					return asset[i] as Texture2D;
				}
			}
			return null;
		}
	}
}
