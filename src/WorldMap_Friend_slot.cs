using UnityEngine;
using System;

/// <summary>
/// One row of a friend ranking (map board, stage popup): rank, name, score and the friend's
/// picture. Protocols answer the row by object name, so SetDatasFromFBID names it after the uid.
/// </summary>
public class WorldMap_Friend_slot : MonoBehaviour
{
	public EasyFontTextMesh Label_Rank;
	public EasyFontTextMesh Label_Name;
	public EasyFontTextMesh Label_Score;

	/// <summary>
	/// The default face, shown until a picture arrives.
	/// </summary>
	public GameObject Img_Face;

	/// <summary>
	/// Shown while the friend can be sent a life (the friend entry's sendable is "1").
	/// </summary>
	public GameObject Btn_Send;

	/// <summary>
	/// Shown once a life has been sent.
	/// </summary>
	public GameObject Img_SendComplete;

	private PP_BufferManager mPP_BufferManager;
	private string mUid;

	public void SetDatas(PP_RANK data, int rank)
	{
		SetDatasFromFBID(data.uid, rank);

		// Convert.ToInt32 gives 0 for a missing score.
		Label_Score.Text = PP_Utils.AddComma(Convert.ToInt32(data.best_score).ToString());
	}

	public void SetDatasFromFBID(string uid, int rank)
	{
		mUid = uid;
		// Protocol_Action_Item_Send and Protocol_Collect_Friend_Bonus find the row by this name.
		gameObject.name = "Slot_friend_" + uid;

		Label_Rank.Text = rank.ToString();
		Label_Score.Text = string.Empty;

		PP_FRIENDS friend = FindFriend(uid);
		if (uid == PP_GamePlayDatas.MyFBID)
		{
			Label_Name.Text = PP_GamePlayDatas.GAMEINFOs.fb_name;
		}
		else if (friend != null)
		{
			Label_Name.Text = friend.fb_name;
		}
		else
		{
			// Computer players (AI_1..AI_3) and friends missing from the game info.
			Label_Name.Text = string.Empty;
		}

		Btn_Send.SetActive(friend != null && "1".Equals(friend.sendable));
		Img_SendComplete.SetActive(false);

		if (mPP_BufferManager == null)
		{
			mPP_BufferManager = GameObject.Find("PP_BufferManager").GetComponent<PP_BufferManager>();
		}
		mPP_BufferManager.GetImg("https://graph.facebook.com/" + uid + "/picture", uid, SetImg);
	}

	private static PP_FRIENDS FindFriend(string uid)
	{
		if (PP_GamePlayDatas.GAMEINFOs.FRIENDSINFO == null || PP_GamePlayDatas.GAMEINFOs.FRIENDSINFO.FRIENDSs == null)
			return null;

		foreach (PP_FRIENDS friend in PP_GamePlayDatas.GAMEINFOs.FRIENDSINFO.FRIENDSs)
		{
			if (friend.uid == uid)
				return friend;
		}
		return null;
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
		face.transform.parent = Img_Face.transform.parent;
		face.transform.localPosition = new Vector3(Img_Face.transform.localPosition.x, Img_Face.transform.localPosition.y, Img_Face.transform.localPosition.z - 0.1f);
		face.transform.localScale = new Vector3(1f, 1f, 1f);
		face.name = "Img_MyFace";
		face.layer = LayerMask.NameToLayer("UI");

		Img_Face.SetActive(false);
	}

	/// <summary>
	/// The send button: a life to this friend through a Facebook request; the row hears back by
	/// its name.
	/// </summary>
	public void Click_Send()
	{
		PP_SoundManager.PlaySound_ButtonClick();

		GameObject.Find("FacebookManager").GetComponent<FacebookManager>().ShowAppRequest_SendHeart(new string[] { mUid }, gameObject.name);
	}

	/// <summary>
	/// A tap on a friend's row collects that friend's bonus; the player's own row and the
	/// computer players have none.
	/// </summary>
	public void Click_FriendBonus()
	{
		if (FindFriend(mUid) == null || mUid == PP_GamePlayDatas.MyFBID)
			return;

		PP_SoundManager.PlaySound_ButtonClick();

		Protocol_Collect_Friend_Bonus.Request(mUid, gameObject.name, "Protocol_Collect_Friend_Bonus_Response");
	}

	/// <summary>
	/// Protocol_Action_Item_Send's answer for a life sent from this row: the friend can't be sent
	/// another until the game info says so again.
	/// </summary>
	public void CompleteFacebook()
	{
		PP_FRIENDS friend = FindFriend(mUid);
		if (friend != null)
		{
			friend.sendable = "0";
		}

		Btn_Send.SetActive(false);
		Img_SendComplete.SetActive(true);
	}

	/// <summary>
	/// collect_reward is the number of coins the friend bonus gave; it is added to the player's
	/// coins and the coin counter is refreshed.
	/// </summary>
	public void Protocol_Collect_Friend_Bonus_Response(SOLITAIRE_Collect_Friend_Bonus socialInfo)
	{
		int coin = Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.coin) + Convert.ToInt32(socialInfo.collect_reward);
		PP_GamePlayDatas.GAMEINFOs.coin = coin.ToString();

		Singleton<PP_WorldMap>.Instance.mPP_UI_Coin.ResetCount();

		// The protocol hides the loading screen only on failure.
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading();
	}
}
