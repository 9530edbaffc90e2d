// Stand-in for the Unity engine (UnityEngine): the built-in components the game uses: colliders for
// picking, renderers, textures and sprites (blank placeholders), the camera (orthographic: a screen
// point is the world point), and the Animator and Animation (there is nothing to animate).
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
	}

	public class Material : Object
	{
		public int renderQueue = 3000;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material mMaterial;

		public Material material
		{
			get { return mMaterial ?? (mMaterial = new Material()); }
			set { mMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Texture : Object
	{
		internal int mWidth, mHeight;

		public virtual int width { get { return mWidth; } }
		public virtual int height { get { return mHeight; } }
		public int anisoLevel = 1;
		public TextureWrapMode wrapMode = TextureWrapMode.Repeat;
	}

	/// <summary>A blank picture of a size: the game's art is not here.</summary>
	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			mWidth = width;
			mHeight = height;
		}
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			if (texture == null) throw new ArgumentNullException("texture");
			return new Sprite { texture = texture, rect = rect, name = texture.name };
		}
	}

	/// <summary>An orthographic camera that looks along +z; screen x, y are world x, y.</summary>
	public sealed class Camera : Behaviour
	{
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(new Vector3(position.x, position.y, transform.position.z), Vector3.forward);
		}

		/// <summary>Viewport (0..1) to world, over the screen the host shows (Screen.width x Screen.height, centred on the camera).</summary>
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - 0.5f) * Screen.width, c.y + (position.y - 0.5f) * Screen.height, position.z);
		}
	}

	/// <summary>The device's screen: a phone held upright unless the host turns it.</summary>
	public static class Screen
	{
		public static int width = 720;
		public static int height = 1280;
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
	}

	public class Animator : Behaviour
	{
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
		}
	}

	public class Animation : Behaviour
	{
		public bool Play()
		{
			return true;
		}
	}
}
