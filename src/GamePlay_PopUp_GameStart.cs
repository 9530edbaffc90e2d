/*
 * Fills the stage start popup with up to two clear-condition icons and texts. SetStageConditions
 * treats a stage field as a goal when its parsed value is non-zero. SetClearConditions then fills
 * the two slots in a fixed order: score, block removal, material, sugar. ShowPopup fills the
 * labels before it activates the background and refreshes the scene text.
 */
using UnityEngine;

public class GamePlay_PopUp_GameStart : MonoBehaviour
{
	public GameObject Img_Background ;
	
	public tk2dSlicedSprite Img_clearCondition01 ;
	public tk2dSlicedSprite Img_clearCondition02 ;
	public EasyFontTextMesh Label_ConditionInfo_1 ;
	public EasyFontTextMesh Label_ConditionInfo_2 ;
	
	// Use this for initialization
	void Start ()
	{	
	}
	
	// Update is called once per frame
	void Update ()
	{	
	}
	
	public void ShowPopup ()
	{
		// The labels are written before the background is shown and before the text refresh runs
		// over it.
		SetStageConditions () ;
		
		Img_Background.SetActive (true) ;
		PP_GamePlay.RefreshAllSceneText (Img_Background) ;
	}
	
	public void ClosePopup ()
	{
		Img_Background.SetActive (false) ;
	}
	
	void SetStageConditions ()
	{
		int stagenum = GamePlayDatas.GameStageNum ;
		
		// The Parse calls below throw if a stage field is not numeric.
		GAME gameinfo = GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[GamePlayDatas.GameStageNum - 1] ;
		
		// Set difficulty switch and failed message switch values
		bool clearScoreSwitch = false ;
		bool clearDestroySwitch = false ;
		bool clearMoveSwitch = false ;
		bool clearMaterialSwitch = false ;
		bool clearCollectSurgar = false ;
		
		if (double.Parse (gameinfo.clearScore) != 0) {
			clearScoreSwitch = true ;
		}
		if (int.Parse (gameinfo.collectMaterial) != 0) {
			clearMaterialSwitch = true ;
		}
		if (int.Parse (gameinfo.removeCubePer) != 0) {
			clearDestroySwitch = true ;
		}
		if (int.Parse (gameinfo.moveCount) != 0) {
			clearMoveSwitch = true ;
		}
		if (int.Parse (gameinfo.pollutionRemoveGoal) != 0) {
			clearCollectSurgar = true ;
		}
		
		SetClearConditions (stagenum, clearScoreSwitch, clearMoveSwitch, clearDestroySwitch, clearMaterialSwitch, clearCollectSurgar) ;
	}
	
	void SetClearConditions (int _stageNum,
                        bool clearScoreSwitch, bool clearMoveSwitch, bool clearDestroySwitch,
                        bool clearMaterialSwitch, bool clearCollectSurgar)
	{
		// Does nothing when the stage number is past the end of the list, so the labels and icons
		// keep their earlier state.
		if (GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs.Length >= _stageNum)
		{
			GAME gameinfo = GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[_stageNum - 1] ;
			
			// Placeholders: with one condition, the second label stays "Loading..", but its icon
			// is hidden below.
			Label_ConditionInfo_1.Text = "Loading.." ;
			Label_ConditionInfo_2.Text = "Loading.." ;
			
			// Condition_Count marks the next free slot. A third or fourth condition raises the
			// count but fills no slot. Example: with score, removal and sugar set, slot 1 shows
			// the score, slot 2 the removal, and sugar is dropped.
			int Condition_Count = 0 ;
			
			if (clearScoreSwitch) {
				Condition_Count ++ ;
				
				if (Condition_Count == 1) {
					Img_clearCondition01.SetSprite ("Ui_levelball03") ;
                    
					Label_ConditionInfo_1.Text = "Get " + gameinfo.clearScore + " Score!" ;

				} else if (Condition_Count == 2) {
					Img_clearCondition02.SetSprite ("Ui_levelball03") ;
                    
					Label_ConditionInfo_2.Text = "Get " + gameinfo.clearScore + " Score!" ;
				}
			}

			if (clearDestroySwitch) {
				Condition_Count ++ ;
				
				if (Condition_Count == 1) {
					Img_clearCondition01.SetSprite ("Ui_levelball04") ;
                    
					Label_ConditionInfo_1.Text = "Clear " + gameinfo.removeCubePer + "% of the blocks!" ;

				} else if (Condition_Count == 2) {
					Img_clearCondition02.SetSprite ("Ui_levelball04") ;
                    
					Label_ConditionInfo_2.Text = "Clear " + gameinfo.removeCubePer + "% of the blocks!" ;
				}
			}
			
			if (clearMaterialSwitch) {
				Condition_Count ++ ;
				
				if (Condition_Count == 1) {
					Img_clearCondition01.SetSprite ("Ui_levelball02") ;
                    
					Label_ConditionInfo_1.Text = "Collect " + gameinfo.collectMaterial + " ingredients!" ;
				} else if (Condition_Count == 2) {
					Img_clearCondition02.SetSprite ("Ui_levelball02") ;
                    
					Label_ConditionInfo_2.Text = "Collect " + gameinfo.collectMaterial + " ingredients!" ;
				}
			}
            
			if (clearCollectSurgar) {
				Condition_Count ++ ;
				
				if (Condition_Count == 1) {
					Img_clearCondition01.SetSprite ("Ui_levelball01") ;
                    
					Label_ConditionInfo_1.Text = "Collect " + gameinfo.pollutionRemoveGoal + " Sugar Cubes!" ;
				} else if (Condition_Count == 2) {
					Img_clearCondition02.SetSprite ("Ui_levelball01") ;
                    
					Label_ConditionInfo_2.Text = "Collect " + gameinfo.pollutionRemoveGoal + " Sugar Cubes!" ;
				}
			}
			
			// A count of 0 hides both icons, 1 shows only the first and 2 shows both. A count of 3
			// or 4 matches no branch, so both icons keep their earlier active state.
			if (Condition_Count == 0) {
				Img_clearCondition01.gameObject.SetActive (false) ;
				Img_clearCondition02.gameObject.SetActive (false) ;
			} else if (Condition_Count == 1) {
				Img_clearCondition01.gameObject.SetActive (true) ;
				Img_clearCondition02.gameObject.SetActive (false) ;
			} else if (Condition_Count == 2) {
				Img_clearCondition01.gameObject.SetActive (true) ;
				Img_clearCondition02.gameObject.SetActive (true) ;
			}
		}
	}
}
