/*
 * Shows one world-map stage button: its level number, a level ball sprite chosen from the stage's
 * mission (grey when locked) and its earned stars. ManagedStart must run first, because Init
 * caches the child text, sprite and star objects and InitStarPosition fills the offsets that
 * RefreshStage uses. RefreshStage sets the ball before the stars because SetLevelBall decides
 * mIsDisabledStage, which SetStars and ClickStage read.
 */
using UnityEngine;
using System;
using GameState = GameUtility.GameState;
using GAF.Runtime;

public class PP_Stage_X : MonoBehaviour, IInitObject 
{
	/// <summary>
	/// Values are parsed from a stage's mission field, and the member name becomes the sprite
	/// suffix, so mission "3" gives "levelball_collect". A number with no member here formats as
	/// digits, e.g. "2" gives "levelball_2".
	/// </summary>
	private enum LevelBallType
	{
		grey = 0,
		score = 1,
		collect = 3,
		bringdown = 5,
		chocolate = 9,
	}
	
	#region UnitySerializedField
	public GameObject Img_Background;
	#endregion
	
	#region Stage Unity Objects
	private const int mMaxStarCount = 3;
	
	private tk2dTextMesh mLevelText;
	private tk2dSlicedSprite mLevelBallSprite;
	/// <summary>
	/// Indexed by star count minus one: element i holds child "Img/{i+1}Star".
	/// </summary>
	private GameObject[] mStars = new GameObject[mMaxStarCount];
	private Vector3[] mStarPosition = new Vector3[mMaxStarCount];
	private Vector3 mStarScale = new Vector3(0.8f, 0.8f, 1f);
	#endregion
	
	private int starCount;
	private int mLevel;
	private bool mIsDisabledStage = true;
	
	#region UnityPublicProperty
	public int Level
	{
		get { return mLevel; }
		
		set
		{
			// Renaming the GameObject to "Stage_N" lets other code find this stage by name with
			// GameObject.Find.
			name = string.Format("Stage_{0}", value);
			mLevel = value;
		}
	}
	#endregion
	
	public void ManagedStart()
	{
		Init();
		
		InitStarPosition();
		RefreshStage();
	}
	
	public void Init()
	{
		mLevelText = transform.FindChild("Img/ball/Label_levelNo").GetComponent<tk2dTextMesh>();
		mLevelBallSprite = transform.FindChild("Img/ball/LevelBall").GetComponent<tk2dSlicedSprite>();
		
		for (int i =0; i < mStars.Length; ++i)
			mStars[i] = transform.FindChild(string.Format("Img/{0}Star", i +1)).gameObject;
	}
	
	/// <summary>
	/// Inits the star position.
	/// </summary>
	void InitStarPosition()
	{
		mStarPosition[0] = new Vector3(0f, -58f, -6f);
		mStarPosition[2] = new Vector3(0f, -67f, -6f);
		mStarPosition[1] = new Vector3(0f, -60f, -6f);		
	}
	
	public int GetStarCount()
	{
		return starCount;
	}
	#region UnityPublicMethod
	public void RefreshStage()
	{
		SetLevelText();
		SetLevelBall();	
		SetStars();
	}	
	#endregion
	public void SetLevelBall()
	{
		try
		{
			// Stages are 1-based but GAMEs is 0-based. An out-of-range level throws, the catch
			// logs it, and the sprite stays unchanged.
			int stageNum = Level;																							
			PP_GAME	stageData = PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[stageNum - 1];									
			
			int gameLevel = int.Parse(PP_GamePlayDatas.GAMEINFOs.game_level);												
			// gameLevel ends as the highest unlocked stage. It drops by at most one, either here
			// or in the box check below.
			if (PP_WorldMap_StartPoint.IsClearStage)																		
				--gameLevel;																								
			
			bool FlowerFalg = true;																							
			// Only the first unopened box is examined (break), and only when arriving from the
			// Loader or GamePlay scene. Example: game_level "10", IsClearStage false, and that box
			// requires "10" gives gameLevel 9, so stage 10 stays grey.
			if (PP_SceneManager.BeforeSceneName.Equals("Loader") || PP_SceneManager.BeforeSceneName.Equals("GamePlay"))	
				foreach (PP_TBOX tbox in PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs)										
					if (tbox.opened.Equals("false"))																		
					{				
						if (tbox.level_requirement.Equals(PP_GamePlayDatas.GAMEINFOs.game_level))							
						{																									
							if (PP_WorldMap_StartPoint.IsClearStage == false)												
								--gameLevel;																				
							FlowerFalg = false;																				
						}
						break;																								
					}
			SetLevelBallSprite(stageNum, stageData, gameLevel);	
		}
		catch(Exception ex)
		{
			Debug.Log(ex.ToString());
		} 
	}
		
