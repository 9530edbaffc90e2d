/*
 * Shows and hides the stage detail popup opened from a world-map stage button. ShowPopup turns on
 * the Switch root and fills the three stars, the stage number label and up to two clear-condition
 * slots from the stage's GAME record. It then asks the items panel and the friend rank board to
 * fill themselves for CurrentStageNum. Callers must set CurrentStageNum before ShowPopup, because
 * SetItems, SetFriendList and PlayGame read that field rather than the _stageNum argument.
 * ReturnWorldMap tears the slots down and hides the root. The BuyItem_ methods send credit
 * exchange requests, and Response_Protocol_Exchange_Credit copies the returned coin, credit and
 * item data into shared GamePlayDatas.
 */
using UnityEngine;

public class Popup_RankAndStage : MonoBehaviour
{
	public GameObject Switch;
	public HeartManager mHeartManager;
	public int CurrentStageNum;
	public Popup_Common_X Popup_Common_1;
	public GameStartManager mGameStartManager;
	public GamePlay_Items mGamePlay_Items;
				
	public GameObject Prefab_Friend_slot;
	public tk2dUIScrollableArea	Panel_Scroll;
	public GameObject Content;
	
	public GameObject Img_star01_empty;
	public GameObject Img_star01_full;
	public GameObject Img_star02_empty;
	public GameObject Img_star02_full;
	public GameObject Img_star03_empty;
	public GameObject Img_star03_full;
	public tk2dTextMesh Label_StageNum;
	
	public GameObject ClearCondition01;
	public GameObject ClearCondition02;
	public EasyFontTextMesh Label_ConditionInfo_1;
	public EasyFontTextMesh Label_ConditionInfo_2;
	public tk2dSlicedSprite Img_clearCondition01;
	public tk2dSlicedSprite Img_clearCondition02;
	
	public WorldMap_Popup_RankAndStage_Items mWorldMap_Popup_RankAndStage_Items;
	public UI_Coin mUI_Coin;
	public UI_Ruby mUI_Ruby;
	public WorldMap_Panel_TopFriendRankBoard mWorldMap_Panel_TopFriendRankBoard;
	
	void Start ()
	{
		
	}
	
	void Update ()
	{
		
	}
	
	/// <summary>
	/// Shows the full image for the first starCount stars and the empty image for the rest, so 2
	/// gives star01 and star02 full and star03 empty. A value outside 0 to 3 matches no branch, and
	/// the previous display stays.
	/// </summary>
	private void SetStarCount(int starCount)
	{
		if(starCount == 0)
		{
			Img_star01_empty.SetActive(true);
			Img_star01_full.SetActive(false);
			Img_star02_empty.SetActive(true);
			Img_star02_full.SetActive(false);
			Img_star03_empty.SetActive(true);
			Img_star03_full.SetActive(false);
		} else if(starCount == 1)
		{
			Img_star01_empty.SetActive(false);
			Img_star01_full.SetActive(true);
			Img_star02_empty.SetActive(true);
			Img_star02_full.SetActive(false);
			Img_star03_empty.SetActive(true);
			Img_star03_full.SetActive(false);
		} else if(starCount == 2)
		{
			Img_star01_empty.SetActive(false);
			Img_star01_full.SetActive(true);
			Img_star02_empty.SetActive(false);
			Img_star02_full.SetActive(true);
			Img_star03_empty.SetActive(true);
			Img_star03_full.SetActive(false);
		} else if(starCount == 3)
		{
			Img_star01_empty.SetActive(false);
			Img_star01_full.SetActive(true);
			Img_star02_empty.SetActive(false);
			Img_star02_full.SetActive(true);
			Img_star03_empty.SetActive(false);
			Img_star03_full.SetActive(true);
		}
	}
	
