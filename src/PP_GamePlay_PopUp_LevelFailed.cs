/*
 * Fills and shows the level-failed popup for the current stage. ShowPopup lists up to two of the
 * stage's clear goals, each with an icon, a text and a check or a cross from PP_GameClearManager.
 * It also sets the stage number and loads the friend rank board. RetryGame closes the popup and
 * sends a game-start request only when HeartManager.UseHeart returns true. On a "success" result,
 * Protocol_GameStart_Response stores the new session key and restarts play through PP_GamePlay.
 * Stage data comes from GamePlayDatas, indexed by the 1-based GameStageNum.
 */
using UnityEngine;



public class PP_GamePlay_PopUp_LevelFailed : MonoBehaviour {

	#region public Variables
	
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
	
	#endregion
	
	#region Standard Unity3D Methods
	
	
	
	void Start () {
	}
	
	#endregion

	#region Public Function
	public void MoveWorldMap()
	{
		GameObject.Find ("PP_SceneManager").GetComponent<PP_SceneManager> ().MoveToScene ("WorldMap");
	}

	public void RetryGame ()
	{
		// The popup closes before the heart check, so it is gone whether or not a heart could be
		// spent.
		ClosePopup ();

		if(mHeartManager.UseHeart())
		{
			// The request goes out only when a heart was spent. The stage number is sent as a
			// string, followed by four "0" arguments.
			Protocol_GameStart.Request("GamePlay_PopUp_LevelFailed", GamePlayDatas.GameStageNum.ToString(), "0", "0", "0", "0");
		}
		else
		{


		}
	}
	

	public void Protocol_GameStart_Response(OBTAREX_GameStart xmlOBTAREX_GameStart)
	{
		// The session key is stored before GameReplay runs. Any result other than "success" does
		// nothing, and the popup stays closed.
		if(xmlOBTAREX_GameStart.result.Equals ("success"))
		{
			GamePlayDatas.Session_Key = xmlOBTAREX_GameStart.session_key;

			mGamePlay.GameReplay();
			
		}
		else
		{
			
		}
	}

	#endregion

	void Update () {
	}
	
	#region Private Function
	
	public void ShowPopup ()
	{				
		SetStageConditions ();
		SetStageNum ();
		Switch.SetActive (true);
		mWorldMap_Panel_TopFriendRankBoard.SetFriendList (GamePlayDatas.GameStageNum);
	}

	public void ClosePopup ()
	{
		Switch.SetActive (false);
	}
	
	private void SetStageNum()
	{
		Label_StageNum.text = GamePlayDatas.GameStageNum.ToString();
	}
	
	private void SetStageConditions()
	{				
		int StageNum = GamePlayDatas.GameStageNum;
		
		GAME Temp_GAME = GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs [StageNum - 1];
		
		// 미션 설정값에 따라 미션이 활성화/비활성화 된다.
		bool ClearScoreSwitch = false;
		bool ClearDestroySwitch = false;
		bool ClearMaterialSwitch = false;
		bool ClearMoveSwitch = false;
		
		bool ClearCollectSurgarSwitch = false;
		
		// A goal is active when its field parses to a nonzero value. clearScore is parsed as a
		// double and the other fields as int, so a non-numeric field throws. For example,
		// clearScore "5000", collectMaterial "10" and "0" in the rest activate the score and
		// ingredient goals.
		if (double.Parse (Temp_GAME.clearScore) != 0.0)
		{
			ClearScoreSwitch = true;
		} 
		if (int.Parse (Temp_GAME.collectMaterial) != 0) 
		{
			ClearMaterialSwitch = true;
		}
		if (int.Parse (Temp_GAME.removeCubePer) != 0) 
		{
			ClearDestroySwitch = true;
		}
		if (int.Parse (Temp_GAME.moveCount) != 0) 
		{
			ClearMoveSwitch = true;		
		}
		if (int.Parse (Temp_GAME.pollutionRemoveGoal) != 0) 
		{
			ClearCollectSurgarSwitch = true;		
		}	
		
		SetClearConditions (StageNum, ClearScoreSwitch, ClearMoveSwitch, ClearDestroySwitch, 
		                    ClearMaterialSwitch, ClearCollectSurgarSwitch);
		
	}

