// Stand-in for 2D Toolkit (tk2d): sprites. There is no renderer, so a sprite keeps the name of the
// picture it shows (SetSprite, or spriteName in a scene file), its colour and, for sliced sprites,
// its size, anchor and borders.
using UnityEngine;

public abstract class tk2dBaseSprite : MonoBehaviour
{
	public enum Anchor
	{
		LowerLeft,
		LowerCenter,
		MiddleCenter,
	}

	[SerializeField] string spriteName = "";
	[SerializeField] Color _color = Color.white;
	[SerializeField] tk2dSpriteCollectionData collection;

	/// <summary>The name of the picture shown, for the host's view.</summary>
	public string CurrentSpriteName { get { return spriteName; } }

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public tk2dSpriteCollectionData Collection
	{
		get { return collection; }
		set { collection = value; }
	}

	public void SetSprite(string spriteName)
	{
		this.spriteName = spriteName ?? "";
	}
}

public class tk2dSprite : tk2dBaseSprite
{
	/// <summary>A new sprite object showing the region of the texture, with a new collection object
	/// holding the picture (the caller parents both).</summary>
	public static GameObject CreateFromTexture(Texture texture, tk2dSpriteCollectionSize size, Rect region, Vector2 anchor)
	{
		GameObject collectionObject = new GameObject("SpriteCollection");
		tk2dSpriteCollectionData data = collectionObject.AddComponent<tk2dSpriteCollectionData>();
		data.texture = texture;
		data.region = region;
		data.anchor = anchor;
		data.size = size;

		GameObject spriteObject = new GameObject();
		tk2dSprite sprite = spriteObject.AddComponent<tk2dSprite>();
		sprite.Collection = data;
		sprite.SetSprite(texture != null ? texture.name : "");
		return spriteObject;
	}
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
	[SerializeField] Vector2 _dimensions = new Vector2(50f, 50f);
	[SerializeField] Anchor _anchor = Anchor.LowerLeft;

	[SerializeField] float borderLeft = 0.2f, borderBottom = 0.2f, borderRight = 0.2f, borderTop = 0.2f;

	public Vector2 dimensions
	{
		get { return _dimensions; }
		set { _dimensions = value; }
	}

	public Anchor anchor
	{
		get { return _anchor; }
		set { _anchor = value; }
	}

	public void SetBorder(float left, float bottom, float right, float top)
	{
		borderLeft = left;
		borderBottom = bottom;
		borderRight = right;
		borderTop = top;
	}
}

/// <summary>How a collection made at run time maps texture pixels to world units.</summary>
public class tk2dSpriteCollectionSize
{
	internal float orthoSize = 1f;
	internal float targetHeight = 640f;
	internal float pixelsPerMeter = 100f;
	internal bool explicitSize;

	public static tk2dSpriteCollectionSize Explicit(float orthoSize, float targetHeight)
	{
		return new tk2dSpriteCollectionSize { orthoSize = orthoSize, targetHeight = targetHeight, explicitSize = true };
	}

	public static tk2dSpriteCollectionSize PixelsPerMeter(float pixelsPerMeter)
	{
		return new tk2dSpriteCollectionSize { pixelsPerMeter = pixelsPerMeter };
	}
}

/// <summary>The pictures a sprite draws from; one made from a texture keeps that texture and region.</summary>
public class tk2dSpriteCollectionData : MonoBehaviour
{
	internal Texture texture;
	internal Rect region;
	internal Vector2 anchor;
	internal tk2dSpriteCollectionSize size;
}
