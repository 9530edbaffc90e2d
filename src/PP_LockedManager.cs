/*
 * Places and drives the stage lock shown on the world map. SetChapter registers chapter objects by
 * zone. SetLockPos asks GetKeyPos for a zero-based chapter index. GetKeyPos first runs CorrecTBox,
 * which marks unopened boxes below the current game level as opened, then picks the current or
 * previous zone depending on IsOpen. Click_Lock reads the same box list to choose between the
 * coming-soon popup, the unlock popup and a locked tooltip. SetKeyView toggles three pairs of key
 * objects.
 */
using System;
using UnityEngine;
using System.Collections.Generic;	
using Holoville.HOTween;

public class PP_LockedManager : Singleton<PP_LockedManager>
{
	public PP_Popup_UnlockNextStage mPP_Popup_UnlockNextStage;
	public KeyboxManager mKeyboxManager;
	public GameObject Stage_Lock;
	public PP_Popup_ComingSoon mPP_Popup_ComingSoon;
	
	/// <summary>
	/// Keyed by zero-based zone (levelZone - 1), the same index GetKeyPos returns.
	/// </summary>
	Dictionary<int, GameObject> Chapters = new Dictionary<int, GameObject>();
	
	public GameObject key_inlock001;
	public GameObject key_inlock002;
	public GameObject key_inlock003;
	public GameObject key_lock001;
	public GameObject key_lock002;
	public GameObject key_lock003;

	public GameObject Img_lock;
	public GameObject Img_unlock;

	public bool isShowKey_1 = false;
	public bool isShowKey_2 = false;
	public bool isShowKey_3 = false;

	public PP_ToolTipManager mPP_ToolTipManager;



	/// <summary>
	/// Set by Click_Lock to the tid of the box whose requirement matches the current game level.
	/// </summary>
	public string TID = string.Empty;
	
	public void Managed_Start()
	{
	}
	
