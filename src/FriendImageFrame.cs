using UnityEngine;

/// <summary>
/// One friend's picture in a message-centre row, cloned once per message by MessageSlot. The
/// picture is the message sender's; without one the frame's default face stays.
/// </summary>
public class FriendImageFrame : MonoBehaviour
{
	/// <summary>
	/// The default face, shown until a picture arrives.
	/// </summary>
	public GameObject Img_Face;

	private PP_BufferManager mPP_BufferManager;

	public void SetFriendInfo(PP_MESSAGE message)
	{
		if (mPP_BufferManager == null)
		{
			mPP_BufferManager = GameObject.Find("PP_BufferManager").GetComponent<PP_BufferManager>();
		}

		mPP_BufferManager.GetImg("https://graph.facebook.com/" + message.senduid + "/picture", message.senduid, SetImg);
	}

	/// <summary>
	/// A null texture keeps the default face.
	/// </summary>
	private void SetImg(Texture2D img2D)
	{
		if (img2D == null)
			return;

		// The row may have been destroyed while the picture was on its way.
		if (this == null)
			return;

		img2D.anisoLevel = 0;
		img2D.wrapMode = TextureWrapMode.Clamp;
		tk2dSpriteCollectionSize size = tk2dSpriteCollectionSize.PixelsPerMeter(1);
		Rect textureRect = new Rect(0, 0, img2D.width, img2D.height);
		Vector2 anchor = new Vector2(textureRect.width / 2f, textureRect.height / 2f);
		GameObject face = tk2dSprite.CreateFromTexture(img2D, size, textureRect, anchor);
		face.GetComponent<tk2dSprite>().Collection.transform.parent = gameObject.transform;
		face.transform.parent = gameObject.transform;
		face.transform.localPosition = new Vector3(Img_Face.transform.localPosition.x, Img_Face.transform.localPosition.y, Img_Face.transform.localPosition.z - 0.1f);
		face.transform.localScale = new Vector3(1f, 1f, 1f);
		face.name = "Img_MyFace";
		face.layer = LayerMask.NameToLayer("UI");

		Img_Face.SetActive(false);
	}
}
