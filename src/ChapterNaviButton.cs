using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One chapter's button in the world-map navigator list: chapter number, stars collected in it,
/// whether it is locked or is the player's, and how many friends are there. Tapping an open
/// chapter closes the navigator and moves the map there.
/// </summary>
public class ChapterNaviButton : MonoBehaviour
{
	public EasyFontTextMesh Label_Chapter;
	public EasyFontTextMesh Label_Star;
	public EasyFontTextMesh Label_FriendCount;
	
	public GameObject Img_Lock;
	public GameObject Img_Current;
	public GameObject Img_Friend;
	
	/// <summary>
	/// Set by WorldMapNavigatorList right after the button is cloned, before its Start.
	/// </summary>
	[HideInInspector]
	public int ChapterNum;
	[HideInInspector]
	public List<PP_FRIENDS> FriendsList = new List<PP_FRIENDS>();
	
	/// <summary>
	/// Named after its chapter, as the map's Chapter_N and Stage_N objects are, so that each copy
	/// of the template can be told apart.
	/// </summary>
	void Start()
	{
		name = string.Format("ChapterNavi_{0}", ChapterNum);
		AdjustButton();
	}
	
	/// <summary>
	/// Also called by the list when a chapter opens or the player comes back from a game, so it
	/// rereads stars and zone every time.
	/// </summary>
	public void AdjustButton()
	{
		int zone = Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.level_zone);
		
		Label_Chapter.Text = ChapterNum.ToString();
		// 10 levels of 3 stars make 30 per chapter.
		Label_Star.Text = string.Format("{0}/{1}", PP_PreferenceManager.GetChapterStarCount(ChapterNum), StaticSet.MaxStarCount / StaticSet.MaxStage);
		
		Img_Lock.SetActive(ChapterNum > zone);
		Img_Current.SetActive(ChapterNum == zone);
		
		Img_Friend.SetActive(FriendsList.Count > 0);
		Label_FriendCount.Text = FriendsList.Count.ToString();
	}
	
	/// <summary>
	/// Only chapters the map can show move it: those up to one past the player's zone, the next
	/// locked one included.
	/// </summary>
	public void Click_Button()
	{
		if (!WorldMapLoader.CheckValidChapter(ChapterNum))
			return;
		
		Singleton<WorldMapNavigatorManager>.Instance.OnClickButtonNaviOnOff();
		PP_ChapterMover.Instance.MoveChapter(ChapterNum);
	}
}
