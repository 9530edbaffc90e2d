/*
 * Tracks the in-game score, drives the score gauge and the three in-game star icons, and places
 * the star markers along the gauge. Start reads the stage's three star thresholds. Block-destroy
 * work is bracketed by AddScoreThread and AddScoreThreadComplete calls keyed by strings. Once
 * every key has completed, the total count is scored and passed to the champagne point checker,
 * and also to the block percent checker when that goal is active.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameScoreManager : MonoBehaviour 
{
	public ChampaginPointChecker mChampaginPointChecker;
	public EasyFontTextMesh Label_Score;
	public double currentScore=0; 
	public PP_GameClearManager mGameClearManager;
	public BlockPercentChecker mBlockPercentChecker;

	public tk2dSlicedSprite Img_ScoreGauge;

	public tk2dSlicedSprite Img_Star_1;
	public tk2dSlicedSprite Img_Star_2;
	public tk2dSlicedSprite Img_Star_3;

	public GameObject Img_IngameUIBox_1;
	public GameObject Img_IngameUIBox_2;
	public GameObject Img_IngameUIBox_3;

	/// <summary>
	/// Star thresholds for the current stage, read in Start; startPoint_3 also marks a full gauge.
	/// </summary>
	int startPoint_1;
	int startPoint_2;
	int startPoint_3;
	
	/// <summary>
	/// Set once a star tier has been drawn so its sprites are not set again on every update;
	/// ResetScore clears them.
	/// </summary>
	bool isStar_1=false;
	bool isStar_2=false;
	bool isStar_3=false;

	int addScoreCount;
	List<string> addScoreCountStr = new List<string>();
	
	
	public void Start()
	{
		startPoint_1 = int.Parse(GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[GamePlayDatas.GameStageNum-1].star_point_1);
		startPoint_2 = int.Parse(GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[GamePlayDatas.GameStageNum-1].star_point_2);
		startPoint_3 = int.Parse(GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[GamePlayDatas.GameStageNum-1].star_point_3);

		SetStarPosition();
	}
	void AddScore(int destroyBlockCount)
	{
		// Grows with the square of the count: 4 blocks give 4*4*10 = 160 points.
		int addScore = destroyBlockCount*destroyBlockCount*10;
		currentScore += addScore;

		
		if(Label_Score!=null)
		{
			Label_Score.Text = currentScore.ToString();
			SetScoreGauge((float)currentScore/startPoint_3);
		}
	}
	
	public void ResetScore()
	{
		currentScore = 0;
	
		if(Label_Score!=null)
		{
			Label_Score.Text = currentScore.ToString();
		}

		isStar_1=false;
		isStar_2=false;
		isStar_3=false;
		SetScoreGauge(0);

	}
	public void AddScoreThread(string counterStr)
	{
		addScoreCount++;
		addScoreCountStr.Add(counterStr);
	}


	/// <summary>
	/// RemoveScoreCountStr drops every copy of counterStr. Example: registering "a", "a", "b" gives
	/// addScoreCount 3. Completing "a" leaves ["b"], and completing "b" empties the list, so 3
	/// blocks score 90 and the count resets.
	/// </summary>
	public void AddScoreThreadComplete(string counterStr)
	{
		RemoveScoreCountStr(counterStr);

		if(addScoreCountStr.Count==0)
		{				
			mChampaginPointChecker.AddChampaginPoint(addScoreCount);
			AddScore(addScoreCount);

			if(mGameClearManager.ClearDestroySwitch)
			{
				mBlockPercentChecker.AddDestroyBlockCount(addScoreCount);
			}
			addScoreCount=0;

			addScoreCountStr.Clear();
		}
	}
	void RemoveScoreCountStr(string counterStr)
	{
		bool isRemoved=false;
		do{
			isRemoved=false;
			for(int i=0; i<addScoreCountStr.Count; i++)
			{
				if(counterStr.Equals(addScoreCountStr[i]))
				{
					addScoreCountStr.RemoveAt(i);
					isRemoved = true;
					break;
				}
			}
		}while(isRemoved);
	}

	void SetScoreGauge(float percent)
	{
		if(percent>1f)
			percent = 1f;
		// The bar is 150 wide when full. At width 10 or less the side borders scale with the
		// width, so width 6 gives 6/2/20 = 0.15 instead of the fixed 5/20 = 0.25.
		float gaugeWidth = 150f*percent;
		if(gaugeWidth<=10)
		{
			Img_ScoreGauge.SetBorder(gaugeWidth/2f/20f, 5f/17f, gaugeWidth/2f/20f, 5f/17f);
			Img_ScoreGauge.dimensions = new Vector2(gaugeWidth,20);
		}else{
			Img_ScoreGauge.SetBorder(5f/20f, 5f/17f, 5f/20f, 5f/17f);
			Img_ScoreGauge.dimensions = new Vector2(gaugeWidth,20);
		}
		SetEnableStarFromScore();

	}


	/// <summary>
	/// Uses &gt;= against the thresholds. Below star 1, all three icons are set empty on every
	/// call.
	/// </summary>
	void SetEnableStarFromScore()
	{
		if(currentScore>=startPoint_3)
		{
			if(!isStar_3)
			{
				isStar_3=true;
				Img_Star_3.SetSprite("Ui_starIngame");
				Img_Star_2.SetSprite("Ui_starIngame");
				Img_Star_1.SetSprite("Ui_starIngame");
			}
		}
		else if(currentScore>=startPoint_2)
		{
			if(!isStar_2)
			{
				isStar_2=true;
				Img_Star_2.SetSprite("Ui_starIngame");
				Img_Star_1.SetSprite("Ui_starIngame");
			}
		}
		else if(currentScore>=startPoint_1)
		{
			if(!isStar_1)
			{
				isStar_1=true;
				Img_Star_1.SetSprite("Ui_starIngame");
			}
		}
		else
		{
			Img_Star_1.SetSprite("Ui_starIngame_empty");
			Img_Star_2.SetSprite("Ui_starIngame_empty");
			Img_Star_3.SetSprite("Ui_starIngame_empty");
		}

	}
	void SetStarPosition()
	{


		// Maps each threshold, as a fraction of star 3, onto a 146-wide span centred on 0.
		// Thresholds 1000, 2000 and 4000 give -36.5, 0 and 73, and star 3 always sits at 73.
		float pos1 = ((float)startPoint_1/((float)startPoint_3))*146f-146f/2;
		float pos2 = ((float)startPoint_2/((float)startPoint_3))*146f-146f/2;
		float pos3 = ((float)startPoint_3/((float)startPoint_3))*146f-146f/2;

		Img_IngameUIBox_1.transform.localPosition = new Vector3(pos1, Img_IngameUIBox_1.transform.localPosition.y, Img_IngameUIBox_1.transform.localPosition.z);
		Img_IngameUIBox_2.transform.localPosition = new Vector3(pos2, Img_IngameUIBox_2.transform.localPosition.y, Img_IngameUIBox_2.transform.localPosition.z);
		Img_IngameUIBox_3.transform.localPosition = new Vector3(pos3, Img_IngameUIBox_3.transform.localPosition.y, Img_IngameUIBox_3.transform.localPosition.z);
	}

}
