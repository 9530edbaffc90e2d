/*
 * Fills in and drives the level-failed popup. ShowPopup lists up to two of the stage's clear
 * goals, each with a check or a cross, shows the stage number and friend ranking, and activates
 * the Switch object. SetStageConditions reads from the stage table which goals are active, and
 * SetClearConditions places them into the two slots in a fixed order and asks the clear manager
 * whether each one was met. MoveWorldMap reports the failed game and leaves. RetryGame spends a
 * heart and requests a new start, and a successful start response stores the new session key and
 * replays the stage.
 */
using UnityEngine;

public class GamePlay_PopUp_LevelFailed : MonoBehaviour 
{
	public GameObject Switch;
	public tk2dTextMesh Label_StageNum;
	
	public tk2dSlicedSprite Img_clearCondition01;
	public tk2dSlicedSprite Img_clearCondition02;

	public EasyFontTextMesh Label_ConditionInfo_1;
	public EasyFontTextMesh Label_ConditionInfo_2;

	public GameObject Icn_check01;
	public GameObject Icn_x01;
	public GameObject Icn_check02;
	public GameObject Icn_x02;
	
	public PP_GameClearManager mGameClearManager;

	public GameObject bg_clearCondition01;
	public GameObject bg_clearCondition02;
	public WorldMap_Panel_TopFriendRankBoard mWorldMap_Panel_TopFriendRankBoard;
	public PP_GamePlay mGamePlay;
	public HeartManager mHeartManager;
	public PP_GameScoreManager mGameScoreManager;
	// Use this for initialization
	void Start () 
	{
	
	}
	public void MoveWorldMap()
	{
		Debug.Log("MoveWorldMap()");
		// The end-of-game request is sent before the scene change. It carries the stage number,
		// the result "fail", the current score and the session key.
		PP_Protocol_GameEnd.Request(PP_GamePlayDatas.GameStageNum.ToString(), "fail", mGameScoreManager.CurrentScore.ToString(), PP_GamePlayDatas.Session_Key);
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().MoveToScene("WorldMap");
	}
	/// <summary>
	/// The popup closes before the heart check, so when UseHeart returns false no request is sent
	/// and the popup stays hidden.
	/// </summary>
	public void RetryGame()
	{
		ClosePopup();
		if(mHeartManager.UseHeart())
		{
			Protocol_GameStart.Request("GamePlay_PopUp_LevelFailed",GamePlayDatas.GameStageNum.ToString(), "0", "0", "0", "0");
		}else
		{
			
		}
	}
	/// <summary>
	/// On "success" the new session key is stored before GameReplay runs, so the replayed game uses
	/// it. Any other result does nothing.
	/// </summary>
	public void Protocol_GameStart_Response(OBTAREX_GameStart xmlOBTAREX_GameStart)
	{
		if(xmlOBTAREX_GameStart.result.Equals("success")){
			GamePlayDatas.Session_Key = xmlOBTAREX_GameStart.session_key;
			mGamePlay.GameReplay();
		}else{
		
		}
	}
	// Update is called once per frame
	void Update () 
	{
	
	}
	public void ShowPopup()
	{
		SetStageConditions();
		SetStageNum();
		Switch.SetActive(true);
		mWorldMap_Panel_TopFriendRankBoard.SetFriendList(GamePlayDatas.GameStageNum);
	}
	public void ClosePopup()
	{
		Switch.SetActive(false);
	}
	void SetStageNum()
	{
		Label_StageNum.text = GamePlayDatas.GameStageNum.ToString();
	}
	/// <summary>
	/// A goal is active when its field parses to a nonzero value. clearScore is parsed as a double
	/// and the others as int, and int.Parse throws on text that is not an integer.
	/// </summary>
	void SetStageConditions()
	{
		int stageNum = GamePlayDatas.GameStageNum;
		GAME tGAME = GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[stageNum-1];
		bool clearScoreSwitch = false;
		bool clearDestroySwitch = false;
		bool clearMaterialSwitch = false;
		bool clearMoveSwitch = false;
		bool clearCollectSugar = false;

		if(double.Parse(tGAME.clearScore)!=0)
			clearScoreSwitch = true;

		if(int.Parse(tGAME.collectMaterial)!=0)
			clearMaterialSwitch = true;

		if(int.Parse(tGAME.removeCubePer)!=0)
			clearDestroySwitch = true;

		if(int.Parse(tGAME.moveCount)!=0)
			clearMoveSwitch = true;
		
		if(int.Parse(tGAME.pollutionRemoveGoal)!=0)
			clearCollectSugar = true;


		SetClearConditions(stageNum, clearScoreSwitch, clearMoveSwitch, clearDestroySwitch, clearMaterialSwitch, clearCollectSugar);
	}

