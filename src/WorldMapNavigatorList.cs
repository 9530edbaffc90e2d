/*
 * Fills a tk2d scroll list with one navigator button per chapter, from MinChapter to MaxChpater,
 * and gives each button the friends whose level_zone equals that chapter. The first ManagedStart
 * in a scene builds the list in a coroutine after a short delay. A later start coming from
 * GamePlay only re-centres the list. Either path calls the caller's delegate once and then clears
 * it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Singleton.
/// </summary>
public class WorldMapNavigatorList : Singleton<WorldMapNavigatorList>
{
	public delegate void NaviListLoadEndDelegate();
	public tk2dUIScrollableArea ScrollableArea;
	public tk2dUILayout prefabItem;
	
	private NaviListLoadEndDelegate mNaviListLoadEndDelegate;
	
	/// <summary>
	/// Added to the screen extents height: a height of 960 gives a visible length of 987.
	/// </summary>
	private const int mScrollAreaGab = 27;
	private const int mExtraCount = 5;
	
	private List<GameObject> mChapterObjectList = new List<GameObject>();
	/// <summary>
	/// Maps each chapter to its button; the first button added for a chapter is kept.
	/// </summary>
	private Dictionary<int, GameObject> mChapterObjectDictionary = new Dictionary<int, GameObject>();
	/// <summary>
	/// Holds friends grouped by their numeric level_zone. It persists between calls, and the
	/// Contains check keeps a friend from being listed twice when it is rebuilt.
	/// </summary>
	private Dictionary<int, List<PP_FRIENDS>> mFriendsDictionary = new Dictionary<int, List<PP_FRIENDS>>();
	
	[HideInInspector]
	public int CurrentMinStage = 1000;
	[HideInInspector]
	public int CurrentMaxStage;
	
	/// <summary>
	/// The map scene is loaded afresh each time, so its first ManagedStart builds the list, from
	/// gameplay too; a later one only re-centres the existing list.
	/// </summary>
	public void ManagedStart(NaviListLoadEndDelegate naviListLoadEndDelegate){		
		mNaviListLoadEndDelegate = naviListLoadEndDelegate;
		int chapter = System.Convert.ToInt32( PP_GamePlayDatas.GAMEINFOs.level_zone );
		WorldMapLoader.CorrectChapter(ref chapter);
		SetFriendDictionary();
		// From any scene other than GamePlay the coroutine always runs, though it skips rebuilding
		// when the list already has items.
		if(PP_SceneManager.BeforeSceneName.Equals("GamePlay")){
			Singleton<WorldMapNavigatorManager>.Instance.SetTotalStarCount();
			AdjustNavigationChapter(chapter);
			// Stages 1 to 10 give 0 here and stage 57 gives 5; the +1 compares this with the
			// 1-based zone.
			int gameStageChapter = (PP_GamePlayDatas.GameStageNum - 1) / 10;
			if(mIsFristStart){
				StartCoroutine("LoadMapCoroutineOnStart", chapter);
			} else {
				// With zone 7 and stage 57 the list re-centres on chapter 6; with zone 6 it is
				// left as is.
				if(chapter != gameStageChapter + 1){
					AdjustNavigationChapter(gameStageChapter + 1);
				}
				if(mNaviListLoadEndDelegate != null){
					mNaviListLoadEndDelegate();
					mNaviListLoadEndDelegate = null;
				}
			}
		} else {
			StartCoroutine("LoadMapCoroutineOnStart", chapter);
		}
	}
	
	void SetFriendDictionary(){
		List<PP_FRIENDS> friends = new List<PP_FRIENDS>();
		int level = 0;
		
		if(PP_GamePlayDatas.GAMEINFOs.FRIENDSINFO != null && PP_GamePlayDatas.GAMEINFOs.FRIENDSINFO.FRIENDSs != null ){
			foreach(PP_FRIENDS _friends in PP_GamePlayDatas.GAMEINFOs.FRIENDSINFO.FRIENDSs){
				if(int.TryParse(_friends.level_zone, out level)){
					if(mFriendsDictionary.ContainsKey(level)){
						friends = mFriendsDictionary[level];
						if(!friends.Contains(_friends)){
							friends.Add(_friends);
						}
					} else {
						friends = new List<PP_FRIENDS>();
						friends.Add(_friends);
						mFriendsDictionary.Add(level, friends);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Set again with each new map scene, whose navigator starts empty.
	/// </summary>
	bool mIsFristStart = true;
	/// <summary>
	/// The flag is cleared before the wait, so a later ManagedStart only re-centres. Each chapter
	/// is inserted at index 0, so ascending insertion leaves the highest chapter first. The
	/// template is deactivated afterwards, and Value = 1 scrolls to the far end.
	/// </summary>
	IEnumerator LoadMapCoroutineOnStart(int chapterNum){
		mIsFristStart = false;
		GetComponent<WorldMapNavigatorManager>().SetNavigatorSize();
		yield return new WaitForSeconds(0.2f);
		if(ScrollableArea.ContentLayoutContainer.ItemCount == 0) {		
			for(int count = WorldMapLoader.MinChapter; count < WorldMapLoader.MaxChpater + 1 ; count++){ 
				if(count >= WorldMapLoader.MinChapter && count <= WorldMapLoader.MaxChpater + 1) {
					CheckFindInsert(count);
				}				
			}	
			prefabItem.gameObject.SetActive(false);
			ScrollableArea.Value = 1;		
		}		
		yield return null;
		
		if(mNaviListLoadEndDelegate != null){
			mNaviListLoadEndDelegate();
			mNaviListLoadEndDelegate = null;
		}
	}
	
	/// <summary>
	/// Unlike the check in WorldMapLoader, this one only tests the range and puts no limit by zone.
	/// </summary>
	public static bool CheckValidChapter(int chapter){
		int maxAvailableLockLevel = System.Convert.ToInt32( PP_GamePlayDatas.GAMEINFOs.level_zone );
		if(chapter >= WorldMapLoader.MinChapter && chapter <= WorldMapLoader.MaxChpater){
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Returns the stored list itself, not a copy, or a new empty list if the chapter has no
	/// friends.
	/// </summary>
	List<PP_FRIENDS> GetFirendsList(int chapter){
		List<PP_FRIENDS> retList = new List<PP_FRIENDS>();
		
		if(mFriendsDictionary.ContainsKey(chapter)){
			retList = mFriendsDictionary[chapter];
		}
		
		return retList;
	}
	
	/// <summary>
	/// Activates the template so that its clone starts active, and pushes the clone to z -1.
	/// </summary>
	void CheckFindInsert(int addChapter){
		SetNaviScrollSize();
		ChapterNaviButton chapterBtn = null;
		if( CheckValidChapter(addChapter)) {
			if(null != prefabItem){
				prefabItem.gameObject.SetActive(true);
				tk2dUILayout newItem = Instantiate(prefabItem) as tk2dUILayout;
				chapterBtn = newItem.gameObject.GetComponent<ChapterNaviButton>();
				chapterBtn.ChapterNum = addChapter;	
				chapterBtn.FriendsList = GetFirendsList(addChapter);
				if(!mChapterObjectDictionary.ContainsKey(addChapter)){
					mChapterObjectDictionary.Add(addChapter, newItem.gameObject );
				}
				ScrollableArea.ContentLayoutContainer.AddLayoutAtIndex(newItem, tk2dUILayoutItem.FixedSizeLayoutItem(), 0 );
				newItem.transform.SetLocalPosZ(-1);
			}			
		}
	}
	
	public void SetNaviScrollSize(){
		float screenExtentsHeight = Singleton<OrientationManager>.Instance.GetScreenExtentsHeight();     
		ScrollableArea.VisibleAreaLength = screenExtentsHeight + mScrollAreaGab;
	}
	
	public void AdjustNavigationChapter(int chapter){
		if(mChapterObjectDictionary.ContainsKey(chapter)){
			mChapterObjectDictionary[chapter].GetComponent<ChapterNaviButton>().AdjustButton();
		}
	}
	
	/// <summary>
	/// Returns false when the chapter extended the range and true when it was already inside.
	/// </summary>
	bool CheckAndSetMinStage(int addChapter){
		if(CurrentMinStage > addChapter){
			CurrentMinStage = addChapter;
			return false;
		}
		return true;  
	}
	
	bool CheckAndSetMaxStage(int addChapter){
		if(CurrentMaxStage < addChapter){
			CurrentMaxStage = addChapter;
			return false;
		}
		return true;   
	}
	
	
}