	/// <summary>
	/// Stage_X.ClickStage sets CurrentStageNum to the same value as _stageNum just before calling
	/// this, so the two numbers agree on that path.
	/// </summary>
	public void ShowPopup(int _stageNum, int starCount, bool clearScoreSwitch, bool clearMoveSwitch, bool clearDestroySwitch, bool clearMaterialSwitch, bool clearCollectSurgar)
	{		
		Switch.SetActive(true);
		SetStarCount(starCount);
		Label_StageNum.text = _stageNum.ToString();
		SetClearConditions(_stageNum, clearScoreSwitch, clearMoveSwitch, clearDestroySwitch, clearMaterialSwitch, clearCollectSurgar);
		
		PP_GamePlay.RefreshAllSceneText(this.gameObject);
		
		// Both panels get CurrentStageNum, not _stageNum, so a caller that skips setting the field
		// fills them for whichever stage was shown last.
		mWorldMap_Popup_RankAndStage_Items.SetItems(CurrentStageNum);
		mWorldMap_Panel_TopFriendRankBoard.SetFriendList(CurrentStageNum);
	}
	
	/// <summary>
	/// Fills the two condition slots in a fixed order: score, destroy, material, sugar.
	/// clearScoreCount counts the enabled goals as they are met. The first goal lands in slot 1 and
	/// the second in slot 2, and any third or fourth goal is not shown.
	/// </summary>
	private void SetClearConditions(int _stageNum, bool clearScoreSwitch, bool clearMoveSwitch, bool clearDestroySwitch, bool clearMaterialSwitch, bool clearCollectSurgar)
	{
		// Stage numbers are 1-based, so stage N reads GAMEs[N-1], and the length check keeps that
		// index within the array's upper end. With no record for the stage, the labels and slot
		// visibility keep their previous state.
		if(GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs.Length >= _stageNum)
		{
			GAME mGame = GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[_stageNum-1];
			
			// The loading text remains only in a slot that no enabled goal fills, for example slot
			// 2 when a single goal is enabled.
			Label_ConditionInfo_1.Text = "Loading..";
			Label_ConditionInfo_2.Text = "Loading..";
			
			// Example: with score and sugar enabled, score raises the count to 1 and takes slot 1
			// with Ui_levelball03, then sugar raises it to 2 and takes slot 2 with Ui_levelball01.
			int clearScoreCount = 0;
			
			if(clearScoreSwitch)
			{
				clearScoreCount ++;
				if(clearScoreCount == 1)
				{
					Img_clearCondition01.SetSprite("Ui_levelball03");
					Label_ConditionInfo_1.Text = "Get "+mGame.clearScore+"Score!";
				} else if(clearScoreCount == 2)
				{
					Img_clearCondition02.SetSprite("Ui_levelball03");
					Label_ConditionInfo_2.Text = "Get "+mGame.clearScore+"Score!";
				}
			}
			
			if(clearDestroySwitch)
			{
				clearScoreCount ++;
				if(clearScoreCount == 1)
				{
					Img_clearCondition01.SetSprite("Ui_levelball04");
					Label_ConditionInfo_1.Text = "Clear "+mGame.removeCubePer+"% of the blocks!";
				} else if(clearScoreCount == 2)
				{
					Img_clearCondition02.SetSprite("Ui_levelball04");
					Label_ConditionInfo_2.Text = "Clear "+mGame.removeCubePer+"% of the blocks!";
				}
			}
			
			if(clearMaterialSwitch)
			{
				clearScoreCount ++;
				if(clearScoreCount == 1)
				{
					Img_clearCondition01.SetSprite("Ui_levelball02");
					Label_ConditionInfo_1.Text = "Collect "+mGame.collectMaterial+" ingredients!";
				} else if(clearScoreCount == 2)
				{
					Img_clearCondition02.SetSprite("Ui_levelball02");
					Label_ConditionInfo_2.Text = "Collect "+mGame.collectMaterial+" ingredients!";
				}
			}
			
			if(clearCollectSurgar)
			{
				clearScoreCount ++;
				if(clearScoreCount == 1)
				{
					Img_clearCondition01.SetSprite("Ui_levelball01");
					Label_ConditionInfo_1.Text = "Collect "+mGame.pollutionRemoveGoal+" Sugar Cubes!";
				} else if(clearScoreCount == 2)
				{
					Img_clearCondition02.SetSprite("Ui_levelball01");
					Label_ConditionInfo_2.Text = "Collect "+mGame.pollutionRemoveGoal+" Sugar Cubes!";
				}
			}
			
			// A count of 3 or 4 matches no branch, so slot visibility is left as it was from the
			// previous popup.
			if(clearScoreCount == 0)
			{
				ClearCondition01.SetActive(false);
				ClearCondition02.SetActive(false);
			} else if(clearScoreCount == 1)
			{
				ClearCondition01.SetActive(true);
				ClearCondition02.SetActive(false);
			} else if(clearScoreCount == 2)
			{
				ClearCondition01.SetActive(true);
				ClearCondition02.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Unity's Destroy takes effect after the current frame's update, so childCount and the child
	/// indexes stay stable while this loop runs.
	/// </summary>
	public void ReturnWorldMap()
	{
		for(int i = 0 ; i < Content.transform.childCount ; i ++)
		{
			UnityEngine.GameObject.Destroy(Content.transform.GetChild(i).gameObject);
		}
		
		// Drops the layout entries for the slots destroyed above, so the next SetFriendList starts
		// from an empty container.
		Panel_Scroll.ContentLayoutContainer.layoutItems.Clear();
		
		Switch.SetActive(false);
	}
	
	public void PlayGame()
	{
		mGameStartManager.GameStart(CurrentStageNum);
	}
	
	/// <summary>
	/// Creates one Prefab_Friend_slot per RANK entry of the current stage and adds each to the
	/// scroll container as a fixed-size item. It then passes the slot its uid and parsed rank, and
	/// int.Parse throws if a rank is not an integer.
	/// </summary>
	public void SetFriendList()
	{
		foreach(RANK mRANK in GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[CurrentStageNum-1].RANKINFO.RANKs)
		{
			GameObject Slot = Instantiate(Prefab_Friend_slot) as GameObject;
			tk2dUILayout mtk2dUILayout = Slot.GetComponent<tk2dUILayout>();
			Panel_Scroll.ContentLayoutContainer.AddLayout(mtk2dUILayout, tk2dUILayoutItem.FixedSizeLayoutItem());			
			
			// Keeps the x and y values that the layout placement gave the slot, and moves only z
			// to -1.
			Slot.transform.localPosition = new Vector3(Slot.transform.localPosition.x, Slot.transform.localPosition.y, -1f);
			Slot.transform.localScale = new Vector3(1f, 1f, 1f);
			Slot.GetComponent<WorldMap_Friend_slot>().SetDatasFromFBID(mRANK.uid, int.Parse(mRANK.rank));
		}
	}
	
	/// <summary>
	/// The item id strings sent by these four methods are 1, 2, 4 and 5. They match the iid values
	/// that WorldMap_Popup_RankAndStage_Items.SetItems maps to ladle, champagne, colour pot and
	/// whisk.
	/// </summary>
	public void BuyItem_Laddle()
	{
		Protocol_Exchange_Credit.Request("item", "1", "Popup_RankAndStage");
	}
	
	public void BuyItem_Champagne()
	{
		Protocol_Exchange_Credit.Request("item", "2", "Popup_RankAndStage");
	}
	
	public void BuyItem_ColorPot()
	{
		Protocol_Exchange_Credit.Request("item", "4", "Popup_RankAndStage");
	}
	
	public void BuyItem_Whisk()
	{
		Protocol_Exchange_Credit.Request("item", "5", "Popup_RankAndStage");
	}
	
	/// <summary>
	/// Coin and credit are written before the ResetCount calls, because both counters read their
	/// text from GamePlayDatas. The new ITEMINFO shows on the item buttons only the next time
	/// SetItems runs.
	/// </summary>
	public void Response_Protocol_Exchange_Credit(OBTAREX_Exchange_Credit xmlOBTAREX_Exchange_Credit)
	{
		GamePlayDatas.GAMEINFOs.coin = xmlOBTAREX_Exchange_Credit.coin;
		GamePlayDatas.GAMEINFOs.credit = xmlOBTAREX_Exchange_Credit.credit;
		mUI_Coin.ResetCount();
		mUI_Ruby.ResetCount();
		GamePlayDatas.GAMEINFOs.ITEMINFO = xmlOBTAREX_Exchange_Credit.ITEMINFO;
	}
}
