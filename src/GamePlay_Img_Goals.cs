/*
 * Shows the stage goal in the in-game HUD. Start runs CheckGoals, which reads the current stage's
 * entry (GameStageNum is 1-based) and picks one goal by priority: block-removal percentage first,
 * then collected material, then sugar, and otherwise a one-star goal. SetGoals turns on the
 * widgets for that goal. ResetGoals later refreshes the text or gauge of the chosen type, with
 * progress values read from PP_GameClearManager.
 */
using UnityEngine;

public class GamePlay_Img_Goals : MonoBehaviour
{
	public enum DefGoalType : int
	{
		None = 0,
		GetA1Star = 1,
		RemoveCube = 2,
		CollectMat = 3,
		CollectSugar = 4
	} ;
	
	public EasyFontTextMesh Label_Info ;
	public GameObject Img_Star ;
	
	public EasyFontTextMesh Label_GoalCount ;
	public GameObject Img_GuageBack ;
	public GameObject Img_GuagePoint ;
	public GameObject Img_Guage ;
	public GameObject Mask_Guage ;
	
	public GameObject Img_IceBlock ;
	
	public GameObject Img_Apple ;
	public GameObject Img_Carrot ;
	
	/// <summary>
	/// Set only by SetGoals; ResetGoals uses it to decide what to refresh.
	/// </summary>
	public DefGoalType goalType ;
	
	public PP_GameClearManager mGameClearManager ;
	
	// Use this for initialization
	void Start ()
	{
		CheckGoals () ;
	}
	
	// Update is called once per frame
	void Update ()
	{	
	}
	
	public void ResetGoals ()
	{
		// GetA1Star and None have nothing to refresh. For RemoveCube the gauge is reset to 0, not
		// to the current progress.
		if(goalType == DefGoalType.CollectMat)
			SetMatGuage () ;
		else if(goalType == DefGoalType.CollectSugar)
			SetSugarGuage () ;
		else if(goalType == DefGoalType.RemoveCube)
			SetGuage (0) ;
	}
	
	public void CheckGoals ()
	{
		// int.Parse below throws if one of these stage fields is not numeric.
		GAME gameinfo = GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[GamePlayDatas.GameStageNum - 1] ;
		
		int blockRemove = int.Parse (gameinfo.removeCubePer) ;
		int collectMat = int.Parse (gameinfo.collectMaterial) ;
		int collectSugar = int.Parse (gameinfo.pollutionRemoveGoal) ;
		
		// Only the first positive goal in this order is shown, even when a stage sets several.
		if (blockRemove > 0)
		{
			SetGoals (DefGoalType.RemoveCube) ;
		}
		else if (collectMat > 0)
		{
			SetGoals (DefGoalType.CollectMat) ;
		}
		else if (collectSugar > 0)
		{
			SetGoals (DefGoalType.CollectSugar) ;
		}
		else
		{
			SetGoals (DefGoalType.GetA1Star) ;
		}
	}
	
	public void SetGoals (DefGoalType _goalType)
	{
		goalType = _goalType ;
		
		if(goalType == DefGoalType.GetA1Star)
		{
			Img_Star.SetActive (true) ;
			Label_Info.gameObject.SetActive (true) ;
			
			Label_Info.Text = "Get a 1 star" ;
		}
		else if(goalType == DefGoalType.RemoveCube)
		{
			Label_GoalCount.gameObject.SetActive (true) ;
			Img_GuageBack.SetActive (true) ;
			Img_GuagePoint.SetActive (true) ;
			Img_Guage.SetActive (true) ;
			Mask_Guage.SetActive (true) ;
		}
		else if (goalType == DefGoalType.CollectSugar)
		{
			Img_IceBlock.SetActive (true) ;
			Label_Info.gameObject.SetActive (true) ;
			
			Label_Info.Text = mGameClearManager.CurrentCollectSugar + " / " + GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[GamePlayDatas.GameStageNum - 1].pollutionRemoveGoal ;
		}
		else if (goalType == DefGoalType.CollectMat)
		{
			// Stages 1-10 show the carrot and 11-20 the apple; above 20 no icon is enabled, but
			// the count label is still shown.
			if (GamePlayDatas.GameStageNum <= 10)
			{
				Img_Carrot.SetActive (true) ;
			}
			else if (GamePlayDatas.GameStageNum <= 20)
			{
				Img_Apple.SetActive (true) ;
			}
			
			Label_Info.gameObject.SetActive (true) ;
			
			Label_Info.Text = mGameClearManager.CurrentCollectMaterial + " / " + GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[GamePlayDatas.GameStageNum - 1].collectMaterial ;
		}
	}
	
	public void SetMatGuage ()
	{
		Label_Info.Text = mGameClearManager.CurrentCollectMaterial + " / " + GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[GamePlayDatas.GameStageNum - 1].collectMaterial ;
	}
	
	public void SetSugarGuage ()
	{
		Label_Info.Text = mGameClearManager.CurrentCollectSugar + " / " + GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[GamePlayDatas.GameStageNum - 1].pollutionRemoveGoal ;
	}
	
	/// <summary>
	/// Turns both gauge parts by 0.7 degrees per percent, changing only the z angle. Per 0 gives
	/// mask 35 and pointer 70, per 50 gives 0 and 35, and per 100 gives -35 and 0.
	/// </summary>
	public void SetGuage (int per)
	{
		Mask_Guage.transform.eulerAngles = new Vector3 (Mask_Guage.transform.eulerAngles.x, Mask_Guage.transform.eulerAngles.y, 35.0f - (per*0.7f)) ;
		Img_GuagePoint.transform.eulerAngles = new Vector3 (Img_GuagePoint.transform.eulerAngles.x, Img_GuagePoint.transform.eulerAngles.y, 70.0f - (per*0.7f)) ;
		Label_GoalCount.Text = per.ToString () + "%" ;
	}
}
