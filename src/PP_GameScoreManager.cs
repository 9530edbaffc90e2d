/*
 * Keeps the running score for a stage and adds points per event, with each amount multiplied by
 * DoublePoint. After every add it writes the new total to two labels and refreshes two flower
 * gauges. Managed_Start must run first, so that the three flower thresholds come from the current
 * stage's data. AddScore gives more points the more times it is called, until StartAddScore or
 * EndAddScore clears its counter. EndAddScore also asks the clear manager to check the flowers.
 */
using UnityEngine;
using System.Collections.Generic;

public class PP_GameScoreManager : MonoBehaviour 
{
	public	EasyFontTextMesh		Label_Score_Count;
	public	EasyFontTextMesh		Label_Score_Count_Land;
	public	double					CurrentScore = 0;

	public	PP_GameClearManager		mGameClearManager;
	public	PP_ScoreBox				mPP_ScoreBox;
	public	PP_ScoreBox_Land		mPP_ScoreBox_Land;
	/// <summary>
	/// Counts AddScore calls since the last StartAddScore or EndAddScore, and sets the size of each
	/// AddScore award.
	/// </summary>
	int 							addScoreCount = 0;

	int								startPoint_1 = 0;
	int								startPoint_2 = 0;
	int								startPoint_3 = 0;
	bool							isStar_1 = false;
	bool							isStar_2 = false;
	bool							isStar_3 = false;

	/// <summary>
	/// Multiplies every award from the AddScore methods, so the default of 1 leaves amounts as they
	/// are and 2 doubles them.
	/// </summary>
	public	int						DoublePoint = 1;

	List<string>					addScoreCountStr = new List<string>();

	public void Start()
	{
	}

	public void Managed_Start()
	{
		CurrentScore = 0;

		// GameStageNum counts from 1, so stage 1 reads GAMEs[0]. int.Parse throws if a threshold
		// string is not an integer.
		startPoint_1 = int.Parse(PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[PP_GamePlayDatas.GameStageNum - 1].star_point_1);
		startPoint_2 = int.Parse(PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[PP_GamePlayDatas.GameStageNum - 1].star_point_2);
		startPoint_3 = int.Parse(PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[PP_GamePlayDatas.GameStageNum - 1].star_point_3);
	}

	public int GetFlowrCountOfScore()
	{
		int returnVal = 0;
		// Checks from the top threshold down, so the highest one reached wins. With thresholds
		// 1000, 2000 and 3000, a score of 2500 gives 2, and a score under 1000 gives 0.
		if (CurrentScore >= startPoint_3)
		{
			returnVal = 3;
		}
		else if (CurrentScore >= startPoint_2)
		{
			returnVal = 2;
		}
		else if (CurrentScore >= startPoint_1)
		{
			returnVal = 1;
		}

		return returnVal;
	}

	/// <summary>
	/// Starts the add score.
	/// </summary>
	public void StartAddScore()
	{
		addScoreCount = 0;
	}

	/// <summary>
	/// Ends the add score.
	/// </summary>
	public void EndAddScore()
	{
		addScoreCount = 0;

		// The counter is cleared before the flower check, so the next AddScore run starts again at
		// 200.
		mGameClearManager.CheckScoreFlower();
	}

	/// <summary>
	/// Refreshs the label.
	/// </summary>
	public	void RefreshLabel()
	{
		Label_Score_Count.Text = PP_Utils.AddComma(CurrentScore.ToString());
		Label_Score_Count_Land.Text = PP_Utils.AddComma(CurrentScore.ToString());
		
		mPP_ScoreBox.SetFlowerGauge();
		mPP_ScoreBox_Land.SetFlowerGauge();
	}

	/// <summary>
	/// Adds the score.
	/// </summary>
	/// <returns>The score.</returns>
	public int AddScore()
	{
		int returnVal = 0;

		addScoreCount++;
		
		// 몇번의 셋트 인지 여부
		int Repeat = (addScoreCount - 1) / 3;
		
		// 밥 몇번째 인지 여부
		int m = addScoreCount % 3;
		if (m == 0)
		{
			m = 3;
		}
		
		// 밥수 계산
		returnVal = (200 + 50 * Repeat);

		// Repeat is (addScoreCount - 1) / 3, so calls 1–3 give 200, calls 4–6 give 250 and calls
		// 7–9 give 300. For example, the 5th call with DoublePoint 2 adds 500.
		returnVal *= DoublePoint;

		CurrentScore += returnVal;

		// The labels and gauges are refreshed on every add, so they match CurrentScore without a
		// separate RefreshLabel call.
		Label_Score_Count.Text = PP_Utils.AddComma(CurrentScore.ToString());
		Label_Score_Count_Land.Text = PP_Utils.AddComma(CurrentScore.ToString());

		mPP_ScoreBox.SetFlowerGauge();
		mPP_ScoreBox_Land.SetFlowerGauge();

		return returnVal;
	}