	/// <summary>
	/// Slots are filled in the order score, block percentage, ingredients, sugar: the first active
	/// goal goes to slot 1 and the second to slot 2, each with its own sprite, text and check
	/// result. clearMoveSwitch is passed in but not read here. Nothing happens when the stage
	/// number is larger than the table.
	/// </summary>
	void SetClearConditions(int _stageNum, bool clearScoreSwitch, bool clearMoveSwitch, 
	                        bool clearDestroySwitch, bool clearMaterialSwitch, bool clearCollectSurgar)
	{
	
		if(GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs.Length>=_stageNum)
		{
			GAME tGAME = GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[_stageNum-1];
	
			// Placeholder text that each goal placed in a slot replaces; a slot that gets no goal
			// keeps it.
			Label_ConditionInfo_1.Text = "Loading..";
			Label_ConditionInfo_2.Text = "Loading..";

			// Counts active goals in checking order. The count picks the slot for each goal and,
			// further down, which slot elements are visible.
			int ConditionCount=0;
			if(clearScoreSwitch)
			{
				ConditionCount++;

				if(ConditionCount==1)
				{
					Img_clearCondition01.SetSprite("Ui_levelball03");
					Label_ConditionInfo_1.Text = "Get " + tGAME.clearScore +" Score!";

					if(mGameClearManager.CheckGameClear()){
						CheckSuccess(1, true);
					}else{
						CheckSuccess(1, false);
					}


				}
				else if(ConditionCount==2)
				{
					Img_clearCondition02.SetSprite("Ui_levelball03");
					Label_ConditionInfo_2.Text = "Get " + tGAME.clearScore +" Score!";
		
					if(mGameClearManager.CheckGameClear()){
						CheckSuccess(2, true);
					}else{
						CheckSuccess(2, false);
					}

				}
			}
			if(clearDestroySwitch)
			{
				ConditionCount++;
				if(ConditionCount==1)
				{
					Img_clearCondition01.SetSprite("Ui_levelball04");
					Label_ConditionInfo_1.Text = "Clear "+ tGAME.removeCubePer +"% of the blocks!";

					if(mGameClearManager.CheckPercentForClear()){
						CheckSuccess(1, true);
					}else{
						CheckSuccess(1, false);
					}
				}
				else if(ConditionCount==2)
				{
					Img_clearCondition02.SetSprite("Ui_levelball04");
					Label_ConditionInfo_2.Text = "Clear "+ tGAME.removeCubePer +"% of the blocks!";
					if(mGameClearManager.CheckPercentForClear()){
						CheckSuccess(2, true);
					}else{
						CheckSuccess(2, false);
					}
				}
			}
			if(clearMaterialSwitch)
			{
				ConditionCount++;
				
				if(ConditionCount==1)
				{
					Img_clearCondition01.SetSprite("Ui_levelball02");
					Label_ConditionInfo_1.Text = "Collect "+ tGAME.collectMaterial +" ingredients!";
					if(mGameClearManager.CheckMaterialForClear()){
						CheckSuccess(1, true);
					}else{
						CheckSuccess(1, false);
					}

				}
				else if(ConditionCount==2)
				{
					Img_clearCondition02.SetSprite("Ui_levelball02");
					Label_ConditionInfo_2.Text = "Collect "+ tGAME.collectMaterial +" ingredients!";

					if(mGameClearManager.CheckMaterialForClear()){
						CheckSuccess(2, true);
					}else{
						CheckSuccess(2, false);
					}

				}
			}
			// A third or fourth active goal raises ConditionCount past 2, matches no slot and is
			// not shown.
			if(clearCollectSurgar)
			{
				ConditionCount++;
				
				if(ConditionCount==1)
				{
					Img_clearCondition01.SetSprite("Ui_levelball01");
					Label_ConditionInfo_1.Text = "Collect "+ tGAME.pollutionRemoveGoal +" Sugar Cubes!";

					if(mGameClearManager.CheckSugarForClear()){
						CheckSuccess(1, true);
					}else{
						CheckSuccess(1, false);
					}

				}
				else if(ConditionCount==2)
				{
					Img_clearCondition02.SetSprite("Ui_levelball01");
					Label_ConditionInfo_2.Text = "Collect "+ tGAME.pollutionRemoveGoal +" Sugar Cubes!";
					if(mGameClearManager.CheckSugarForClear()){
						CheckSuccess(2, true);
					}else{
						CheckSuccess(2, false);
					}

				}
			}

			// A count of 0 hides both slots and all four icons. A count of 1 hides slot 2 and its
			// icons, while slot 1's icons stay as CheckSuccess set them. A count of 2 shows both
			// slots. Higher counts match no branch, so visibility is left as it was.
			if(ConditionCount==0)
			{
				Img_clearCondition01.gameObject.SetActive(false);
				Img_clearCondition02.gameObject.SetActive(false);
				
				bg_clearCondition01.SetActive(false);
				bg_clearCondition02.SetActive(false);
				
				Icn_check01.SetActive(false);
				Icn_x01.SetActive(false);
				Icn_check02.SetActive(false);
				Icn_x02.SetActive(false);
			}
			else if(ConditionCount==1)
			{
				Img_clearCondition01.gameObject.SetActive(true);
				Img_clearCondition02.gameObject.SetActive(false);
				
				bg_clearCondition01.SetActive(true);
				bg_clearCondition02.SetActive(false);
				
				Icn_check02.SetActive(false);
				Icn_x02.SetActive(false);
			}
			else if(ConditionCount==2)
			{
				Img_clearCondition01.gameObject.SetActive(true);
				Img_clearCondition02.gameObject.SetActive(true);
				
				bg_clearCondition01.SetActive(true);
				bg_clearCondition02.SetActive(true);
			}
		}
	}
	/// <summary>
	/// Shows the check or the cross for slot 1 or slot 2 and hides the other icon; any other slot
	/// number changes nothing.
	/// </summary>
	void CheckSuccess(int num, bool isSuccess)
	{
		if(num == 1 && isSuccess)
		{
			Icn_check01.SetActive(true);
			Icn_x01.SetActive(false);
		}
		else if(num == 1 && !isSuccess)
		{
			Icn_check01.SetActive(false);
			Icn_x01.SetActive(true);
		}
		else if(num == 2 && isSuccess)
		{
			Icn_check02.SetActive(true);
			Icn_x02.SetActive(false);
		}
		else if(num == 2 && !isSuccess)
		{
			Icn_check02.SetActive(false);
			Icn_x02.SetActive(true);
		}
	}
	
}
