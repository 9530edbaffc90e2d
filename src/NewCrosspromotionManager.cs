using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Cross-promotion of other games for Facebook players: the small icon on the map opens a popup
/// with the promoted game's picture and a link to its store page. The promotion comes from the
/// game info's CROSSPROMOTIONINFO.
/// </summary>
public class NewCrosspromotionManager : Singleton<NewCrosspromotionManager>
{
	public GameObject SmallIcon;
	
	public GameObject Switch;
	public GameObject Img_Promotion;
	
	/// <summary>
	/// Set once the promotion's picture has arrived; the map then does not start the manager again.
	/// </summary>
	[HideInInspector]
	public bool isCrossPromotionSuceess;
	
	private PP_CROSS_PROMOTION mPromotion;
	private Texture2D mPromotionImg;
	private GameObject mPromotionSprite;
	
	public GameObject GetSmallIcon()
	{
		return SmallIcon;
	}
	
	/// <summary>
	/// Picks the promotion and downloads its picture. With nothing to promote, or when the
	/// download fails, the small icon is hidden again.
	/// </summary>
	public void Managed_Start()
	{
		mPromotion = SelectPromotion();
		if (mPromotion == null)
		{
			SmallIcon.SetActive(false);
			return;
		}
		
		StopCoroutine("LoadPromotion_Coroutine");
		StartCoroutine("LoadPromotion_Coroutine");
	}
	
	/// <summary>
	/// The promotion in use (use_yn "Y") with the lowest priority number; the first listed wins a
	/// tie.
	/// </summary>
	private static PP_CROSS_PROMOTION SelectPromotion()
	{
		if (PP_GamePlayDatas.GAMEINFOs.CROSS_PROMOTION_INFO == null || PP_GamePlayDatas.GAMEINFOs.CROSS_PROMOTION_INFO.PROMOTIONS == null)
			return null;
		
		PP_CROSS_PROMOTION selected = null;
		foreach (PP_CROSS_PROMOTION promotion in PP_GamePlayDatas.GAMEINFOs.CROSS_PROMOTION_INFO.PROMOTIONS)
		{
			if (!"Y".Equals(promotion.use_yn, StringComparison.OrdinalIgnoreCase))
				continue;
			
			if (selected == null || Convert.ToInt32(promotion.priority) < Convert.ToInt32(selected.priority))
			{
				selected = promotion;
			}
		}
		return selected;
	}
	
	private IEnumerator LoadPromotion_Coroutine()
	{
		WWW www = new WWW(mPromotion.img_src);
		yield return www;
		
		if (string.IsNullOrEmpty(www.error) && www.texture != null)
		{
			mPromotionImg = www.texture;
			isCrossPromotionSuceess = true;
		}
		else
		{
			SmallIcon.SetActive(false);
		}
	}
	
	/// <summary>
	/// Opens the promotion popup; does nothing until the picture has arrived.
	/// </summary>
	public void Click_Show()
	{
		if (!isCrossPromotionSuceess)
			return;
		
		PP_SoundManager.PlaySound_ButtonClick();
		PP_SoundManager.PlaySound_PopUpOpenClose();
		
		if (mPromotionSprite == null)
		{
			mPromotionImg.anisoLevel = 0;
			mPromotionImg.wrapMode = TextureWrapMode.Clamp;
			tk2dSpriteCollectionSize size = tk2dSpriteCollectionSize.PixelsPerMeter(1);
			Rect textureRect = new Rect(0, 0, mPromotionImg.width, mPromotionImg.height);
			Vector2 anchor = new Vector2(textureRect.width / 2f, textureRect.height / 2f);
			mPromotionSprite = tk2dSprite.CreateFromTexture(mPromotionImg, size, textureRect, anchor);
			mPromotionSprite.GetComponent<tk2dSprite>().Collection.transform.parent = Img_Promotion.transform;
			mPromotionSprite.transform.parent = Img_Promotion.transform;
			mPromotionSprite.transform.localPosition = new Vector3(0f, 0f, -0.1f);
			mPromotionSprite.transform.localScale = new Vector3(1f, 1f, 1f);
			mPromotionSprite.layer = LayerMask.NameToLayer("UI");
		}
		
		PP_ChapterMover.AddTouch(gameObject.name);
		Switch.SetActive(true);
	}
	
	/// <summary>
	/// Opens the promoted game's store page and closes the popup.
	/// </summary>
	public void Click_Install()
	{
		Application.OpenURL(mPromotion.store_url);
		Click_Close();
	}
	
	public void Click_Close()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		
		Switch.SetActive(false);
		PP_ChapterMover.RemoveTouch(gameObject.name);
	}
}