	/// <summary>
	/// Adds the score2.
	/// </summary>
	/// <returns>The score2.</returns>
	public int AddScore200_Pudding()
	{
		int returnVal = 0;
		
		// 밥수 계산
		returnVal = 200;
		
		returnVal *= DoublePoint;

		CurrentScore += returnVal;
		
		Label_Score_Count.Text = PP_Utils.AddComma(CurrentScore.ToString());
		Label_Score_Count_Land.Text = PP_Utils.AddComma(CurrentScore.ToString());
		
		mPP_ScoreBox.SetFlowerGauge();
		mPP_ScoreBox_Land.SetFlowerGauge();
		
		return returnVal;
	}

	/// <summary>
	/// Adds the score_1000_ pudding.
	/// </summary>
	/// <returns>The score_1000_ pudding.</returns>
	public int AddScore1000_Pudding()
	{
		int returnVal = 0;
		
		// 밥수 계산
		returnVal = 1000;
		
		returnVal *= DoublePoint;
		
		CurrentScore += returnVal;
		
		Label_Score_Count.Text = PP_Utils.AddComma(CurrentScore.ToString());
		Label_Score_Count_Land.Text = PP_Utils.AddComma(CurrentScore.ToString());
		
		mPP_ScoreBox.SetFlowerGauge();
		mPP_ScoreBox_Land.SetFlowerGauge();
		
		return returnVal;
	}

	/// <summary>
	/// Adds the score3.
	/// </summary>
	/// <returns>The score3.</returns>
	public int AddScore50_Pudding()
	{
		int returnVal = 0;
		
		// 밥수 계산
		returnVal = 50;

		returnVal *= DoublePoint;

		CurrentScore += returnVal;
		
		Label_Score_Count.Text = PP_Utils.AddComma(CurrentScore.ToString());
		Label_Score_Count_Land.Text = PP_Utils.AddComma(CurrentScore.ToString());
		
		mPP_ScoreBox.SetFlowerGauge();
		mPP_ScoreBox_Land.SetFlowerGauge();
		
		return returnVal;
	}

	/// <summary>
	/// Awards the same base 200 as AddScore200_Pudding and does not depend on addScoreCount.
	/// </summary>
	public	int	AddScore_MagicPudding()
	{
		// 밥수 계산
		int returnVal = 200;

		returnVal *= DoublePoint;

		CurrentScore += returnVal;
		
		Label_Score_Count.Text = PP_Utils.AddComma(CurrentScore.ToString());
		Label_Score_Count_Land.Text = PP_Utils.AddComma(CurrentScore.ToString());

		mPP_ScoreBox.SetFlowerGauge();
		mPP_ScoreBox_Land.SetFlowerGauge();

		return returnVal;
	}

	public	int AddScore_MagicPuddingDestroy()
	{
		// 밥수 계산
		int returnVal = 50;
		
		returnVal *= DoublePoint;
		
		CurrentScore += returnVal;
		
		Label_Score_Count.Text = PP_Utils.AddComma(CurrentScore.ToString());
		Label_Score_Count_Land.Text = PP_Utils.AddComma(CurrentScore.ToString());
		
		mPP_ScoreBox.SetFlowerGauge();
		mPP_ScoreBox_Land.SetFlowerGauge();
		
		return returnVal;
	}

	/// <summary>
	/// Resets the score.
	/// </summary>
	public void ResetScore()
	{
		CurrentScore = 0;

		// Only Label_Score_Count is checked before both labels are written. The flower gauges are
		// not refreshed here, unlike in the add methods.
		if (Label_Score_Count != null)
		{
			Label_Score_Count.Text = PP_Utils.AddComma(CurrentScore.ToString());
			Label_Score_Count_Land.Text = PP_Utils.AddComma(CurrentScore.ToString());
		}
	}
	
	/// <summary>
	/// Removes the score count string.
	/// </summary>
	/// <param name="counterStr">Counter string.</param>
	private void RemoveScoreCountStr(string counterStr)
	{
		bool isLoop = false;
		
		// Each removal starts the scan again from index 0, so every entry equal to counterStr is
		// removed. The loop stops after a full pass finds no match, and exits at once on an empty
		// list.
		do
		{
			isLoop = false;
			for (int i = 0; i < addScoreCountStr.Count; i++)
			{
				if (counterStr.Equals(addScoreCountStr[i]))
				{
					addScoreCountStr.RemoveAt(i);
					isLoop = true;
					break;
				}
			}
		} while (isLoop == true);
	}
}
