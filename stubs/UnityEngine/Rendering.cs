// Stand-in for Unity's rendering classes: Renderer, MeshRenderer, SpriteRenderer, Sprite, Material and Camera.
// Nothing is drawn; they hold the state the game sets and reads.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A material: main texture, colour and named texture offsets.</summary>
	public class Material : Object
	{
		private readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		/// <summary>The renderer this material is the own instance of (see Renderer.material).</summary>
		internal Renderer owner;

		public Texture mainTexture { get; set; }

		public Color color { get; set; } = Color.white;

		public Material()
		{
			name = "Default-Material";
		}

		/// <summary>A copy of source, as Unity's Material(Material).</summary>
		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			color = source.color;
			foreach (var pair in source.offsets)
			{
				offsets[pair.Key] = pair.Value;
			}
		}

		public void SetTextureOffset(string name, Vector2 offset)
		{
			offsets[name] = offset;
		}

		public Vector2 GetTextureOffset(string name)
		{
			Vector2 offset;
			return offsets.TryGetValue(name, out offset) ? offset : Vector2.zero;
		}
	}

	/// <summary>
	/// A renderer. sharedMaterial is the material it shares (a default one); the first read of
	/// material gives the renderer its own copy, which from then on is also its sharedMaterial, as Unity does.
	/// </summary>
	public class Renderer : Component
	{
		private Material shared;

		public Material sharedMaterial
		{
			get { return shared ?? (shared = new Material()); }
		}

		public Material material
		{
			get
			{
				if (sharedMaterial.owner != this)
				{
					shared = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)", owner = this };
				}
				return shared;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	/// <summary>A sprite: the texture it draws from.</summary>
	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture };
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }

		public Color color { get; set; } = Color.white;
	}

	/// <summary>
	/// An orthographic camera over the whole screen (rect 0,0,1,1). ScreenPointToRay starts the ray at the
	/// camera's position moved by x in [-size*aspect, size*aspect] and y in [-size, size] and points it along +z.
	/// Rotation is not used.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;

		/// <summary>The viewport rect, normalized.</summary>
		public Rect rect { get; } = new Rect(0f, 0f, 1f, 1f);

		public Ray ScreenPointToRay(Vector3 position)
		{
			// The point on the screen, from -1 to 1 on each axis.
			float x = position.x / Screen.width * 2f - 1f;
			float y = position.y / Screen.height * 2f - 1f;
			float aspect = (float)Screen.width / Screen.height;
			Vector3 offset = new Vector3(x * orthographicSize * aspect, y * orthographicSize, 0f);
			return new Ray(transform.position + offset, new Vector3(0f, 0f, 1f));
		}
	}
}