	private void SetClearConditions(int _stageNum, bool clearScoreSwitch,  bool clearMoveSwitch, bool clearDestroySwitch, 
	                                bool clearMaterialSwitch, bool clearCollectSurgar)
	{
		if (GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs.Length >= _stageNum) {

			GAME Temp_GAME = GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs [_stageNum - 1];
			
			// The placeholder text stays in any slot that no active goal fills.
			Label_ConditionInfo_1.Text = "Loading..";
			Label_ConditionInfo_2.Text = "Loading..";

			// Counts active goals in a fixed order: score, block clearing, ingredients, then sugar
			// cubes. The first active goal fills slot 1 and the second fills slot 2. In the
			// example above, score takes slot 1 and ingredients take slot 2. A third or fourth
			// active goal raises the count but shows nothing.
			int isSetCount = 0;
			
			if (clearScoreSwitch) {
				
				isSetCount++;
				
				if (isSetCount == 1)
				{
					Img_clearCondition01.SetSprite ("Ui_levelball03");
					Label_ConditionInfo_1.Text = "Get " + Temp_GAME.clearScore + " Score!";
					
					// Each slot's check or cross comes from the PP_GameClearManager test for that
					// goal type and is applied through CheckSuccess.
					if(mGameClearManager.CheckGameClear())
					{
						CheckSuccess(1, true);
					}
					else
					{
						CheckSuccess(1, false);
					}					
				}
				else if(isSetCount == 2)
				{
					Img_clearCondition02.SetSprite ("Ui_levelball03");
					Label_ConditionInfo_2.Text = "Get " + Temp_GAME.clearScore + " Score!";
					if(mGameClearManager.CheckGameClear())
					{
						CheckSuccess(2, true);
					}
					else
					{
						CheckSuccess(2, false);
					}	
				}
			}
			
			if (clearDestroySwitch) {
				
				isSetCount++;
				
				if (isSetCount == 1) {
					Img_clearCondition01.SetSprite ("Ui_levelball04");
					Label_ConditionInfo_1.Text = "Clear " + Temp_GAME.removeCubePer + "% of the blocks!";
					
					if(mGameClearManager.CheckPercentForClear())
					{					
						CheckSuccess(1, true);
					}
					else
					{					
						CheckSuccess(1, false);
					}					
					
				} else if (isSetCount == 2) {
					Img_clearCondition02.SetSprite ("Ui_levelball04");
					Label_ConditionInfo_2.Text = "Clear " + Temp_GAME.removeCubePer + "% of the blocks!";	

					if(mGameClearManager.CheckPercentForClear())
					{					
						CheckSuccess(2, true);
					}
					else
					{					
						CheckSuccess(2, false);
					}			
					
				}
			}
			
			if (clearMaterialSwitch) {
				
				isSetCount++;
				
				if (isSetCount == 1) {
					Img_clearCondition01.SetSprite ("Ui_levelball02");
					Label_ConditionInfo_1.Text = "Collect " + Temp_GAME.collectMaterial + " ingredients!";	

					if(mGameClearManager.CheckMaterialForClear())
					{					
						CheckSuccess(1, true);
					}
					else
					{					
						CheckSuccess(1, false);
					}										
				} else if (isSetCount == 2) {
					Img_clearCondition02.SetSprite ("Ui_levelball02");
					Label_ConditionInfo_2.Text = "Collect " + Temp_GAME.collectMaterial + " ingredients!";

					if(mGameClearManager.CheckMaterialForClear())
					{					
						CheckSuccess(2, true);
					}
					else
					{					
						CheckSuccess(2, false);
					}						
				}
			}

			if (clearCollectSurgar) {
				
				isSetCount++;
				
				if (isSetCount == 1) {
					Img_clearCondition01.SetSprite ("Ui_levelball01");
					Label_ConditionInfo_1.Text = "Collect " + Temp_GAME.pollutionRemoveGoal + " Sugar Cubes!";
					
					if(mGameClearManager.CheckSugarForClear())
					{					
						CheckSuccess(1, true);
					}
					else
					{					
						CheckSuccess(1, false);
					}						
				} else if (isSetCount == 2) {
					Img_clearCondition02.SetSprite ("Ui_levelball01");
					Label_ConditionInfo_2.Text = "Collect " + Temp_GAME.pollutionRemoveGoal + " Sugar Cubes!";
					
					if(mGameClearManager.CheckSugarForClear())
					{					
						CheckSuccess(2, true);
					}
					else
					{					
						CheckSuccess(2, false);
					}						
				}
			}
			
			// Visibility follows how many slots were filled. A count above two matches none of
			// these branches, so visibility stays as it was.
			if(isSetCount == 0)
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
			else if(isSetCount == 1)
			{
				// CheckSuccess has already set the slot 1 icons, so only the slot 2 icons are
				// cleared here.
				Img_clearCondition01.gameObject.SetActive(true);
				Img_clearCondition02.gameObject.SetActive(false);

				bg_clearCondition01.SetActive(true);
				bg_clearCondition02.SetActive(false);
				
				Icn_check02.SetActive(false);
				Icn_x02.SetActive(false);
			} 
			else if(isSetCount == 2)
			{
				Img_clearCondition01.gameObject.SetActive(true);
				Img_clearCondition02.gameObject.SetActive(true);

				bg_clearCondition01.SetActive(true);
				bg_clearCondition02.SetActive(true);
			}
		}
	}

	/// <summary>
	/// num picks slot 1 or 2, and isSuccess shows either the check or the cross for that slot. Any
	/// other num changes nothing.
	/// </summary>
	private void CheckSuccess(int num, bool isSuccess)
	{
					
		if(num == 1 && isSuccess)
		{
			Icn_check01.SetActive(true);
			Icn_x01.SetActive(false);
		}
		else if(num == 1 && isSuccess == false)
		{
			Icn_check01.SetActive(false);
			Icn_x01.SetActive(true);
		}
		else if(num == 2 && isSuccess)
		{
			Icn_check02.SetActive(true);
			Icn_x02.SetActive(false);				
		}
		else if(num == 2 && isSuccess == false)
		{
			Icn_check02.SetActive(false);
			Icn_x02.SetActive(true);				
		}


	}
	#endregion			
}
