/*
 * Fills in and shows a level-clear popup for the current stage. ShowPopup sets the reward,
 * best-score, score and stage labels, picks a star count from the score manager's current score,
 * turns on Switch, and loads the friend ranking for the stage. All stage data comes from the
 * shared GamePlayDatas store at index GameStageNum-1, so stage numbers start at 1. ClosePopup
 * hides the popup again.
 */
using UnityEngine;
public class GamePlay_PopUp_LevelClear : MonoBehaviour 
{
	public GameObject Switch;
	public GameObject Img_star01_empty;
	public GameObject Img_star01_full;
	public GameObject Img_star02_empty;
	public GameObject Img_star02_full;
	public GameObject Img_star03_empty;
	public GameObject Img_star03_full;
	public GameScoreManager mGameScoreManager;
	public tk2dTextMesh Label_StageNum;
	public tk2dTextMesh Label_Score;
	public EasyFontTextMesh Label_BestScore;
	public EasyFontTextMesh Label_Reward;
	public WorldMap_Panel_TopFriendRankBoard mWorldMap_Panel_TopFriendRankBoard;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	public void MoveWorldMap()
	{
		// Finds the scene manager by object name on every call.
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().MoveToScene("WorldMap");
	}
	public void ShowPopup()
	{
		SetTextRewards();
		SetTextBestScore();
		SetTextScore();
		SetStageNum();
		CalcStarCount();
		Switch.SetActive(true);
		mWorldMap_Panel_TopFriendRankBoard.SetFriendList(GamePlayDatas.GameStageNum);
	}

	void SetTextBestScore()
	{
		// Looks for the local player's entry by matching MyFBID against each rank's uid; if no
		// entry matches, the label keeps its previous text.
		RANK[] rankList = GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[GamePlayDatas.GameStageNum-1].RANKINFO.RANKs;
		foreach(RANK rank in rankList)
		{
			if(GamePlayDatas.MyFBID.Equals(rank.uid))
			{
				Label_BestScore.Text = "Best : " + AddCommaScore(rank.best_score) ;
				break;
			}
		}
	}
	void SetTextRewards()
	{
		// Thresholds are stored as strings and parsed on each check. Each uses strict less-than,
		// highest first, so a score equal to a threshold does not reach that tier. Below all
		// three, the reward label is left unchanged.
		if(int.Parse(GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[GamePlayDatas.GameStageNum-1].star_point_3)<mGameScoreManager.currentScore)
		{
			Label_Reward.Text = "Rewards : " + GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[GamePlayDatas.GameStageNum-1].star_reward_3 + " Coins";
		}
		else if(int.Parse(GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[GamePlayDatas.GameStageNum-1].star_point_2)<mGameScoreManager.currentScore)
		{
			Label_Reward.Text = "Rewards : " + GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[GamePlayDatas.GameStageNum-1].star_reward_2 + " Coins";
		}
		else if(int.Parse(GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[GamePlayDatas.GameStageNum-1].star_point_1)<mGameScoreManager.currentScore)
		{
			Label_Reward.Text = "Rewards : " + GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[GamePlayDatas.GameStageNum-1].star_reward_1 + " Coins";
		}
		
	}
	/// <summary>
	/// Walks the characters from the right, prepending each one and adding a comma after every
	/// third unless it is the first character. For example, "1234567" becomes "1,234,567" and "123"
	/// stays "123".
	/// </summary>
	string AddCommaScore(string score)
	{
		char[] scoreChars = score.ToCharArray();
		System.Text.StringBuilder addCommaScore = new System.Text.StringBuilder();
		int scoreCount=0;
		for(int i=scoreChars.Length-1; i>=0; i--)
		{
			scoreCount++;
			addCommaScore.Insert(0, scoreChars[i]);
			if(scoreCount%3==0 && i!=0)
			{
				addCommaScore.Insert(0, ",");
			}
		}
		return addCommaScore.ToString();
	}
	void SetTextScore()
	{
		Label_Score.text = AddCommaScore(mGameScoreManager.currentScore.ToString());
	}
	void SetStageNum()
	{
		Label_StageNum.text = GamePlayDatas.GameStageNum.ToString();
	}
	/// <summary>
	/// Runs the same tests as SetTextRewards, so stars and coin reward always agree. Below the
	/// lowest threshold SetStarCount is not called, and the star images keep their earlier state.
	/// </summary>
	void CalcStarCount()
	{
		if(int.Parse(GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[GamePlayDatas.GameStageNum-1].star_point_3)<mGameScoreManager.currentScore)
		{
			SetStarCount(3);
		}
		else if(int.Parse(GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[GamePlayDatas.GameStageNum-1].star_point_2)<mGameScoreManager.currentScore)
		{
			SetStarCount(2);
		}
		else if(int.Parse(GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[GamePlayDatas.GameStageNum-1].star_point_1)<mGameScoreManager.currentScore)
		{
			SetStarCount(1);
		}

	}
	public void ClosePopup()
	{
		Switch.SetActive(false);
	}

	/// <summary>
	/// Shows starCount full stars from the left and empty ones for the rest. Values outside 0–3
	/// change nothing.
	/// </summary>
	void SetStarCount(int starCount)
	{
		if(starCount==0)
		{
			Img_star01_empty.SetActive(true);
			Img_star01_full.SetActive(false);
			Img_star02_empty.SetActive(true);
			Img_star02_full.SetActive(false);
			Img_star03_empty.SetActive(true);
			Img_star03_full.SetActive(false);
		}
		else if(starCount==1)
		{
			Img_star01_empty.SetActive(false);
			Img_star01_full.SetActive(true);
			Img_star02_empty.SetActive(true);
			Img_star02_full.SetActive(false);
			Img_star03_empty.SetActive(true);
			Img_star03_full.SetActive(false);
		}
		else if(starCount==2)
		{
			Img_star01_empty.SetActive(false);
			Img_star01_full.SetActive(true);
			Img_star02_empty.SetActive(false);
			Img_star02_full.SetActive(true);
			Img_star03_empty.SetActive(true);
			Img_star03_full.SetActive(false);
		}
		else if(starCount==3)
		{
			Img_star01_empty.SetActive(false);
			Img_star01_full.SetActive(true);
			Img_star02_empty.SetActive(false);
			Img_star02_full.SetActive(true);
			Img_star03_empty.SetActive(false);
			Img_star03_full.SetActive(true);
		}
	}
}
