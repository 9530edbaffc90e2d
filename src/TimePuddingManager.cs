/*
 * Counts down a shared counter for time puddings, shows it on every time-pudding tile, and ends
 * the game when it hits zero without a clear. NextTimePudding lowers the counter and refreshes
 * labels. CheckGameOver tests the counter; on a loss, GameOver locks touch and bombs each time
 * pudding, then a coroutine shows the popup after half a second and unlocks touch.
 */
using UnityEngine;
using System.Collections;

public class TimePuddingManager : MonoBehaviour {

    public PP_GamePlay_EffectManager mPP_GamePlay_EffectManager;
	public Slide_BombExplode mSlide_BombExplode;
	public PP_GameClearManager mGameClearManager;

	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void NextTimePudding() {
		// Counts down only while time puddings remain on the board, and the clamp keeps the shown
		// value from dropping below zero.
		if( PP_GamePlayDatas.TimePudding_Current_PuddingCount > 0 ) {
			PP_GamePlayDatas.TimePudding_Current_ScoreCount--;

			if( PP_GamePlayDatas.TimePudding_Current_ScoreCount < 0 )
				PP_GamePlayDatas.TimePudding_Current_ScoreCount = 0;

			SetTextCounts();
		}
	}
	
	public bool CheckGameOver() {
		bool ret = false;

		if( PP_GamePlayDatas.TimePudding_Current_ScoreCount == 0 ) {

			// A zero counter is not a loss if the clear check passes, so clearing on the last move
			// still wins.
			if( mGameClearManager.CheckGameClear() == false ) {
				ret = true;
				GameOver();
			}
		}

		return ret;
	}
	
	public void SetTextCounts() {

		for( int i = 0; i < PP_GamePlayDatas.PuddingTile.GetLength(0); i++ ) {
			for( int j = 0; j < PP_GamePlayDatas.PuddingTile.GetLength(1); j++ ) {
				if( PP_GamePlayDatas.PuddingTile[i,j].PuddingType == PP_DefType.PUDDING_TYPE.TIME_NORMAL ) {
					PP_GamePlayDatas.PuddingTile[i,j].PuddingClass.TimePudding_Count.Text = PP_GamePlayDatas.TimePudding_Current_ScoreCount.ToString();
					PP_GamePlay.RefreshAllSceneText(PP_GamePlayDatas.PuddingTile[i,j].PuddingClass.TimePudding_Count.gameObject);
				}
			}
		}
	}

	void GameOver() {
		// touch 잠금
		PP_PuddingTouchManager.AddTouch("TimePuddingManager");
		
		// 모든 시간푸딩 폭발
		GameOverExplosion();
		
		// 팝업
		StartCoroutine("ShowPopUp_Coroutine");
	}

	// 팝업
	IEnumerator ShowPopUp_Coroutine() {
		yield return new WaitForSeconds(0.5f);
		mSlide_BombExplode.ShowPopup();

		// Releases the lock taken under the same key in GameOver, so the two keys must match.
		PP_PuddingTouchManager.RemoveTouch("TimePuddingManager");
	}

	// 게임오버 폭발
	void GameOverExplosion() {
		for( int i = 0; i < PP_GamePlayDatas.PuddingTile.GetLength(0); i++ ) {
			for( int j = 0; j < PP_GamePlayDatas.PuddingTile.GetLength(1); j++ ) {
				if( PP_GamePlayDatas.PuddingTile[i,j].PuddingType == PP_DefType.PUDDING_TYPE.TIME_NORMAL ) {
					mPP_GamePlay_EffectManager.Play_Effect_TimePuddingBomb(i, j);
				}
			}
		}
	}
}