	private void SetLevelBallSprite(int stageNum, PP_GAME data, int gameLevel)
	{
		if(stageNum <= gameLevel)
		{
			mIsDisabledStage = false;
			LevelBallType type  = (LevelBallType)(int.Parse(data.mission));
			string targetType = type.ToString();
			mLevelBallSprite.SetSprite(string.Format("levelball_{0}", targetType));
		}
		else
		{	
			mIsDisabledStage = true;
			LevelBallType type  = LevelBallType.grey;
			string targetType = type.ToString();
			mLevelBallSprite.SetSprite(string.Format("levelball_{0}", targetType));
		}
	}
	
	private void SetLevelText()
	{
		mLevelText.text = Level.ToString();
	}
	
	private void TutorialLogic()
	{
		if(TutorialChecker.CurrentTutorialState != TutorialChecker.DefTutorialState.Tutorial002_1)
			return;	
		if(Level != 2)
			return;
				
		
		PP_ChapterMover.RemoveTouch("UI_Tutorial_WorldMap");
		
		GameObject gamePlay = GameObject.Find("GamePlay");
		if(gamePlay != null)
		{
			PP_GamePlay script = gamePlay.GetComponent<PP_GamePlay>();
			script.mTutorialChecker.FirstOrNextShowTutorial();
		}
	}
	
	#region UnityEditorMethod
	public void ClickStage()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		TutorialLogic();
		
		// The click sound and tutorial step run even when a touch block is active or the stage is
		// locked.
		if(PP_ChapterMover.IsTouch())
			return;
			
		if(mIsDisabledStage == false)
		{			
			GameObject.Find("Popup_RankAndStage").GetComponent<PP_Popup_RankAndStage>().CurrentStageNum = Level;
			GameObject.Find("Popup_RankAndStage").GetComponent<PP_Popup_RankAndStage>().ShowPopup(Level, starCount);
		}
	}
	#endregion
	
	#region Stars
	public void SetStars()
	{
		if(mIsDisabledStage)
		{
			foreach (GameObject go in mStars)
				if (null != go)
					go.SetActive(false);
			return;
		}
		
		int stageNum = Level;
		
		starCount = 0;
		int gameLevel = int.Parse(PP_GamePlayDatas.GAMEINFOs.game_level);
		if (PP_WorldMap_StartPoint.IsClearStage)
			--gameLevel;
		// The highest unlocked stage keeps starCount 0 and leaves its star objects as they were.
		if (stageNum == gameLevel)
			return;		
		// A server rank entry for this user overwrites the stored preference. The value is then
		// read back from preferences, so a stage with no rank entry shows the saved count.
		if (PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs.Length >= stageNum && PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[stageNum - 1].RANKINFO != null)
			foreach (PP_RANK rank in PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[stageNum - 1].RANKINFO.RANKs) 
			{
				if (rank.uid.Equals(PP_GamePlayDatas.GAMEINFOs.uid)) 
				{
					starCount = int.Parse(rank.star_point);
					PP_PreferenceManager.SetStarCount(stageNum, starCount);
					break;
				}
			}
		
		starCount = PP_PreferenceManager.GetStarCount(stageNum);
		AdjustStarObject(starCount);
	}
	
	/// <summary>
	/// Adjusts the star object.
	/// Set Local Position and ScaleSize of all Star.
	/// </summary>
	/// <param name="starCount">Star count.</param>
	private void AdjustStarObject(int starCount)
	{
		if(GameUtility.IsAnyArrayEmpty(mStars))
			return;
		
		AllStarsOff();  
			
		if(starCount == 0)
			return;
			
		// Only one star object is shown, the one matching the count, so starCount must be 0 to 3.
		// Example: 2 activates "Img/2Star" at (0, -60, -6) with scale 0.8.
		if (null != mStars[starCount - 1]) 
		{
			mStars[starCount - 1].transform.localPosition = mStarPosition[starCount - 1];
			mStars[starCount - 1].transform.localScale = mStarScale;
			mStars[starCount - 1].SetActive(true);
		}
		else 
			Debug.Log(starCount - 1);
	}

	private void AllStarsOff()
	{
		for (int i = 0; i < mStars.Length; ++i)
			if (null != mStars[i])
				mStars[i].SetActive(false);
	}	
	#endregion
}
