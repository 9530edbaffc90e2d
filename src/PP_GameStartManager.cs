/*
 * Starts a stage by recording its chapter for the world map. With hearts left, it sends a
 * game-start request with the stage number and bought boost slots; otherwise it shows the heart
 * popup. The server response stores the session key, stage and gid, spends a heart and switches to
 * the GamePlay scene, so a heart is used only once the server answers.
 */
using UnityEngine;

using UnityEngine.UI;

public class PP_GameStartManager : MonoBehaviour
{
	public PP_BoostsBuyManager mPP_BoostsBuyManager;
	public HeartManager mHeartManager;
	public PopUp_Heart mPopUp_Heart;
	
	private int currentStageNum;
	
	public void GameStart( int _currentStageNum )
	{	
		// Ten stages per chapter, counted from stage 1: stage 25 maps to chapter 3 and stage 10 to
		// chapter 1. This is set even when the player has no hearts.
		PP_ChapterMover.LastPalyedChapter = (_currentStageNum - 1)/10 + 1;
		currentStageNum = _currentStageNum;
				
		if(PP_PreferenceManager.GetHeartCount() > 0)
		{
			if( GamePlayDatas.LastPlayChapter == -1 )
			{
				GamePlayDatas.LastPlayChapter = 0;
			}
			
			// Each boost is sent as "0" when not bought, and as its own slot number, "1" to "4",
			// when bought.
			string isBuy_1 = "0";
			string isBuy_2 = "0";
			string isBuy_3 = "0";
			string isBuy_4 = "0";
			
			if(mPP_BoostsBuyManager.isBuy_01)
				isBuy_1 = 1.ToString();
			if(mPP_BoostsBuyManager.isBuy_02)
				isBuy_2 = 2.ToString();
			if(mPP_BoostsBuyManager.isBuy_03)
				isBuy_3 = 3.ToString();
			if(mPP_BoostsBuyManager.isBuy_04)
				isBuy_4 = 4.ToString();
			
			PP_Protocol_GameStart.Request( "GameStartManager", currentStageNum.ToString(), isBuy_1, isBuy_2, isBuy_3, isBuy_4 );
			
			// Guest players also get a play-count log request.
			if( SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest ) {
				PP_Protocol_Log.Request( "m_playcount_nf" );
			}	
		}
		else
		{
			mPopUp_Heart.ShowPopUp();
		}
	}
	
	/// <summary>
	/// Relies on currentStageNum stored by GameStart, so it must follow a GameStart call on the
	/// same instance.
	/// </summary>
	public void PP_Protocol_GameStart_Response(ELLAFEN_GameStart xmlELLAFEN_GameStart)
	{
		PP_GamePlayDatas.Session_Key = xmlELLAFEN_GameStart.session_key;
		PP_GamePlayDatas.GameStageNum = currentStageNum;
		PP_GamePlayDatas.GID = xmlELLAFEN_GameStart.gid;
		
		mHeartManager.UseHeart();
		
		GameObject.Find( "PP_SceneManager" ).GetComponent<PP_SceneManager>().MoveToScene( "GamePlay" );
	}
}
