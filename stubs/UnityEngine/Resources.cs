// Stand-in for UnityEngine.Resources: what the host registered under the path (Host.RegisterResource), else
// the file Assets/Resources/<path>.<any extension>: a TextAsset of its bytes, a Texture2D, or an AudioClip.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type type)
		{
			Object asset;
			if (Host.resources.TryGetValue(path, out asset))
			{
				return type.IsInstanceOfType(asset) ? asset : null;
			}
			if (!loaded.TryGetValue((path, type), out asset) || asset == null)
			{
				asset = loaded[(path, type)] = FromFile(path, type);
			}
			return asset;
		}

		/// <summary>Forgets the assets read from files.</summary>
		public static void UnloadUnusedAssets()
		{
			// This clears at once and returns nothing, unlike Unity, which returns an
			// AsyncOperation. Resources registered by the host are kept.
			loaded.Clear();
		}

		private static Object FromFile(string path, Type type)
		{
			string folder = Path.GetDirectoryName(Path.Combine(Host.AssetsPath, "Resources", path));
			string name = Path.GetFileName(path);
			string file = !Directory.Exists(folder) ? null : Directory.GetFiles(folder, name + ".*")
				.Where(f => Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta")).OrderBy(f => f).FirstOrDefault();
			if (file == null) { return null; }
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				return new TextAsset(File.ReadAllBytes(file)) { name = name };
			}
			if (type.IsAssignableFrom(typeof(Texture2D)))
			{
				var texture = new Texture2D(2, 2) { name = name };
				texture.LoadImage(File.ReadAllBytes(file));
				return texture;
			}
			return type == typeof(AudioClip) ? new AudioClip(name) : null;
		}
	}
}
