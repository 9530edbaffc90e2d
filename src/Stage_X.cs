/*
 * Drives one world-map stage button, taking its stage number from its GameObject name with
 * "Stage_" removed, so "Stage_12" gives 12. Start first writes the padded label and background,
 * then the player's star count, then the goal-colour ball, and each step parses the name again.
 * ClickStage passes the star count and goal switches stored in fields to the popup. A click before
 * Start has run therefore sends 0 stars and all switches false.
 */
using UnityEngine;

public class Stage_X : MonoBehaviour 
{
	public GameObject Img_Star1;
	public GameObject Img_Star2;
	public GameObject Img_Star3;
	public GameObject Img_Background;
	
	public GameObject Blue_img;
	public GameObject Gray_img;
	public GameObject Green_img;
	public GameObject Red_img;
	public GameObject Yellow_img;
	
	public GameObject BG_Blue;
	public GameObject BG_Gray;
	public GameObject BG_Green;
	public GameObject BG_Red;
	public GameObject BG_Yellow;
	
	public EasyFontTextMesh Label;
	
	bool clearScoreSwitch;
	bool clearMoveSwitch;
	bool clearDestroySwitch;
	bool clearMaterialSwitch;
	bool clearCollectSurgar;
	
	int starCount;
	
	void Start ()
	{
		SetStageImg();
		SetStartImg();
		SetStageBallImg();
	}

	void Update ()
	{
	}

	/// <summary>
	/// A goal counts as enabled when its GAME field parses to a nonzero value. The colour blocks
	/// run in the order score, material, destroy, sugar, and each later one overwrites the earlier
	/// one, so score plus sugar ends green. With no goal enabled, no image changes. A parse failure
	/// or a missing record falls into the empty catch, which keeps any switches already set.
	/// </summary>
	private void SetStageBallImg()
	{
		
		try
		{
			int current = int.Parse(this.gameObject.name.Replace("Stage_", string.Empty));
			
			GAME mGame = GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[current-1];
			
			if(double.Parse(mGame.clearScore) != 0)
				clearScoreSwitch = true;
		
			if(int.Parse(mGame.collectMaterial) != 0)
				clearMaterialSwitch = true;
		
			if(int.Parse(mGame.removeCubePer) != 0)
				clearDestroySwitch = true;
		
			if(int.Parse(mGame.moveCount) != 0)
				clearMoveSwitch = true;
			
			if(int.Parse(mGame.pollutionRemoveGoal) != 0)
				clearCollectSurgar = true;
			
			if(clearScoreSwitch)
			{
				Blue_img.SetActive(false);
				Gray_img.SetActive(false);
				Green_img.SetActive(false);
				Red_img.SetActive(false);
				Yellow_img.SetActive(true);
				
				BG_Blue.SetActive(false);
				BG_Gray.SetActive(false);
				BG_Green.SetActive(false);
				BG_Red.SetActive(false);
				BG_Yellow.SetActive(true);
			}
		
			if(clearMaterialSwitch)
			{
				Blue_img.SetActive(true);
				Gray_img.SetActive(false);
				Green_img.SetActive(false);
				Red_img.SetActive(false);
				Yellow_img.SetActive(false);
				
				BG_Blue.SetActive(true);
				BG_Gray.SetActive(false);
				BG_Green.SetActive(false);
				BG_Red.SetActive(false);
				BG_Yellow.SetActive(false);
			}
		
			if(clearDestroySwitch)
			{
				Blue_img.SetActive(false);
				Gray_img.SetActive(false);
				Green_img.SetActive(false);
				Red_img.SetActive(true);
				Yellow_img.SetActive(false);
				
				BG_Blue.SetActive(false);
				BG_Gray.SetActive(false);
				BG_Green.SetActive(false);
				BG_Red.SetActive(true);
				BG_Yellow.SetActive(false);
			}
		
			if(clearCollectSurgar)
			{
				Blue_img.SetActive(false);
				Gray_img.SetActive(false);
				Green_img.SetActive(true);
				Red_img.SetActive(false);
				Yellow_img.SetActive(false);
		
				BG_Blue.SetActive(false);
				BG_Gray.SetActive(false);
				BG_Green.SetActive(true);
				BG_Red.SetActive(false);
				BG_Yellow.SetActive(false);
			}
			
		} catch(System.Exception)
		{}
	}
	
	private void SetStageImg()
	{
		// int.Parse throws if the name is not "Stage_" followed by an integer, and that stops
		// Start before the star and ball setters run. Label example: 7 becomes "007", 42 becomes
		// "042" and 123 stays "123".
		int current = int.Parse(this.gameObject.name.Replace("Stage_", string.Empty));
		
		//SetLabel
		if(current < 10)
			Label.Text = "00"+current.ToString();
		else if(current < 100)
			Label.Text = "0"+current.ToString();
		else
			Label.Text = current.ToString();
			
		// Turns the background on for every stage up to LastPlayStage, which StagePlayManager
		// loads in Awake. Stages beyond it keep the background's prefab state.
		if(StagePlayManager.LastPlayStage >= current)
		{
			Img_Background.SetActive(true);	
		}else
		{
			
		}
	}
	
	/// <summary>
	/// Finds the popup by object name on each click. It sets CurrentStageNum before ShowPopup
	/// because ShowPopup fills the items and friend list from that field.
	/// </summary>
	public void ClickStage()
	{
		int current = int.Parse(this.gameObject.name.Replace("Stage_", string.Empty));
		
		GameObject.Find("Popup_RankAndStage").GetComponent<Popup_RankAndStage>().CurrentStageNum = current;
		GameObject.Find("Popup_RankAndStage").GetComponent<Popup_RankAndStage>().ShowPopup(current, starCount, 
						clearScoreSwitch, clearMoveSwitch, clearDestroySwitch, clearMaterialSwitch, clearCollectSurgar);
	}
	
	/// <summary>
	/// starCount is reset to 0, then taken from the first RANK whose uid equals
	/// GamePlayDatas.MyFBID. Only one star image is on at a time, so 2 shows Img_Star2 alone.
	/// Values above 3 hide all three. With no RANKINFO, the images are left unchanged.
	/// </summary>
	public void SetStartImg()
	{
		int current = int.Parse(this.gameObject.name.Replace("Stage_", string.Empty));
		starCount = 0;
		
		if(GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs.Length >= current)
		{
			if(GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[current-1].RANKINFO != null)
			{
				foreach(RANK mRANK in GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[current-1].RANKINFO.RANKs)
				{
					if(mRANK.uid.Equals(GamePlayDatas.MyFBID))
					{
						starCount = int.Parse(mRANK.star_point);
						break;
					}
				}
				
				if(starCount == 0)
				{
					Img_Star1.SetActive(false);
					Img_Star2.SetActive(false);
					Img_Star3.SetActive(false);
				} else if(starCount == 1)
				{
					Img_Star1.SetActive(true);
					Img_Star2.SetActive(false);
					Img_Star3.SetActive(false);
				} else if(starCount == 2)
				{
					Img_Star1.SetActive(false);
					Img_Star2.SetActive(true);
					Img_Star3.SetActive(false);
				} else if(starCount == 3)
				{	
					Img_Star1.SetActive(false);
					Img_Star2.SetActive(false);
					Img_Star3.SetActive(true);
				}else
				{
					Img_Star1.SetActive(false);
					Img_Star2.SetActive(false);
					Img_Star3.SetActive(false);
				}
			}
		}
	}
}
