using UnityEngine;

/// <summary>
/// Extension methods that set one coordinate of a transform, or a sprite's alpha, and keep the
/// other values as they are.
/// </summary>
public static class ExtensionMethods
{
	/// <summary>
	/// World position x.
	/// </summary>
	public static void SetPosX(this Transform trans, float x)
	{
		trans.position = new Vector3(x, trans.position.y, trans.position.z);
	}

	public static void SetLocalPosX(this Transform trans, float x)
	{
		trans.localPosition = new Vector3(x, trans.localPosition.y, trans.localPosition.z);
	}

	public static void SetLocalPosY(this Transform trans, float y)
	{
		trans.localPosition = new Vector3(trans.localPosition.x, y, trans.localPosition.z);
	}

	public static void SetLocalPosZ(this Transform trans, float z)
	{
		trans.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y, z);
	}

	public static void SetLocalPosXY(this Transform trans, float x, float y)
	{
		trans.localPosition = new Vector3(x, y, trans.localPosition.z);
	}

	/// <summary>
	/// Local rotation about z in degrees; the x and y angles are kept.
	/// </summary>
	public static void SetlocalRotateZ(this Transform trans, float angle)
	{
		trans.localEulerAngles = new Vector3(trans.localEulerAngles.x, trans.localEulerAngles.y, angle);
	}

	public static void SetAlpha(this SpriteRenderer sprite, float alpha)
	{
		Color color = sprite.color;
		color.a = alpha;
		sprite.color = color;
	}
}