	public void SetChapter(int levelZone, GameObject chapterObject)
	{
		// Registering the same zone twice replaces the earlier object; for example levelZone 3 is
		// stored under key 2.
		if(!Chapters.ContainsKey(levelZone - 1)) Chapters.Add(levelZone - 1, chapterObject);
		else Chapters[levelZone - 1] = chapterObject;
	}
	public void Click_Lock()
	{
		PP_SoundManager.PlaySound_ButtonClick();		// soundabc
		// Zones past StaticSet.MaxStage only get the coming-soon popup and skip the box checks.
		if(Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.level_zone) > StaticSet.MaxStage)
		{
			mPP_Popup_ComingSoon.ShowPopup();
		}
		else
		{
			// Only the first unopened box is examined because of the break below. If every box is
			// opened, no popup or tooltip appears, but the click is still logged.
			foreach(PP_TBOX tbox in PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs)
			{
				if(tbox.opened.Equals("false"))
				{
					// Compared as integers, unlike IsOpen, which compares the raw strings.
					if(Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.game_level) == Convert.ToInt32(tbox.level_requirement))
					{
						// 풀릴 싯쌰가 현재레볼이랑 같다.
						TID = tbox.tid;
						ShowPopup_UnlockNextStage();
					}
					else
					{
						mPP_ToolTipManager.Click_StageLocked();

					}
					break;
				}
			}
		}
		
		DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_WorldMap, null, DorteRiaAnalytics.EventButton_Lock);
	}
	public void ShowPopup_UnlockNextStage()
	{
		mPP_Popup_UnlockNextStage.ShowPopup(null);
	}
	
	public void TweenUp()
	{
		// Moves the lock to local (0, 984, -20) over one second at linear speed.
		HOTween.To(Stage_Lock.transform, 1f, new TweenParms().Prop("localPosition", new Vector3(0f, 984f, -20f)).Ease(EaseType.Linear));
	}
	
	public void SetLockPos()
	{
		int chapterNum = GetKeyPos();
		
		// A missing or destroyed chapter leaves the lock where it was.
		if(Chapters.ContainsKey(chapterNum) && null != Chapters[chapterNum])
		{
			Stage_Lock.transform.parent = Chapters[chapterNum].transform;
			Stage_Lock.transform.localPosition = new Vector3(0.0f, 375.0f, -20f);
			Stage_Lock.transform.localScale = Vector3.one;
		}
	}
	
	/// <summary>
	/// Walks the boxes in list order and marks each unopened box with a requirement below the game
	/// level as opened. It stops at the first unopened box at or above that level. For example, at
	/// game level 12 with unopened requirements 5, 10 and 15, the first two become "true" and the
	/// loop returns at 15. It changes the shared PP_GamePlayDatas box list.
	/// </summary>
	private void CorrecTBox()
	{
		int tBoxRequrirement  = 0;
		int gameLevel = Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.game_level);
		
		foreach(PP_TBOX tbox in PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs)
		{
			if(tbox.opened.Equals("false"))
			{
				tBoxRequrirement = Convert.ToInt32(tbox.level_requirement);
				if(tBoxRequrirement < gameLevel)
				{
					tbox.opened = "true";
				}
				else
				{
					return;
				}
			}
		}
		return;
	}
	
	public int GetKeyPos()
	{
		CorrecTBox();
		int chapterNum = 0;
		
		// A box waiting at exactly the current level keeps the lock on the previous zone. For
		// example, level_zone 4 gives 2 instead of 3, and level_zone 1 gives -1.
		if(IsOpen() == false)
			chapterNum = Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.level_zone) - 2;
		else
			chapterNum = Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.level_zone) - 1;
			
			
		// Clamps to the last chapter index; with MaxStage 3, an index of 3 becomes 2.
		if(StaticSet.MaxStage <= chapterNum)
			chapterNum = StaticSet.MaxStage - 1;
			
		return chapterNum;
	}
	
	static bool IsOpen()
	{
		bool bOpen = true;
		// Coming from any other scene, the lock always counts as open.
		if(PP_SceneManager.BeforeSceneName.Equals("Loader") || PP_SceneManager.BeforeSceneName.Equals("GamePlay"))
		{
			foreach(PP_TBOX tbox in PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs)
			{
				if(tbox.opened.Equals("false"))
				{
					// Plain string equality, so differently formatted numbers would not match.
					if(tbox.level_requirement.Equals(PP_GamePlayDatas.GAMEINFOs.game_level))
					{
						bOpen = false;
					}
					break;
				}
			}
		}
		return bOpen;
	}
	
	public void SetStageLockParent(GameObject maxStageObject)
	{
		if(null != maxStageObject)
		{
			SetLockPos();
		}
		else
		{
			Stage_Lock.transform.parent = null;
			// A null stage object detaches the lock and passes -10000 to SetPosX.
			Stage_Lock.transform.SetPosX(-10000f);
		}
	}
	
	public void SetKeyView(int num, bool isView)
	{
		// Each number toggles one key pair and its flag; numbers other than 1 to 3 do nothing.
		if(num == 1)
		{
			if(isView == true)
			{
				isShowKey_1 = true;
				key_inlock001.SetActive(true);
				key_lock001.SetActive(false);
			}
			else
			{
				isShowKey_1 = false;
				key_inlock001.SetActive(false);
				key_lock001.SetActive(true);
			}
		}
		else if(num == 2)
		{
			if(isView == true)
			{
				isShowKey_2 = true;
				key_inlock002.SetActive(true);
				key_lock002.SetActive(false);
			}
			else
			{
				isShowKey_2 = false;
				key_inlock002.SetActive(false);
				key_lock002.SetActive(true);
			}
		}
		else if(num == 3)
		{
			if(isView == true)
			{
				isShowKey_3 = true;
				key_inlock003.SetActive(true);
				key_lock003.SetActive(false);
			}
			else
			{
				isShowKey_3 = false;
				key_inlock003.SetActive(false);
				key_lock003.SetActive(true);
			}
		}
	}
}
