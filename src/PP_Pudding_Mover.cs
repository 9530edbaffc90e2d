/*
 * Settles the board after a move by animating falls, diagonal slides, warps and new spawns, then
 * runs the per-turn effects and the clear or fail checks. MovePudding checks its guards, resets
 * the per-cascade flags and starts MovePudding_Coroutine. That coroutine steps a state machine
 * (MoveDown, WarpDown, MoveDiagonal, AddPudding) until it reaches None, then runs the other
 * managers' coroutines one after another. Every tween uses HOTween with TweenComplete as its
 * callback, which clears isTween on the destination tile. The grid data is moved through
 * mPP_RotatorManager.ChangePuddingData. While moveIDList holds any ID, no cascade can start.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class PP_Pudding_Mover : MonoBehaviour
{
	/// <summary>
	/// Collaborators used by the coroutine. The only one this class fills itself is
	/// mTutorialChecker, which Start looks up by object name when it is empty.
	/// </summary>
	public PP_GamePlay_ChameleonManager mPP_GamePlay_ChameleonManager;
	public PP_Pudding_Checker mPP_Pudding_Checker;
	public PP_GamePuddingSetter mPP_GamePuddingSetter;
	public PP_MagicPuddingManager mPP_MagicPuddingManager;
	public PP_GameClearManager mPP_GameClearManager;
	public PP_GamePlay_BringDownManager mPP_GamePlay_BringDownManager;
	public PP_GamePlay_BacteriaManager mPP_GamePlay_BacteriaManager;
	public PP_GamePlay_TimeBombManager mPP_GamePlay_TimeBombManager;
	public PP_GamePlay_PumpkinManager mPP_GamePlay_PumpkinManager;
	public PP_GamePlay_InkManager mPP_GamePlay_InkManager;
	public PP_GamePlay_BacteriaFactory mPP_GamePlay_BacteriaFactory;
	public PP_GamePlay_NinjaManager mPP_GamePlay_NinjaManager;

	public PP_UndoManager mPP_UndoManager;
	public PP_ThrowAnimManager mPP_ThrowAnimManager;
	public PP_RotatorManager mPP_RotatorManager;
	public PP_PuddingDragManager DragManagerScript;
	public PP_BT_Itm_question mPP_BT_Itm_question;
	public bool IsItemUseForActiveItem;
	public PP_Pudding_Destroyer mPP_Pudding_Destroyer;
	public bool IsDestroyMagicPuddings = true;
	public TutorialChecker mTutorialChecker;
	public GhostManager mGhostManager;
	public TimePuddingManager mTimePuddingManager;
	public ButterFlyManager mButterFlyManager;
	public SnowBombManager mSnowBombManager;
	/// <summary>
	/// Cleared before the time-pudding check. When it is true, the clear, no-match and fail
	/// processing at the end of the coroutine is skipped.
	/// </summary>
	private bool isGameFail = false;
	/// <summary>
	/// Tween durations in seconds. moveTime_Down is used for falls, warp exits and spawns, and
	/// moveTime_LeftRight for diagonal slides.
	/// </summary>
	public float moveTime_Down = 0.1f;
	public float moveTime_LeftRight = 0.1f;
	//current move settings
	private List<string> moveIDList; // add DragItem ID
	/// <summary>
	/// The phase that the next loop pass runs. None ends the loop.
	/// </summary>
	private MoveType currentMoveType;
	private enum MoveType
	{
		None = 0,
		MoveDown,
		WarpDown,
		MoveDiagonal,
		AddPudding,
	}
	/// <summary>
	/// These record whether the most recent pass of each phase moved anything. They persist across
	/// phases so that the next phase can react to what another phase did.
	/// </summary>
	private bool isMoveDown = false;
	private bool isMoveDiagonal = false;
	private bool isAddPudding = false;
	/// <summary>
	/// Counts consecutive diagonal or add passes in which nothing moved. It is reset to 0 while the
	/// checker reports tweens in progress. When nothing moves, the passes go MoveDiagonal(1),
	/// AddPudding(2), MoveDiagonal(3), AddPudding(4), MoveDiagonal(5), and the fifth sets the phase
	/// to None.
	/// </summary>
	private int NoMoveCount = 0;
	/// <summary>
	/// One-shot guards that MovePudding clears. They let each special action run at most once per
	/// cascade, even though ResetMoveState restarts the loop after it. Ninja and time bomb rely on
	/// their managers' IsCheck flags instead.
	/// </summary>
	private bool IsCheckRotatorPudding;
	private bool IsCheckGhost;
	private bool IsCheckMagicPuddingMove;
	private bool IsButterFly;
	private bool IsCannon;
	private bool IsSpiderAct;
	/// <summary>
	/// Decides, for a single spawn, whether the last new piece may become a BRING piece. A WARP_OUT
	/// tile found in its column clears it.
	/// </summary>
	private bool IsBringDown;
	/// <summary>
	/// Cleared at the start of every loop pass. It collects BRING pieces that are sitting on
	/// bring-down points.
	/// </summary>
	private List<PP_Data_Pudding> bringDownList = new List<PP_Data_Pudding>();
	/// <summary>
	/// Sends the loop back to MoveDown with the movement flags and counter cleared, so that the
	/// board is rescanned after a special action changes it. The one-shot guards are left as they
	/// are, so the same action is not repeated.
	/// </summary>
	private void ResetMoveState()
	{
		this.currentMoveType = PP_Pudding_Mover.MoveType.MoveDown;
		this.isMoveDown = false;
		this.isMoveDiagonal = false;
		this.isAddPudding = false;
		this.NoMoveCount = 0;
	}
	public void Start()
	{
		if (null == mTutorialChecker)
		{
			mTutorialChecker = GameObject.Find("TutorialChecker").GetComponent<TutorialChecker>();
		}
	}
	/// <summary>
	/// Called on each start of play to empty the move IDs and to allow magic pudding destruction
	/// again.
	/// </summary>
	public void Managed_Start()
	{
		ResetMoveID();
		IsDestroyMagicPuddings = true;
	}
	/// <summary>
	/// Also sets the global touch type back to Normal. The list is reused rather than replaced.
	/// </summary>
	public void ResetMoveID()
	{
		GamePlayDatas.TouchType = DefType.TP_TouchType.Normal;
		if (null == moveIDList)
		{
			moveIDList = new List<string>();
		}
		else
		{
			moveIDList.Clear();
		}
	}
	public void AddMoveID(string name)
	{
		moveIDList.Add(name);
	}
	/// <summary>
	/// List.Remove drops only the first matching entry, so a name added twice needs two removals
	/// before IsMove becomes true.
	/// </summary>
	public void RemoveMoveID(string name)
	{
		moveIDList.Remove(name);
	}
	/// <summary>
	/// True only when no move IDs are registered.
	/// </summary>
	public bool IsMove()
	{
		bool isMove = true;
		if (moveIDList.Count > 0)
		{
			isMove = false;
		}
		return isMove;
	}
	/// <summary>
	/// Set to false by MovePudding and set back to true only at the end of the coroutine, so items
	/// are unavailable for the whole cascade.
	/// </summary>
	public bool AllowUseItem = true;
	/// <summary>
	/// Entry point for a cascade. Each guard below returns without starting it: the ninja and
	/// time-bomb flags are consumed once, so the next call goes ahead.
	/// </summary>
	public void MovePudding()
	{
		if (IsMove() == false)
		{
			return;
		}

		if (mPP_GamePlay_NinjaManager.isLoopForAllDestroyPudding == true)
		{
			mPP_GamePlay_NinjaManager.isLoopForAllDestroyPudding = false;
			return;
		}

		// If the cannon logic is unfinished, this call only completes the cannon turn. The cascade
		// waits for a later call.
		if (PP_GamePlay.Instance().mCannonManager.isLogicComplete == false)
		{
			PP_GamePlay.Instance().mCannonManager.AttackCannon_Turn3_Complete();
			return;
		}
		
		if (mPP_GamePlay_TimeBombManager.isLoopForAllDestroyPudding == true)
		{
			mPP_GamePlay_TimeBombManager.isLoopForAllDestroyPudding = false;
			return;
		}
		
		// Resets the per-cascade state before the coroutine reads it. The phase always starts at
		// MoveDown.
		NoMoveCount = 0;
		isMoveDown = false;
		isMoveDiagonal = false;
		isAddPudding = false;
		currentMoveType = MoveType.MoveDown;
		mPP_GamePlay_TimeBombManager.IsCheck = false;
		mPP_GamePlay_NinjaManager.IsCheck = false;
		IsCheckRotatorPudding = false;
		IsCheckGhost = false;
		IsButterFly = false;
		IsCannon = false;
		IsSpiderAct = false;
		IsCheckMagicPuddingMove = false;
		AllowUseItem = false;
		StartCoroutine("MovePudding_Coroutine");
	}

	private void CheckIceCream()
	{
	}

	#region Warp
	/// <summary>
	/// Finishes warps started by ChangeWarpPudding. Each flagged tile's object, which was placed
	/// offset at z -5, is tweened to its own tile position. The flag is cleared so that the same
	/// piece is not tweened twice.
	/// </summary>
	private void TweenWarpOut()
	{
		for (int i = 0; i < PP_GamePlayDatas.PuddingTile.GetLength(0); i++)
		{
			for (int j = 0; j < PP_GamePlayDatas.PuddingTile.GetLength(1); j++)
			{
				if (PP_GamePlayDatas.PuddingTile[i, j].isWarpHole)
				{
					if (null != PP_GamePlayDatas.PuddingTile[i, j].PuddingGameObject)
					{
						TweenParms tweenParams = new TweenParms();
						tweenParams.Prop("localPosition", PP_Utils.GetPos(i, j));
						tweenParams.OnComplete(TweenComplete, i, j, true);
						tweenParams.Ease(EaseType.Linear);
						
						HOTween.To(PP_GamePlayDatas.PuddingTile[i, j].PuddingGameObject.transform, moveTime_Down, tweenParams);
						
						PP_GamePlayDatas.PuddingTile[i, j].isTween = true;
						PP_GamePlayDatas.PuddingTile[i, j].isWarpHole = false;
					}
				}
			}
		}
	}
	#endregion

	private IEnumerator MovePudding_Coroutine()
	{
		// On these tutorial steps the next tutorial page is shown before the board starts moving.
		if (TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.Tutorial001_1
		    || TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.Tutorial001_2
		    || TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.Tutorial002_10
		    || TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.Tutorial005_1
		    || TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.Tutorial007_1
		    || TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.Tutorial011_1
		    || TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.Tutorial020_1
		    || TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.Tutorial024_1
		    || TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.Tutorial071_1
		    || TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.Tutorial101_1)
		{
			mTutorialChecker.FirstOrNextShowTutorial();
		}

		// Each pass runs exactly one phase, optionally handles bring-down pieces and special
		// actions, and then waits 0.025 seconds.
		do
		{
			bringDownList.Clear();
			if (currentMoveType == MoveType.MoveDown)
			{
				// The foreach breaks after the first entry whose source tile has an object, so at
				// most one ice-cream piece moves per pass. The tween targets the source transform
				// before ChangePuddingData moves the tile data to the destination.
				List<PP_Data_Move> mList_IceCreamDown = mPP_Pudding_Checker.CheckMoveIceCreamDown();
				if (mList_IceCreamDown != null)
				{
					foreach (PP_Data_Move data in mList_IceCreamDown)
					{
						if (null != PP_GamePlayDatas.PuddingTile[data.srcPosX, data.srcPosY].PuddingGameObject)
						{
							isMoveDown = true;
							TweenParms tweenParams = new TweenParms();
							tweenParams.Prop("localPosition", PP_Utils.GetPos(data.dstPosX, data.dstPosY));
							tweenParams.OnComplete(TweenComplete, data.dstPosX, data.dstPosY, true);
							tweenParams.Ease(EaseType.Linear);
							
							HOTween.To(PP_GamePlayDatas.PuddingTile[data.srcPosX, data.srcPosY].PuddingGameObject.transform, moveTime_Down, tweenParams);
							
							mPP_RotatorManager.ChangePuddingData(data.srcPosX, data.srcPosY, data.dstPosX, data.dstPosY);
							
							PP_GamePlayDatas.PuddingTile[data.dstPosX, data.dstPosY].isTween = true;
							break;
						}
					}
				}
				// A non-null list means falls happened. Clearing isWarpHole on each destination
				// keeps TweenWarpOut from tweening an object that this fall already animates.
				List<PP_Data_Move> mList = mPP_Pudding_Checker.CheckMoveDown();

				if (mList != null)
				{
					isMoveDown = true;
					foreach (PP_Data_Move data in mList)
					{
						TweenParms tweenParams = new TweenParms();
						tweenParams.Prop("localPosition", PP_Utils.GetPos(data.dstPosX, data.dstPosY));
						tweenParams.OnComplete(TweenComplete, data.dstPosX, data.dstPosY, true);
						tweenParams.Ease(EaseType.Linear);
						
						HOTween.To(PP_GamePlayDatas.PuddingTile[data.srcPosX, data.srcPosY].PuddingGameObject.transform, moveTime_Down, tweenParams);
						
						mPP_RotatorManager.ChangePuddingData(data.srcPosX, data.srcPosY, data.dstPosX, data.dstPosY);
						
						PP_GamePlayDatas.PuddingTile[data.dstPosX, data.dstPosY].isTween = true;
						PP_GamePlayDatas.PuddingTile[data.dstPosX, data.dstPosY].isWarpHole = false;
					}
				}
				else if (mList_IceCreamDown == null)
				{
					isMoveDown = false;
				}
				
				if (PP_GamePlayDatas.IsWarpHole)
				{
					TweenWarpOut();
				}
				
				// Example: with nothing falling and warp holes on the level, the next phase is
				// WarpDown. Without warp holes, it is AddPudding if the last diagonal pass moved
				// something, otherwise MoveDiagonal.
				if (isMoveDown)
				{
					currentMoveType = MoveType.MoveDown;
				}
				else if (isMoveDiagonal)
				{
					if (PP_GamePlayDatas.IsWarpHole)
					{
						currentMoveType = MoveType.WarpDown;
					}
					else
					{
						currentMoveType = MoveType.AddPudding;
					}
				}
				else if (!isMoveDiagonal)
				{
					if (PP_GamePlayDatas.IsWarpHole)
					{
						currentMoveType = MoveType.WarpDown;
					}
					else
					{
						currentMoveType = MoveType.MoveDiagonal;
					}
				}
			}
			else if (currentMoveType == MoveType.WarpDown)
			{
				// A warp that happened, or is still tweening, sends the loop back to MoveDown so
				// that the warped piece can keep falling.
				if (CheckWarpMove())
				{
					currentMoveType = MoveType.MoveDown;
				}
				else if (isMoveDiagonal)
				{
					currentMoveType = MoveType.AddPudding;
				}
				else if (!isMoveDiagonal)
				{
					currentMoveType = MoveType.MoveDiagonal;
				}
			}
			else if (currentMoveType == MoveType.MoveDiagonal)
			{
				// The same tween and data swap as the falls, but using the left/right duration.
				List<PP_Data_Move> mList = mPP_Pudding_Checker.CheckMoveDiagonal();
				
				if (mList != null)
				{
					isMoveDiagonal = true;
					foreach (PP_Data_Move data in mList)
					{
						TweenParms tweenParams = new TweenParms();
						tweenParams.Prop("localPosition", PP_Utils.GetPos(data.dstPosX, data.dstPosY));
						tweenParams.OnComplete(TweenComplete, data.dstPosX, data.dstPosY, true);
						tweenParams.Ease(EaseType.Linear);
						
						HOTween.To(PP_GamePlayDatas.PuddingTile[data.srcPosX, data.srcPosY].PuddingGameObject.transform, moveTime_LeftRight, tweenParams);
						
						mPP_RotatorManager.ChangePuddingData(data.srcPosX, data.srcPosY, data.dstPosX, data.dstPosY);
						
						PP_GamePlayDatas.PuddingTile[data.dstPosX, data.dstPosY].isTween = true;
					}
				}
				else
				{
					isMoveDiagonal = false;
				}
				
				// Movement from either this phase or the last add pass resets the idle count.
				if (isMoveDiagonal == false && isAddPudding == false)
				{
					NoMoveCount++;
				}
				else
				{
					NoMoveCount = 0;
				}
				
				// Pieces still tweening count as activity, so the loop cannot reach None
				// mid-animation.
				if (mPP_Pudding_Checker.IsTween == true)
				{
					NoMoveCount = 0;
				}
				
				// A successful slide goes back to MoveDown. Otherwise the loop tries spawning.
				if (NoMoveCount >= 5)
				{
					currentMoveType = MoveType.None;
				}
				else if (isMoveDiagonal)
				{
					currentMoveType = MoveType.MoveDown;
				}
				else
				{
					currentMoveType = MoveType.AddPudding;
				}
			}
			else if (currentMoveType == MoveType.AddPudding)
			{
				IsBringDown = true;
				// For each entry, the piece is created at the destination tile, its object is
				// moved to the source position, and it is tweened down into place.
				List<PP_Data_Move> mList = mPP_Pudding_Checker.CheckAddPudding();

				if (mList != null && mList.Count > 0)
				{
					isAddPudding = true;
					int count = 0;
					foreach (PP_Data_Move data in mList)
					{
						count++;
						// Only the last spawn of a pass can become BRING. Example: target 3,
						// current 1, so 2 remain. With BringDownCount 1, both 1 <= 1 and 1 < 2
						// hold, so the piece is BRING unless the column has a WARP_OUT tile.
						// BringDownCount then becomes 2, which blocks further BRING pieces.
						if (count == mList.Count)
						{
							if (PP_GamePlayDatas.BringDownCount <= 1 && mPP_GameClearManager.CurrentBringTargetCount < mPP_GameClearManager.ClearTargetBringCount)
							{
								if (PP_GamePlayDatas.BringDownCount < (mPP_GameClearManager.ClearTargetBringCount - mPP_GameClearManager.CurrentBringTargetCount))
								{
									// Scans the destination column from dstPosY to the last index.
									for (int i = data.dstPosY; i < PP_GamePlayDatas.ExternalTile.GetLength(1); i++)
									{
										if (PP_GamePlayDatas.ExternalTile[data.dstPosX, i].Pudding_BG_Type == PP_DefType.PUDDING_BG_TYPE.WARP_OUT)
										{
											IsBringDown = false;
											break;
										}
									}
									
									if (IsBringDown == true)
									{
										PP_GamePlayDatas.BringDownCount++;
										mPP_GamePuddingSetter.MakePudding(data.dstPosX, data.dstPosY, PP_DefType.PUDDING_TYPE.BRING);
										
										PP_GamePlayDatas.PuddingTile[data.dstPosX, data.dstPosY].PuddingGameObject.transform.localPosition = PP_Utils.GetPos(data.srcPosX, data.srcPosY);
										
										TweenParms tweenParams = new TweenParms();
										tweenParams.Prop("localPosition", PP_Utils.GetPos(data.dstPosX, data.dstPosY));
										tweenParams.OnComplete(TweenComplete, data.dstPosX, data.dstPosY, true);
										tweenParams.Ease(EaseType.Linear);
										HOTween.To(PP_GamePlayDatas.PuddingTile[data.dstPosX, data.dstPosY].PuddingGameObject.transform, moveTime_Down, tweenParams);
										
										PP_GamePlayDatas.PuddingTile[data.dstPosX, data.dstPosY].isTween = true;
									}
									else
									{
										mPP_GamePuddingSetter.MakePudding(data.dstPosX, data.dstPosY, PP_DefType.PUDDING_TYPE.NORMAL);
										PP_GamePlayDatas.PuddingTile[data.dstPosX, data.dstPosY].PuddingGameObject.transform.localPosition = PP_Utils.GetPos(data.srcPosX, data.srcPosY);
										
										TweenParms tweenParams = new TweenParms();
										tweenParams.Prop("localPosition", PP_Utils.GetPos(data.dstPosX, data.dstPosY));
										tweenParams.OnComplete(TweenComplete, data.dstPosX, data.dstPosY, true);
										tweenParams.Ease(EaseType.Linear);
										HOTween.To(PP_GamePlayDatas.PuddingTile[data.dstPosX, data.dstPosY].PuddingGameObject.transform, moveTime_Down, tweenParams);
										
										PP_GamePlayDatas.PuddingTile[data.dstPosX, data.dstPosY].isTween = true;
									}
								}
								else
								{
									mPP_GamePuddingSetter.MakePudding(data.dstPosX, data.dstPosY, PP_DefType.PUDDING_TYPE.NORMAL);
									PP_GamePlayDatas.PuddingTile[data.dstPosX, data.dstPosY].PuddingGameObject.transform.localPosition = PP_Utils.GetPos(data.srcPosX, data.srcPosY);
									
									TweenParms tweenParams = new TweenParms();
									tweenParams.Prop("localPosition", PP_Utils.GetPos(data.dstPosX, data.dstPosY));
									tweenParams.OnComplete(TweenComplete, data.dstPosX, data.dstPosY, true);
									tweenParams.Ease(EaseType.Linear);
									HOTween.To(PP_GamePlayDatas.PuddingTile[data.dstPosX, data.dstPosY].PuddingGameObject.transform, moveTime_Down, tweenParams);
									
									PP_GamePlayDatas.PuddingTile[data.dstPosX, data.dstPosY].isTween = true;
								}
							}
							else
							{
								mPP_GamePuddingSetter.MakePudding(data.dstPosX, data.dstPosY, PP_DefType.PUDDING_TYPE.NORMAL);
								PP_GamePlayDatas.PuddingTile[data.dstPosX, data.dstPosY].PuddingGameObject.transform.localPosition = PP_Utils.GetPos(data.srcPosX, data.srcPosY);
								
								TweenParms tweenParams = new TweenParms();
								tweenParams.Prop("localPosition", PP_Utils.GetPos(data.dstPosX, data.dstPosY));
								tweenParams.OnComplete(TweenComplete, data.dstPosX, data.dstPosY, true);
								tweenParams.Ease(EaseType.Linear);
								HOTween.To(PP_GamePlayDatas.PuddingTile[data.dstPosX, data.dstPosY].PuddingGameObject.transform, moveTime_Down, tweenParams);
								
								PP_GamePlayDatas.PuddingTile[data.dstPosX, data.dstPosY].isTween = true;
							}
						}
						else
						{
							mPP_GamePuddingSetter.MakePudding(data.dstPosX, data.dstPosY, PP_DefType.PUDDING_TYPE.NORMAL);
							PP_GamePlayDatas.PuddingTile[data.dstPosX, data.dstPosY].PuddingGameObject.transform.localPosition = PP_Utils.GetPos(data.srcPosX, data.srcPosY);
							
							TweenParms tweenParams = new TweenParms();
							tweenParams.Prop("localPosition", PP_Utils.GetPos(data.dstPosX, data.dstPosY));
							tweenParams.OnComplete(TweenComplete, data.dstPosX, data.dstPosY, true);
							tweenParams.Ease(EaseType.Linear);
							HOTween.To(PP_GamePlayDatas.PuddingTile[data.dstPosX, data.dstPosY].PuddingGameObject.transform, moveTime_Down, tweenParams);
							
							PP_GamePlayDatas.PuddingTile[data.dstPosX, data.dstPosY].isTween = true;
						}
					}
				}
				else
				{
					isAddPudding = false;
				}
				
				if (isMoveDiagonal == false && isAddPudding == false)
				{
					NoMoveCount++;
				}
				else
				{
					NoMoveCount = 0;
				}
				
				if (mPP_Pudding_Checker.IsTween == true)
				{
					NoMoveCount = 0;
				}
				
				// After a spawn, the next phase is MoveDiagonal in both branches unless the idle
				// limit has been reached.
				if (NoMoveCount >= 5)
				{
					currentMoveType = MoveType.None;
				}
				else if (isAddPudding)
				{
					currentMoveType = MoveType.MoveDiagonal;
				}
				else
				{
					currentMoveType = MoveType.MoveDiagonal;
				}
			}
			
			// ExternalTile is indexed with PuddingTile's bounds, so both grids must share those
			// dimensions.
			if (mPP_GameClearManager.ClearTargetBring)
			{
				for (int i = 0; i < PP_GamePlayDatas.PuddingTile.GetLength(0); i++)
				{
					for (int j = 0; j < PP_GamePlayDatas.PuddingTile.GetLength(1); j++)
					{
						if (PP_GamePlayDatas.ExternalTile[i, j].IsBringDownPoint)
						{
							if (PP_GamePlayDatas.PuddingTile[i, j].PuddingType == PP_DefType.PUDDING_TYPE.BRING)
							{
								PP_Data_Pudding data = new PP_Data_Pudding();
								data.PosX = i;
								data.PosY = j;
								bringDownList.Add(data);
							}
						}
					}
				}

				// Waits 0.4 seconds, then handles each point with a 0.1 second gap. Two pieces
				// take 0.6 seconds in all. The loop then restarts at MoveDown, because the board
				// has changed.
				if (bringDownList.Count > 0)
				{
					yield return new WaitForSeconds(0.4f);
					foreach (PP_Data_Pudding bringData in bringDownList)
					{
						mPP_GamePlay_BringDownManager.CheckBringDownPoint(bringData.PosX, bringData.PosY);
						yield return new WaitForSeconds(0.1f);
					}
					
					NoMoveCount = 0;
					isMoveDown = false;
					isMoveDiagonal = false;
					isAddPudding = false;
					currentMoveType = MoveType.MoveDown;
				}
			}
			
			// Even when idle, a pending warp move restarts the falls.
			if ((currentMoveType == MoveType.None) && PP_GamePlayDatas.IsWarpHole && CheckWarpMove())
			{
				currentMoveType = MoveType.MoveDown;
			}
			
			// Special actions run only at rest, in this order: magic, spider, ninja, cannon, time
			// bomb, rotator, ghost, butterfly. Those that call ResetMoveState, or that set
			// MoveDown for the rotator, keep the loop running so that their results can settle.
			if (currentMoveType == MoveType.None)
			{
				if (!IsCheckMagicPuddingMove)
				{
					IsCheckMagicPuddingMove = true;
					// Magic pudding does not change the phase. If nothing after it restarts the
					// loop, the loop ends after it.
					yield return StartCoroutine(mPP_MagicPuddingManager.ExcuteMagicPudding_Coroutine());
				}
				
				if (mPP_GameClearManager.IsParadePudding == false && IsItemUseForActiveItem == false && Singleton<SpiderManager>.Instance.ExistSpider() == true && !IsSpiderAct)
				{
					IsSpiderAct = true;
					ResetMoveState();
					yield return StartCoroutine(Singleton<SpiderManager>.Instance.ChangeState());
				}
				
				// Guarded by the ninja manager's IsCheck, which MovePudding cleared. The state is
				// reset only after the coroutine finishes.
				if (mPP_GameClearManager.IsParadePudding == false && IsItemUseForActiveItem == false && PP_GamePlayDatas.NinjaPuddingCount > 0 && mPP_GamePlay_NinjaManager.IsCheck == false)
				{
					yield return StartCoroutine(mPP_GamePlay_NinjaManager.CheckAroundNinja());
					ResetMoveState();
				}
				
				if (mPP_GameClearManager.IsParadePudding == false && IsItemUseForActiveItem == false)
				{
					// Runs AddTurn once per cascade when a cannon of either kind checked here
					// exists.
					if (PP_GamePlay.Instance().mCannonManager.ExsistCannon(2) == true || PP_GamePlay.Instance().mCannonManager.ExsistCannon(3) == true)
					{
						if (IsCannon == false)
						{
							IsCannon = true;
							ResetMoveState();
							yield return StartCoroutine(PP_GamePlay.Instance().mCannonManager.AddTurn());
						}
					}
				}
				
				if (mPP_GameClearManager.IsParadePudding == false && IsItemUseForActiveItem == false && PP_GamePlayDatas.TimeBombPuddingCount > 0 && mPP_GamePlay_TimeBombManager.IsCheck == false)
				{
					ResetMoveState();
					yield return StartCoroutine(mPP_GamePlay_TimeBombManager.CheckTimeBomb());
				}
				
				
				// Sets MoveDown but keeps the movement flags and counter, unlike ResetMoveState.
				if (mPP_GameClearManager.IsParadePudding == false && IsItemUseForActiveItem == false && PP_GamePlayDatas.RotatorPuddingCount > 0 && !IsCheckRotatorPudding)
				{
					IsCheckRotatorPudding = true;
					currentMoveType = MoveType.MoveDown;
					yield return StartCoroutine(mPP_RotatorManager.MoveEffect_Rotator());
				}
				
				if (mPP_GameClearManager.IsParadePudding == false && IsItemUseForActiveItem == false && PP_GamePlayDatas.GhostCount > 0 && !IsCheckGhost)
				{
					IsCheckGhost = true;
					ResetMoveState();
					yield return StartCoroutine(mGhostManager.MoveGhost());
				}
				
				if (mPP_GameClearManager.IsParadePudding == false && IsItemUseForActiveItem == false && PP_GamePlayDatas.ButterFlyCount > 0 && !IsButterFly)
				{
					IsButterFly = true;
					ResetMoveState();
					yield return StartCoroutine(mButterFlyManager.MoveButterFly());
				}
			}
			
			yield return new WaitForSeconds(0.025f);
		} while (currentMoveType != MoveType.None);
		
		if (currentMoveType == MoveType.None)
		{
			// The end-of-turn effects below run once, after the board has settled. Most of them
			// are skipped during the parade or while an active item is in use.
			if (mPP_GameClearManager.IsParadePudding == false && mPP_GamePlay_PumpkinManager.IsCheck == true)
			{
				yield return StartCoroutine(mPP_GamePlay_PumpkinManager.StartPumpkinAction());
			}
			
			yield return new WaitForSeconds(0.025f);
		}
		
		if (mPP_GameClearManager.IsParadePudding == false && IsItemUseForActiveItem == false && PP_GamePlayDatas.BacteriaPuddingCount > 0)
		{
			yield return StartCoroutine(mPP_GamePlay_BacteriaManager.CheckEffectBacteria());
		}
		
		if (mPP_GameClearManager.IsParadePudding == false && IsItemUseForActiveItem == false)
		{
			if (PP_GamePlayDatas.BacteriaFactoryPuddingCount > 0)
			{
				yield return StartCoroutine(mPP_GamePlay_BacteriaFactory.CheckBacteriaFactory());
			}
			// Set true whenever there is no parade or active item, whether or not a factory ran.
			// It is set true again during cleanup.
			mPP_GamePlay_BacteriaManager.IsChange = true;
		}
		
		if (mPP_GameClearManager.IsParadePudding == false && mPP_GamePlay_InkManager.IsCheck == true)
		{
			yield return StartCoroutine(mPP_GamePlay_InkManager.StartInkAction());
		}
		
		if (mPP_GameClearManager.IsParadePudding == false && IsItemUseForActiveItem == false && PP_GamePlayDatas.ChameleonPuddingCount > 0)
		{
			yield return StartCoroutine(mPP_GamePlay_ChameleonManager.ChangeChameleonPudding());
		}
		
		if (SnowBombManager.IsSnowBombStage == true && mPP_GameClearManager.IsParadePudding == false)
		{
			yield return StartCoroutine(mSnowBombManager.AddCountSnowBomb());
		}
		isGameFail = false;
		// The time pudding advances only after a Normal destroy. The game-over check runs only
		// while moves remain.
		if (mPP_GameClearManager.IsParadePudding == false && IsItemUseForActiveItem == false && PP_GamePlayDatas.TimePudding_Current_PuddingCount > 0)
		{
			if (mPP_Pudding_Destroyer.DestroyExType == PP_Pudding_Destroyer.DestroyExTypeDef.Normal)
			{
				mTimePuddingManager.NextTimePudding();
			}
			
			if (mPP_GameClearManager.mPP_GameMoveManager.GetCurrentMoves() > 0)
			{
				isGameFail = mTimePuddingManager.CheckGameOver();
			}
		}
		
		if (isGameFail == false)
		{
			// CheckGameClear is called twice. The first call adds the "GameClear" touch entry. The
			// second, made after the no-match handling, picks the clear or fail process.
			if (mPP_GameClearManager.CheckGameClear())
			{
				PP_PuddingTouchManager.AddTouch("GameClear");
			}
			
			if (mPP_Pudding_Checker.CheckNoMatchPudding() == true)
			{
				mPP_GameClearManager.ExcuteFailProcess_NoMatch();
			}
			
			if (mPP_GameClearManager.CheckGameClear())
			{
				mPP_GameClearManager.ExcuteClearProcess();
			}
			else
			{
				mPP_GameClearManager.ExcuteFailProcess();
			}
		}
		// Cleanup that runs after every cascade. It re-enables items and magic destruction, counts
		// the move, resets the destroy type and the item flag, and releases the drag touch entry
		// and the drag manager.
		mPP_BT_Itm_question.ShowItemPer();
		PP_GamePlayDatas.MoveCount++;
		mPP_GamePlay_BacteriaManager.IsChange = true;
		IsDestroyMagicPuddings = true;
		AllowUseItem = true;
		mPP_MagicPuddingManager.ClearMagicStartPointList();
		mSnowBombManager.ResetIsChange();
		PP_PuddingTouchManager.RemoveTouch("PP_PuddingDragManager");
		mPP_Pudding_Destroyer.DestroyExType = PP_Pudding_Destroyer.DestroyExTypeDef.Normal;
		if (IsItemUseForActiveItem)
		{
			IsItemUseForActiveItem = false;
		}
		DragManagerScript.Reset();
	}

	/// <summary>
	/// parms holds the destination X, Y and a landing flag, and every tween in this class passes
	/// true. The landing animation plays only for a valid tile with a PuddingClass. isTween is then
	/// cleared at the same coordinates.
	/// </summary>
	public void TweenComplete(TweenEvent data)
	{
		// The landing animation plays when the flag in parms[2] is set.
		if (data.parms.Length > 2)
		{
			if ((bool)data.parms[2])
			{
				if (PP_GamePlayDatas.IsValidPuddingTilePos((int)data.parms[0], (int)data.parms[1]))
				{
					if (null != PP_GamePlayDatas.PuddingTile[(int)data.parms[0], (int)data.parms[1]].PuddingClass)
					{
						PP_GamePlayDatas.PuddingTile[(int)data.parms[0], (int)data.parms[1]].PuddingClass.PlayAnim_PuddingDown();
					}
				}
			}
		}

		if (data.parms.Length > 2)
		{
			PP_GamePlayDatas.PuddingTile[(int)data.parms[0], (int)data.parms[1]].isTween = false;
		}
	}

	/// <summary>
	/// True when the WARP_IN tile's piece may move and some WARP_OUT tile with the same Warp_ID
	/// holds EMPTY_2. The scan stops at the first match.
	/// </summary>
	private bool IsWarpHole(int posX, int posY)
	{
		bool isWarp = false;
		
		if (PP_GamePlayDatas.ExternalTile[posX, posY].Pudding_BG_Type == PP_DefType.PUDDING_BG_TYPE.WARP_IN)
		{
			if (true == PP_GamePlayDatas.PuddingTile[posX, posY].AllowMove)
			{
				for (int i = 0; i < PP_GamePlayDatas.PuddingTile.GetLength(0); i++)
				{
					for (int j = 0; j < PP_GamePlayDatas.PuddingTile.GetLength(1); j++)
					{
						if (PP_GamePlayDatas.ExternalTile[i, j].Pudding_BG_Type == PP_DefType.PUDDING_BG_TYPE.WARP_OUT)
						{
							if (PP_GamePlayDatas.ExternalTile[i, j].Warp_ID == PP_GamePlayDatas.ExternalTile[posX, posY].Warp_ID)
							{
								if (PP_GamePlayDatas.PuddingTile[i, j].PuddingType == PP_DefType.PUDDING_TYPE.EMPTY_2)
								{
									isWarp = true;
								}
							}
						}
						
						if (isWarp)
						{
							break;
						}
					}
					if (isWarp)
					{
						break;
					}
				}
			}
		}

		return isWarp;
	}

	/// <summary>
	/// For each WARP_IN tile with a movable piece whose paired exit is EMPTY_2, the piece warps if
	/// it is not tweening. If it is still tweening, true is reported so that the loop keeps
	/// waiting.
	/// </summary>
	private bool CheckWarpMove()
	{
		bool isWarpChange = false;

		for (int i = 0; i < PP_GamePlayDatas.PuddingTile.GetLength(0); i++)
		{
			for (int j = 0; j < PP_GamePlayDatas.PuddingTile.GetLength(1); j++)
			{
				if (PP_GamePlayDatas.ExternalTile[i, j].Pudding_BG_Type == PP_DefType.PUDDING_BG_TYPE.WARP_IN)
				{
					if (PP_GamePlayDatas.PuddingTile[i, j].AllowMove)
					{
						if (CheckIsPuddingWarpOut(PP_GamePlayDatas.ExternalTile[i, j].Warp_ID))
						{
							if (PP_GamePlayDatas.PuddingTile[i, j].isTween == false)
							{
								isWarpChange = ChangeWarpPudding(i, j);
							}
							else
							{
								isWarpChange = true;
							}
						}
					}
				}
			}
		}
		return isWarpChange;
	}
	
	/// <summary>
	/// Moves the piece's data to each WARP_OUT tile with the same Warp_ID. The object is placed at
	/// the position for j + 1 with z -5 and flagged isWarpHole, so that TweenWarpOut animates it
	/// into place later. The landing animation is stopped first.
	/// </summary>
	private bool ChangeWarpPudding(int posX, int posY)
	{
		bool isSuccess = false;
		
		for (int i = 0; i < PP_GamePlayDatas.PuddingTile.GetLength(0); i++)
		{
			for (int j = 0; j < PP_GamePlayDatas.PuddingTile.GetLength(1); j++)
			{
				if (PP_GamePlayDatas.ExternalTile[i, j].Pudding_BG_Type == PP_DefType.PUDDING_BG_TYPE.WARP_OUT)
				{
					if (PP_GamePlayDatas.ExternalTile[i, j].Warp_ID == PP_GamePlayDatas.ExternalTile[posX, posY].Warp_ID)
					{
						isSuccess = true;

						PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.StopAnim_PuddingDown();
						mPP_RotatorManager.ChangePuddingData(posX, posY, i, j);

						PP_GamePlayDatas.PuddingTile[i, j].PuddingGameObject.transform.localPosition = PP_Utils.GetPos(i, j + 1) + new Vector3(0, 0, -5);
						
						PP_GamePlayDatas.PuddingTile[i, j].isWarpHole = true;
					}
				}
			}
		}
		
		return isSuccess;
	}
	
	/// <summary>
	/// True if any WARP_OUT tile with this id holds EMPTY_2, meaning the exit can receive a piece.
	/// </summary>
	private bool CheckIsPuddingWarpOut(int id)
	{
		bool found = false;
		
		for (int i = 0; i < PP_GamePlayDatas.PuddingTile.GetLength(0); i++)
		{
			for (int j = 0; j < PP_GamePlayDatas.PuddingTile.GetLength(1); j++)
			{
				if (PP_GamePlayDatas.ExternalTile[i, j].Pudding_BG_Type == PP_DefType.PUDDING_BG_TYPE.WARP_OUT)
				{
					if (PP_GamePlayDatas.ExternalTile[i, j].Warp_ID == id)
					{
						if (PP_GamePlayDatas.PuddingTile[i, j].PuddingType == PP_DefType.PUDDING_TYPE.EMPTY_2)
						{
							found = true;
						}
					}
					if (found)
					{
						break;
					}
				}
			}
			if (found)
			{
				break;
			}
		}
		return found;
	}
}
