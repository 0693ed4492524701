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
	/// A renderer. sharedMaterial is the material it shares (a default one until set); the first read of
	/// material gives the renderer its own copy, which from then on is also its sharedMaterial, as Unity does.
	/// </summary>
	public class Renderer : Component
	{
		private Material shared;

		public bool enabled { get; set; } = true;

		public Material sharedMaterial
		{
			get
			{
				if (shared == null)
				{
					shared = new Material();
				}
				return shared;
			}
			set { shared = value; }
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
			set
			{
				shared = value;
				if (value != null)
				{
					value.owner = this;
				}
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	/// <summary>A sprite: a texture and the rectangle of it that is drawn.</summary>
	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }

		public Rect rect { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect };
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }

		public Color color { get; set; } = Color.white;
	}

	/// <summary>
	/// A camera. ScreenPointToRay maps a screen pixel through the camera's viewport rect (Screen size times
	/// rect): orthographic (the default here, as every camera of the game) the ray starts at the camera's
	/// position moved by x in [-size*aspect, size*aspect] and y in [-size, size] and points along +z.
	/// Rotation is not used.
	/// </summary>
	public class Camera : Behaviour
	{
		private const float FieldOfView = 60f;

		public float orthographicSize { get; set; } = 5f;

		public bool orthographic { get; set; } = true;

		/// <summary>The viewport rect, normalized (0,0,1,1 is the whole screen).</summary>
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		public float aspect
		{
			get { return Screen.width * rect.width / (Screen.height * rect.height); }
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			// The point in the viewport, from -1 to 1 on each axis.
			float x = (position.x - rect.x * Screen.width) / (rect.width * Screen.width) * 2f - 1f;
			float y = (position.y - rect.y * Screen.height) / (rect.height * Screen.height) * 2f - 1f;

			if (orthographic)
			{
				Vector3 offset = new Vector3(x * orthographicSize * aspect, y * orthographicSize, 0f);
				return new Ray(transform.position + offset, new Vector3(0f, 0f, 1f));
			}

			float tan = Mathf.Tan(FieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Ray(transform.position, new Vector3(x * tan * aspect, y * tan, 1f));
		}
	}
}
