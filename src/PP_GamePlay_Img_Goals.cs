/*
 * Drives the goal widgets in the gameplay HUD. SetGoals stores the goal type and turns on only the
 * widgets that type uses: a star, a percentage gauge, or a sugar or material counter. ResetGoals
 * later refreshes the same widgets for the stored type. Counter text reads "current / target",
 * with current taken from the PP_GameClearManager and target from the stage entry
 * GAMEs[GameStageNum - 1]. GameStageNum is therefore 1-based and must index a loaded stage.
 */
using UnityEngine;
public class PP_GamePlay_Img_Goals : MonoBehaviour {
	public EasyFontTextMesh Label_Info;
	public GameObject Img_Star;
	public EasyFontTextMesh Label_GoalCount;

	public GameObject Img_GuageBack;
	public GameObject Img_GuagePoint;
	public GameObject Img_Guage;
	
	public GameObject Mask_Guage;
	public GameObject Img_IceBlock;
	public GameObject Img_Apple;
	public GameObject Img_Carrot;
	private void Start () {
	}
	public void Managed_Start()
	{
		CheckGoals();
	}
	private void Update () {
	}
	/// <summary>
	/// With None, SetGoals turns nothing on and ResetGoals does nothing.
	/// </summary>
	public enum DefGoalType
	{
		None,
		GetA1Star,
		RemoveCube,
		CollectMat,
		CollectSugar
	}
	public DefGoalType goalType;
	public PP_GameClearManager mGameClearManager;
	/// <summary>
	/// GetA1Star has nothing to refresh. RemoveCube resets the gauge to 0 percent rather than
	/// reading progress.
	/// </summary>
	public void ResetGoals()
	{
		if(goalType == DefGoalType.CollectMat)
		{
			SetMatGuage();
		}
		else if(goalType == DefGoalType.CollectSugar)
		{
			SetSugarGuage();
		}
		else if(goalType == DefGoalType.RemoveCube)
		{
			SetGuage(0);
		}
	}

	public void CheckGoals()
	{
		PP_GAME cGame = PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[PP_GamePlayDatas.GameStageNum-1];
	}

	public void SetGoals(DefGoalType _goalType)
	{
		goalType = _goalType;
		// SetGoals only activates widgets and never hides any, so widgets from an earlier goal
		// type stay visible.
		if(goalType == DefGoalType.GetA1Star)
		{
			Img_Star.SetActive(true);

			Label_Info.gameObject.SetActive(true);
			Label_Info.Text = "Get a 1 star";
		}
		else if(goalType == DefGoalType.RemoveCube)
		{
			Label_GoalCount.gameObject.SetActive(true);

			Img_GuageBack.SetActive(true);
			Img_GuagePoint.SetActive(true);
			Img_Guage.SetActive(true);

			Mask_Guage.SetActive(true);
		}
		else if(goalType == DefGoalType.CollectSugar)
		{
			Img_IceBlock.SetActive(true);

			Label_Info.gameObject.SetActive(true);
			Label_Info.Text = mGameClearManager.CurrentCollectSugar + " / " + (GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[GamePlayDatas.GameStageNum-1]).pollutionRemoveGoal.ToString();
		}
		else if(goalType == DefGoalType.CollectMat)
		{

			// Stages 1 to 10 show the carrot icon and 11 to 20 the apple icon. Later stages show
			// neither, though the counter text is still shown.
			if(GamePlayDatas.GameStageNum <= 10)
				Img_Carrot.SetActive(true);
			else if(GamePlayDatas.GameStageNum <= 20)
				Img_Apple.SetActive(true);

			Label_Info.gameObject.SetActive(true);
			Label_Info.Text = mGameClearManager.CurrentCollectMaterial + " / " + (GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[GamePlayDatas.GameStageNum-1]).collectMaterial.ToString();
		}
	}

	public void SetMatGuage()
	{
		Label_Info.Text = mGameClearManager.CurrentCollectMaterial + " / " + (GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[GamePlayDatas.GameStageNum-1]).collectMaterial.ToString();
	}

	public void SetSugarGuage()
	{
		Label_Info.Text = mGameClearManager.CurrentCollectSugar + " / " + (GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[GamePlayDatas.GameStageNum-1]).pollutionRemoveGoal.ToString();
	}

	/// <summary>
	/// Each percent rotates both images by 0.7 degrees, so 0 to 100 moves the mask from 35 to -35
	/// degrees and the pointer from 70 to 0. For per = 50, the mask sits at 0, the pointer at 35,
	/// and the label reads "50%". The x and y angles are kept, and per is not clamped.
	/// </summary>
	public void SetGuage(int per)
	{
		Mask_Guage.transform.eulerAngles = new Vector3(Mask_Guage.transform.eulerAngles.x, Mask_Guage.transform.eulerAngles.y, 35 - (per * 0.7f));
		Img_GuagePoint.transform.eulerAngles = new Vector3(Img_GuagePoint.transform.eulerAngles.x, Img_GuagePoint.transform.eulerAngles.y, 70 - (per * 0.7f));
		Label_GoalCount.Text = per.ToString() + "%";
	}
}
