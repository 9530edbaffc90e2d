/*
 * ExcuteItem consumes each pending passive item flag in PP_GamePlayDatas. For each one it writes
 * the item's code (1 for magic pudding, 2 for extra moves, 3 for double points, 4 for bonus moves)
 * into the first zero special_ball slot of the end-of-game log, clears the flag, and applies the
 * effect through the magic pudding, move or score manager. Because the flags are cleared, a second
 * call applies nothing again, except that it resets DoublePoint to 1.
 */
using UnityEngine;

public class PP_PassiveItemManager : MonoBehaviour {
	public PP_MagicPuddingManager mPP_MagicPuddingManager;
	public PP_GameMoveManager mPP_GameMoveManager;
	public PP_GameScoreManager mPP_GameScoreManager;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Slots are filled in the order the items are checked, so with all four flags set the slots
	/// read 1, 2, 3, 4. If all four slots are already nonzero, the item still takes effect but is
	/// not logged.
	/// </summary>
	public void ExcuteItem(){
		if(PP_GamePlayDatas.Is_Item_MaggicPudding){
			if(PP_GamePlayDatas.mGameEndLogData.special_ball_1==0){
				PP_GamePlayDatas.mGameEndLogData.special_ball_1 = 1;
			} else if(PP_GamePlayDatas.mGameEndLogData.special_ball_2==0){
				PP_GamePlayDatas.mGameEndLogData.special_ball_2 = 1;
			} else if(PP_GamePlayDatas.mGameEndLogData.special_ball_3==0){
				PP_GamePlayDatas.mGameEndLogData.special_ball_3 = 1;
			} else if(PP_GamePlayDatas.mGameEndLogData.special_ball_4==0){
				PP_GamePlayDatas.mGameEndLogData.special_ball_4 = 1;
			}
			PP_GamePlayDatas.Is_Item_MaggicPudding = false;
			Run_MaggicPudding();
		}
		if(PP_GamePlayDatas.Is_Item_ExtraMoves){
			if(PP_GamePlayDatas.mGameEndLogData.special_ball_1	==0){
				PP_GamePlayDatas.mGameEndLogData.special_ball_1 = 2;
			} else if(PP_GamePlayDatas.mGameEndLogData.special_ball_2==0){
				PP_GamePlayDatas.mGameEndLogData.special_ball_2 = 2;
			} else if(PP_GamePlayDatas.mGameEndLogData.special_ball_3==0){
				PP_GamePlayDatas.mGameEndLogData.special_ball_3 = 2;
			} else if(PP_GamePlayDatas.mGameEndLogData.special_ball_4==0){
				PP_GamePlayDatas.mGameEndLogData.special_ball_4 = 2;
			}
			// Both move totals grow by 5, matching the five Add1Moves calls in Run_ExtraMoves;
			// bonus moves add no such totals here.
			PP_GamePlayDatas.mGameEndLogData.total_move_s = PP_GamePlayDatas.mGameEndLogData.total_move_s + 5;
			PP_GamePlayDatas.mGameEndLogData.total_move_m = PP_GamePlayDatas.mGameEndLogData.total_move_m + 5;
			PP_GamePlayDatas.Is_Item_ExtraMoves = false;
			Run_ExtraMoves();
		}
		if(PP_GamePlayDatas.Is_Item_DoublePoints){
			if(PP_GamePlayDatas.mGameEndLogData.special_ball_1 == 0){
				PP_GamePlayDatas.mGameEndLogData.special_ball_1 = 3;
			} else if(PP_GamePlayDatas.mGameEndLogData.special_ball_2==0){
				PP_GamePlayDatas.mGameEndLogData.special_ball_2 = 3;
			} else if(PP_GamePlayDatas.mGameEndLogData.special_ball_3==0){
				PP_GamePlayDatas.mGameEndLogData.special_ball_3 = 3;
			} else if(PP_GamePlayDatas.mGameEndLogData.special_ball_4==0){
				PP_GamePlayDatas.mGameEndLogData.special_ball_4 = 3;
			}
			PP_GamePlayDatas.Is_Item_DoublePoints = false;
			mPP_GameScoreManager.DoublePoint = 2;
		} else {
			mPP_GameScoreManager.DoublePoint = 1;
		}
		if(PP_GamePlayDatas.Is_Item_BonusMoves){
			if(PP_GamePlayDatas.mGameEndLogData.special_ball_1==0){
				PP_GamePlayDatas.mGameEndLogData.special_ball_1 = 4;
			} else if(PP_GamePlayDatas.mGameEndLogData.special_ball_2==0){
				PP_GamePlayDatas.mGameEndLogData.special_ball_2 = 4;
			} else if(PP_GamePlayDatas.mGameEndLogData.special_ball_3==0){
				PP_GamePlayDatas.mGameEndLogData.special_ball_3 = 4;
			} else if(PP_GamePlayDatas.mGameEndLogData.special_ball_4==0){
				PP_GamePlayDatas.mGameEndLogData.special_ball_4 = 4;
			}
			PP_GamePlayDatas.Is_Item_BonusMoves = false;
			Run_BonusMoves();
		}
	}
	private void Run_MaggicPudding(){
		mPP_MagicPuddingManager.ChangeMagicPuddingForPassive(2);
	}
	/// <summary>
	/// Five single-move calls give the same +5 recorded in the log totals.
	/// </summary>
	private void Run_ExtraMoves(){
		mPP_GameMoveManager.Add1Moves();
		mPP_GameMoveManager.Add1Moves();
		mPP_GameMoveManager.Add1Moves();
		mPP_GameMoveManager.Add1Moves();
		mPP_GameMoveManager.Add1Moves();
	}
	/// <summary>
	/// Adds two moves, then decrements the stored count of the item whose iid is "4", stopping at
	/// the first match. The count is a string parsed with Convert.ToInt32 and floored at zero, so
	/// "3" becomes "2" and "0" stays "0"; a non-numeric string throws FormatException.
	/// </summary>
	private void Run_BonusMoves(){
		mPP_GameMoveManager.Add1Moves();
		mPP_GameMoveManager.Add1Moves();
		for(int i=0; i<PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs.Length; i++){
			PP_ITEM mm = PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs[i];
			if(mm.iid.Equals("4")){
				int count = System.Convert.ToInt32(mm.leftCount);
				if(count>0){
					count--;
				}
				mm.leftCount = ""+count;
				break;
			}
		}
	}
}
