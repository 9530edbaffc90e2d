/*
 * Shows the player's Facebook profile picture in the world map corner. Awake caches the buffer
 * manager, Start requests the image only in Facebook state, and the callback turns the downloaded
 * texture into a framed sprite under this object.
 */
using UnityEngine;

/// <summary>
/// Small my picture.
/// WorldMap left top FBPicture
/// </summary>
public class SmallMyPicture : MonoBehaviour {

	public GameObject FrameGO;
	private PP_BufferManager mPP_BufferManager;

	// Use this for initialization
	void Awake () {
		if(mPP_BufferManager == null) {
			mPP_BufferManager = GameObject.Find("PP_BufferManager").GetComponent<PP_BufferManager>();
		}
	}
	
	// Use this for initialization
	void Start () {
		if(SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook) {
			SetMyFace();
		}
	}

	public void SetMyFace() {
		// The player's Facebook id is used both in the request path and as the buffer key.
		mPP_BufferManager.GetImg("https://graph.facebook.com/" +PP_GamePlayDatas.MyFBID+ "/picture", PP_GamePlayDatas.MyFBID, delegate(Texture2D img2D) {
			SetImg(img2D);
		});
	}

	private void SetImg(Texture2D img2D) {
		// A null texture is ignored, leaving no picture. The sprite takes the whole texture as its
		// source with its anchor at the centre, e.g. a 100 by 100 image is anchored at 50, 50.
		if(img2D != null) {
			img2D.anisoLevel = 0;
			img2D.wrapMode = TextureWrapMode.Clamp;
			tk2dSpriteCollectionSize _tk2dSColSize = tk2dSpriteCollectionSize.PixelsPerMeter(1.0f);
			Rect sourceRect = new Rect(0, 0, img2D.width, img2D.height);
			Vector2 _Vector2 = new Vector2(sourceRect.width / 2, sourceRect.height / 2);
			GameObject GO = tk2dSprite.CreateFromTexture(img2D, _tk2dSColSize, sourceRect, _Vector2);
			GO.GetComponent<tk2dSprite>().Collection.transform.parent = gameObject.transform;
			GO.transform.parent = gameObject.transform;
			GO.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
			GO.transform.localPosition = new Vector3(34.8f, 76.3f, -0.1f);
			GO.name = "Img_MyFace";
			GO.layer = LayerMask.NameToLayer("UI");

			// The frame copy is a child of the picture, 0.1 in front on z, so it draws over it.
			GameObject newFram = Instantiate(FrameGO);
			newFram.transform.parent = GO.transform;
			newFram.transform.localPosition = new Vector3(0, 0, -0.1f);
			newFram.transform.localScale = new Vector3(1, 1, 1);
		}
	}
}
