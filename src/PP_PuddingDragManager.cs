/*
 * Builds the chain of puddings the player drags over and resolves it when the pointer is released.
 * The touch manager calls SetPuding every frame the pointer is held over a pudding. SetPuding
 * appends adjacent or path-found matching puddings to dragPuddingList, has the line setter draw
 * one line per link, and dims puddings that cannot join; dragging back onto an earlier pudding
 * trims the chain. On release, Reset saves undo state, uses a move and hands a chain of three or
 * more to the destroyer, and discards a shorter one. A five-second idle timer shows match hints;
 * it is stopped when a chain starts and restarted when a chain is resolved.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PP_PuddingDragManager : MonoBehaviour {

	public PP_PuddingLineSetter mPP_PuddingLineSetter;
	public PP_Pudding_Destroyer mPP_Pudding_Destroyer;
	public PP_GameMoveManager mPP_GameMoveManager;
	public PP_Pudding_Checker mPP_Pudding_Checker;
	public PP_MagicPuddingManager mPP_MagicPuddingManager;
	public PP_UndoManager mPP_UndoManager;
	public PP_Pudding_Mover mPP_Pudding_Mover;
	public TutorialChecker mTutorialChecker;
	public PathFindManager mPathFindManager;

	/// <summary>
	/// Ordered from the first pudding touched to the last. The last entry is the one new links
	/// extend from, and its color drives the dimming. No pudding appears twice, because
	/// InsertListPudding skips any pudding already in the list.
	/// </summary>
	public List<PP_Data_Pudding> dragPuddingList = new List<PP_Data_Pudding>(); // 드래그된 푸딩들의 리스트

	/// <summary>
	/// Does nothing while any script holds an entry in the PP_PuddingTouchManager touch list, so a
	/// release during a locked phase is ignored.
	/// </summary>
	public void Reset() { // 푸딩 드래그 리셋
		if(PP_PuddingTouchManager.IsTouch()) {
			return;
		}
		ForceReset();
	}

	/// <summary>
	/// Puddings currently showing a hint. Each idle-timer run replaces this list, and it is emptied
	/// when a chain starts.
	/// </summary>
	private List<PP_Data_Pudding> hintPuddingList = new List<PP_Data_Pudding>();

	private void ForceReset() { // 강제 리셋
		// An empty chain means nothing was dragged, so nothing was dimmed and the running hint
		// timer is left alone.
		if(dragPuddingList.Count == 0) {
			return;
		}
		bool isFirst3 = false;
		// During steps 002_4 to 002_10 of the second tutorial, a chain shorter than seven puddings
		// rolls the tutorial back to 002_4 and marks the chain for discard, so a partial drag
		// restarts the guided path instead of scoring.
		if(TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.Tutorial002_4 
			|| TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.Tutorial002_5 
			|| TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.Tutorial002_6 
			|| TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.Tutorial002_7 
			|| TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.Tutorial002_8 
			|| TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.Tutorial002_9 	
			|| TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.Tutorial002_10) {
			if(dragPuddingList.Count < 7) {
				TutorialChecker.CurrentTutorialState = TutorialChecker.DefTutorialState.Tutorial002_4;
				isFirst3 = true;
			}
		}

		mPP_MagicPuddingManager.ResetGuideLine();
		// This must run before the list is cleared or handed off, because it reads the last
		// chained pudding's color to decide which puddings were dimmed.
		ResetTransparent();
		StartHintIfNoAction();
		// Three or more chained puddings form a scoring match. The touch entry added here makes
		// Reset and SetPuding return early until that entry is removed from the touch list.
		if(dragPuddingList.Count >= 3 && !isFirst3) {
			PP_PuddingTouchManager.AddTouch("PP_PuddingDragManager");
			// The snapshot is taken before the move is spent and the puddings are destroyed, so
			// undo returns the board to its state before this match.
			mPP_UndoManager.SavePuddingTileForUndo();
			if(!mPP_GameMoveManager.UseMoves()) {

			}
			foreach (PP_Data_Pudding item in dragPuddingList) {
				item.PuddingClass.PlayAnim_EllaFen();
			} 
			mPP_Pudding_Destroyer.Destroy_Puddings(dragPuddingList);
		} else {
			// A chain that is too short or was rolled back only plays the release animation and is
			// emptied, with no move used and no undo saved.
			foreach (PP_Data_Pudding item in dragPuddingList) {
				if(item.PuddingClass != null) {
					item.PuddingClass.PlayAnim_EllaFen();
				}
			}
			dragPuddingList.Clear();
		}
		// Link lines are despawned in both branches.
		mPP_PuddingLineSetter.RemoveLine();
	}

	/// <summary>
	/// If the last chained pudding is rainbow-colored, every pudding is made opaque, since any
	/// color may follow it. Otherwise every pudding that is not rainbow-colored and differs in
	/// color from the last one is dimmed to half alpha. The final loop forces every chained pudding
	/// opaque, because a chain through a rainbow pudding can hold several colors. The bacteria
	/// overlay takes the eye's color value.
	/// </summary>
	private void SetTransparent() { // 푸딩 투명화 처리
		if(dragPuddingList.Count > 0) {
			for (int cntX = 0; cntX < PP_GamePlayDatas.PuddingTile.GetLength(0); cntX++) { 
				for (int cntY = 0; cntY < PP_GamePlayDatas.PuddingTile.GetLength(1); cntY++) { 
					if(dragPuddingList[dragPuddingList.Count - 1].PuddingColor == PP_DefType.PUDDING_COLOR.RAINBOW) {
						if(PP_GamePlayDatas.PuddingTile[cntX, cntY].PuddingClass != null) {
							Color color = PP_GamePlayDatas.PuddingTile[cntX, cntY].PuddingClass.Img_Pudding.color;
							Color colorEye = PP_GamePlayDatas.PuddingTile[cntX, cntY].PuddingClass.Img_Eye.color;
							color.a = 1f;
							colorEye.a = 1f;
							PP_GamePlayDatas.PuddingTile[cntX, cntY].PuddingClass.Img_Pudding.color = color;
							PP_GamePlayDatas.PuddingTile[cntX, cntY].PuddingClass.Img_Eye.color = colorEye;
							PP_GamePlayDatas.PuddingTile[cntX, cntY].PuddingClass.Img_Bacteria_2.color = colorEye;
						}
					} else {
						if(PP_GamePlayDatas.PuddingTile[cntX, cntY].PuddingColor != PP_DefType.PUDDING_COLOR.RAINBOW) {
							if(PP_GamePlayDatas.PuddingTile[cntX, cntY].PuddingColor != dragPuddingList[dragPuddingList.Count - 1].PuddingColor) { // 칼라가 다르면
								if(PP_GamePlayDatas.PuddingTile[cntX, cntY].PuddingClass != null) {
									Color color = PP_GamePlayDatas.PuddingTile[cntX, cntY].PuddingClass.Img_Pudding.color;
									Color colorEye = PP_GamePlayDatas.PuddingTile[cntX, cntY].PuddingClass.Img_Eye.color;
									color.a = 0.5f;
									colorEye.a = 0.5f;
									PP_GamePlayDatas.PuddingTile[cntX, cntY].PuddingClass.Img_Pudding.color = color; // 투명하게
									PP_GamePlayDatas.PuddingTile[cntX, cntY].PuddingClass.Img_Eye.color = colorEye;
									PP_GamePlayDatas.PuddingTile[cntX, cntY].PuddingClass.Img_Bacteria_2.color = colorEye;
								}
							}
						}
					}
				}
			}

			foreach (PP_Data_Pudding item in dragPuddingList) {
				
				Color color = item.PuddingClass.Img_Pudding.color;
				Color colorEye = item.PuddingClass.Img_Eye.color;
				color.a = 1f;
				colorEye.a = 1f;
				item.PuddingClass.Img_Pudding.color = color;
				item.PuddingClass.Img_Eye.color = colorEye;
				item.PuddingClass.Img_Bacteria_2.color = colorEye;
			}
		}
	}

	/// <summary>
	/// Undoes SetTransparent using the same color test, so the last chained pudding must still be
	/// the one whose color did the dimming. Puddings that already match that color are left
	/// untouched.
	/// </summary>
	private void ResetTransparent() { // 푸딩 투명화 원상복귀
		if(dragPuddingList.Count > 0) {
			for (int cntX = 0; cntX < PP_GamePlayDatas.PuddingTile.GetLength(0); cntX++) {
				for (int cntY = 0; cntY < PP_GamePlayDatas.PuddingTile.GetLength(1); cntY++) { 
					if(dragPuddingList[dragPuddingList.Count - 1].PuddingColor == PP_DefType.PUDDING_COLOR.RAINBOW) {
						if(PP_GamePlayDatas.PuddingTile[cntX, cntY].PuddingClass != null) {
							Color color = PP_GamePlayDatas.PuddingTile[cntX, cntY].PuddingClass.Img_Pudding.color;
							Color colorEye = PP_GamePlayDatas.PuddingTile[cntX, cntY].PuddingClass.Img_Eye.color;
							color.a = 1f;
							colorEye.a = 1f; 
							PP_GamePlayDatas.PuddingTile[cntX, cntY].PuddingClass.Img_Pudding.color = color; 
							PP_GamePlayDatas.PuddingTile[cntX, cntY].PuddingClass.Img_Eye.color = colorEye;
							PP_GamePlayDatas.PuddingTile[cntX, cntY].PuddingClass.Img_Bacteria_2.color = colorEye;
						}
					} else {
						if(PP_GamePlayDatas.PuddingTile[cntX, cntY].PuddingColor != PP_DefType.PUDDING_COLOR.RAINBOW) {
							if(PP_GamePlayDatas.PuddingTile[cntX, cntY].PuddingColor != dragPuddingList[dragPuddingList.Count - 1].PuddingColor) { // 칼라가 다르면
								if(PP_GamePlayDatas.PuddingTile[cntX, cntY].PuddingClass != null) {
									Color color = PP_GamePlayDatas.PuddingTile[cntX, cntY].PuddingClass.Img_Pudding.color;
									Color colorEye = PP_GamePlayDatas.PuddingTile[cntX, cntY].PuddingClass.Img_Eye.color; 
									color.a = 1f;
									colorEye.a = 1f;
									PP_GamePlayDatas.PuddingTile[cntX, cntY].PuddingClass.Img_Pudding.color = color;
									PP_GamePlayDatas.PuddingTile[cntX, cntY].PuddingClass.Img_Eye.color = colorEye;
									PP_GamePlayDatas.PuddingTile[cntX, cntY].PuddingClass.Img_Bacteria_2.color = colorEye;
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Trims the chain back to currentPudding when the pointer returns onto an earlier chained
	/// pudding. Later entries get their magic status removed, play the release animation and leave
	/// the list; the index steps back after each removal so no entry is skipped. Lines from refPos
	/// onward are despawned, since line i joins entries i and i+1. For example, chain A,B,C,D
	/// trimmed at B (refPos 1) keeps A,B and only the A-B line. Dimming, magic checks and the
	/// chain-length sound are then recomputed.
	/// </summary>
	private void AfterReset(PP_Data_Pudding currentPudding) { // 되돌리기
		bool isTrue = false;
		int refPos = -1;

		for(int cnt = 0; cnt < dragPuddingList.Count; cnt++) {
			PP_Data_Pudding list = dragPuddingList[cnt];
			if(isTrue == true) {
				mPP_MagicPuddingManager.DeleteMagicPuding(list);
				list.PuddingClass.PlayAnim_EllaFen();
				dragPuddingList.Remove(list);

				cnt--;
			}
			if(list.Equals(currentPudding) == true) {
				isTrue = true;
				refPos = cnt;
				// This runs once, at the match; isTrue then sends every later entry down the
				// removal path above.
				mPP_PuddingLineSetter.AfterRemoveLine(refPos);
			}
		}
		SetTransparent();
		mPP_MagicPuddingManager.CheckMagicPudding(dragPuddingList);
		mPP_MagicPuddingManager.CheckLines(dragPuddingList);
		PP_SoundManager.PlaySound_PuddingLine(dragPuddingList.Count);
	}

	/// <summary>
	/// Called every frame while the pointer is held over a pudding, so repeated calls for the same
	/// cell must change nothing. In tutorial states only the listed cells are accepted, and any
	/// other touch returns before the chain logic runs.
	/// </summary>
	public void SetPuding(GameObject puddingGO) { // 푸딩 드래그중
		if(PP_PuddingTouchManager.IsTouch()) {
			return;
		}

		// 튜토리얼용 예외처리
		if(TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.Tutorial001_1) {
			PP_Pudding chekcPudding = puddingGO.GetComponent<PP_Pudding>();
			if((chekcPudding.PosX == 2 || chekcPudding.PosX == 3 || chekcPudding.PosX == 4) && chekcPudding.PosY == 4) {

			} else {
				return;
			}
		} else if(TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.Tutorial001_2) {
			PP_Pudding checkPudding = puddingGO.GetComponent<PP_Pudding>();
			if(((checkPudding.PosX == 1 && checkPudding.PosY == 5) || (checkPudding.PosX == 1 && checkPudding.PosY == 4) ||
				(checkPudding.PosX == 2 && checkPudding.PosY == 3) || (checkPudding.PosX == 3 && checkPudding.PosY == 3) ||
				(checkPudding.PosX == 4 && checkPudding.PosY == 3) || (checkPudding.PosX == 5 && checkPudding.PosY == 4) ||
				(checkPudding.PosX == 5 && checkPudding.PosY == 5))) { 
			} else {
				return;
			} 
		}  
		// 튜토리얼 3번 임시 예외처리
		else if(TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.Tutorial002_4) {
			// Steps 002_4 to 002_10 each accept one cell, tracing (4,4), (3,4), (2,4), (2,3),
			// (2,2), (3,2), (4,2). A correct touch advances the tutorial display, except at the
			// last step, which only lets the pudding through.
			PP_Pudding checkPudding = puddingGO.GetComponent<PP_Pudding>();
			if(checkPudding.PosX == 4 && checkPudding.PosY == 4) {
				mTutorialChecker.FirstOrNextShowTutorial();
			} else {
				return;
			}
		} else if(TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.Tutorial002_5) {
			PP_Pudding checkPudding = puddingGO.GetComponent<PP_Pudding>();
			if(checkPudding.PosX == 3 && checkPudding.PosY == 4) {
				mTutorialChecker.FirstOrNextShowTutorial();
			} else {
				return;
			}
		} else if(TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.Tutorial002_6) {
			PP_Pudding checkPudding = puddingGO.GetComponent<PP_Pudding>();
			if(checkPudding.PosX == 2 && checkPudding.PosY == 4) {
				mTutorialChecker.FirstOrNextShowTutorial();
			} else {
				return;
			}
		} else if(TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.Tutorial002_7) {
			PP_Pudding checkPudding = puddingGO.GetComponent<PP_Pudding>();
			if(checkPudding.PosX == 2 && checkPudding.PosY == 3) {
				mTutorialChecker.FirstOrNextShowTutorial();
			} else {
				return;
			}
		} else if(TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.Tutorial002_8) {
			PP_Pudding checkPudding = puddingGO.GetComponent<PP_Pudding>();
			if(checkPudding.PosX == 2 && checkPudding.PosY == 2) {
				mTutorialChecker.FirstOrNextShowTutorial();
			} else {
				return;
			}
		} else if(TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.Tutorial002_9) {
			PP_Pudding checkPudding = puddingGO.GetComponent<PP_Pudding>();
			if(checkPudding.PosX == 3 && checkPudding.PosY == 2) {
				mTutorialChecker.FirstOrNextShowTutorial();
			} else {
				return;
			}
		} else if(TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.Tutorial002_10) {
			PP_Pudding checkPudding = puddingGO.GetComponent<PP_Pudding>();
			if(checkPudding.PosX == 4 && checkPudding.PosY == 2) {
				
			} else {
				return;
			}
		}
			
		mPP_Pudding_Destroyer.Switch_OnceDestroy = false;
		// Start of a new chain: a tile whose AllowTouch is false cannot start one. Otherwise the
		// chain begins, the idle hint stops and non-matching puddings are dimmed.
		if(dragPuddingList.Count == 0) {
			PP_Data_Pudding currentPuding = PP_GamePlayDatas.PuddingTile[puddingGO.GetComponent<PP_Pudding>().PosX, puddingGO.GetComponent<PP_Pudding>().PosY];
			if(currentPuding.AllowTouch == false) {
				return;
			}
			InsertListPudding(currentPuding);
			StopHintIfNoAction();
			SetTransparent();
		} else { 
			// currentPudding is the chain's last entry, and currentPuding is the tile under the
			// pointer.
			PP_Data_Pudding currentPudding = dragPuddingList[dragPuddingList.Count - 1];
			PP_Data_Pudding currentPuding = PP_GamePlayDatas.PuddingTile[puddingGO.GetComponent<PP_Pudding>().PosX, puddingGO.GetComponent<PP_Pudding>().PosY];
			if(currentPudding.PosX == currentPuding.PosX && currentPudding.PosY == currentPuding.PosY && dragPuddingList.Count == 1) { 
				return;
			}
			if(dragPuddingList[dragPuddingList.Count - 1].Equals(currentPuding)) { // 같은 푸딩이면
				return;
			} 
			else if(dragPuddingList.Find(p => p == currentPuding) != null) { // 되돌리기 인 파트 
				// Touching any earlier chained pudding trims the chain back to it. With a
				// one-entry chain that entry is also the last one, and the checks above have
				// already returned.
				if(dragPuddingList.Count >= 2) {  
					AfterReset(dragPuddingList.Find(p => p == currentPuding));
					return;
				} 
			} 

			// Catches a repeat touch of any chained pudding that was not handled above, so no
			// pudding enters the chain twice.
			for(int cnt = 0; cnt < dragPuddingList.Count; cnt++) {
				if(dragPuddingList[cnt] == currentPuding) { // 같은 위치에 있는 푸딩이면 리턴
					return;
				}
			}

			// All eight neighbours count as adjacent, diagonals included: a last pudding at (2,2)
			// accepts any cell from (1,1) to (3,3) except itself.
			if((currentPudding.PosX + 1 == currentPuding.PosX && currentPudding.PosY == currentPuding.PosY) ||
				(currentPudding.PosX - 1 == currentPuding.PosX && currentPudding.PosY == currentPuding.PosY) ||
				(currentPudding.PosX == currentPuding.PosX && currentPudding.PosY + 1 == currentPuding.PosY) ||
				(currentPudding.PosX == currentPuding.PosX && currentPudding.PosY - 1 == currentPuding.PosY) ||
				(currentPudding.PosX + 1 == currentPuding.PosX && currentPudding.PosY + 1 == currentPuding.PosY) ||
				(currentPudding.PosX - 1 == currentPuding.PosX && currentPudding.PosY + 1 == currentPuding.PosY) ||
				(currentPudding.PosX + 1 == currentPuding.PosX && currentPudding.PosY - 1 == currentPuding.PosY) ||
				(currentPudding.PosX - 1 == currentPuding.PosX && currentPudding.PosY - 1 == currentPuding.PosY)) {
				// 다음에 선택된 푸딩이 쌍칼-닝일때 바로 드래그 풀려서 레인보우 라인 걸리는 문제 수정
				if(currentPuding.PuddingType == PP_DefType.PUDDING_TYPE.RAINBOW) {
					// A rainbow-type pudding joins after any of the five ordinary types (ICE,
					// CHAMELEON, SPIDER_WEB, NORMAL, TIME_NORMAL), whatever the colors. The return
					// keeps the color checks below from running.
					if(currentPudding.PuddingType == PP_DefType.PUDDING_TYPE.ICE || currentPudding.PuddingType == PP_DefType.PUDDING_TYPE.CHAMELEON
						|| currentPudding.PuddingType == PP_DefType.PUDDING_TYPE.SPIDER_WEB || currentPudding.PuddingType == PP_DefType.PUDDING_TYPE.NORMAL
						|| currentPudding.PuddingType == PP_DefType.PUDDING_TYPE.TIME_NORMAL) { 
						mPP_PuddingLineSetter.ConnectLine(currentPudding.PosX, currentPudding.PosY, currentPuding.PosX, currentPuding.PosY, currentPuding.PuddingColor);
						
						InsertListPudding(currentPuding); 
						SetTransparent();
						return;
					}
				}

				// The reverse case: after a rainbow-type pudding, any ordinary-type pudding joins
				// regardless of color.
				if(currentPudding.PuddingType == PP_DefType.PUDDING_TYPE.RAINBOW) {
					if(currentPuding.PuddingType == PP_DefType.PUDDING_TYPE.ICE || currentPuding.PuddingType == PP_DefType.PUDDING_TYPE.CHAMELEON
						|| currentPuding.PuddingType == PP_DefType.PUDDING_TYPE.SPIDER_WEB || currentPuding.PuddingType == PP_DefType.PUDDING_TYPE.NORMAL
						|| currentPuding.PuddingType == PP_DefType.PUDDING_TYPE.TIME_NORMAL) {
						mPP_PuddingLineSetter.ConnectLine(currentPudding.PosX, currentPudding.PosY, currentPuding.PosX, currentPuding.PosY, currentPuding.PuddingColor);
						
						InsertListPudding(currentPuding); 
						SetTransparent();
						return;
					}
				}
				// Two rainbow-type puddings always link.
				if(currentPudding.PuddingType == PP_DefType.PUDDING_TYPE.RAINBOW && currentPuding.PuddingType == PP_DefType.PUDDING_TYPE.RAINBOW) {
					mPP_PuddingLineSetter.ConnectLine(currentPudding.PosX, currentPudding.PosY, currentPuding.PosX, currentPuding.PosY, currentPuding.PuddingColor);
					
					InsertListPudding(currentPuding); 
					SetTransparent();
				} else {
					// Otherwise the colors must match, or either side must be rainbow-colored, and
					// the new pudding must be one of the ordinary types; a pudding of any other
					// type is not appended.
					if(currentPudding.PuddingColor == currentPuding.PuddingColor || currentPudding.PuddingColor == PP_DefType.PUDDING_COLOR.RAINBOW 
					   || currentPuding.PuddingColor == PP_DefType.PUDDING_COLOR.RAINBOW) { // 같은 칼라이면
						if(currentPuding.PuddingType == PP_DefType.PUDDING_TYPE.ICE || currentPuding.PuddingType == PP_DefType.PUDDING_TYPE.CHAMELEON
							|| currentPuding.PuddingType == PP_DefType.PUDDING_TYPE.SPIDER_WEB || currentPuding.PuddingType == PP_DefType.PUDDING_TYPE.NORMAL
							|| currentPuding.PuddingType == PP_DefType.PUDDING_TYPE.TIME_NORMAL) { 
							mPP_PuddingLineSetter.ConnectLine(currentPudding.PosX, currentPudding.PosY, currentPuding.PosX, currentPuding.PosY, currentPuding.PuddingColor);
							
							InsertListPudding(currentPuding); 
							SetTransparent();
						}
					}
				} 
			} else {
				// For a non-adjacent touch, the gap is filled with a shortest path under the same
				// type rules. For color, only an exact match qualifies here; a rainbow color alone
				// is not enough. This only runs while IsFindPath is false.
				if(PP_PuddingTouchManager.IsFindPath == false) {
					List<Data_PuddingPos> PosList = null;
					if(currentPuding.PuddingType == PP_DefType.PUDDING_TYPE.RAINBOW
						&& (currentPudding.PuddingType == PP_DefType.PUDDING_TYPE.ICE || currentPudding.PuddingType == PP_DefType.PUDDING_TYPE.CHAMELEON
						|| currentPudding.PuddingType == PP_DefType.PUDDING_TYPE.SPIDER_WEB || currentPudding.PuddingType == PP_DefType.PUDDING_TYPE.NORMAL
						|| currentPudding.PuddingType == PP_DefType.PUDDING_TYPE.TIME_NORMAL)) { 
						PosList= mPathFindManager.FindShortestDistance(currentPudding.PosX, currentPudding.PosY, currentPuding.PosX, currentPuding.PosY);
					} else if(currentPudding.PuddingType == PP_DefType.PUDDING_TYPE.RAINBOW
						&& (currentPuding.PuddingType == PP_DefType.PUDDING_TYPE.ICE || currentPuding.PuddingType == PP_DefType.PUDDING_TYPE.CHAMELEON
						|| currentPuding.PuddingType == PP_DefType.PUDDING_TYPE.SPIDER_WEB || currentPuding.PuddingType == PP_DefType.PUDDING_TYPE.NORMAL
						|| currentPuding.PuddingType == PP_DefType.PUDDING_TYPE.TIME_NORMAL)) {
						PosList = mPathFindManager.FindShortestDistance(currentPudding.PosX, currentPudding.PosY, currentPuding.PosX, currentPuding.PosY);
					} else if(currentPudding.PuddingType == PP_DefType.PUDDING_TYPE.RAINBOW && currentPuding.PuddingType == PP_DefType.PUDDING_TYPE.RAINBOW) {
						PosList = mPathFindManager.FindShortestDistance(currentPudding.PosX, currentPudding.PosY, currentPuding.PosX, currentPuding.PosY);
					} else {
						if(currentPudding.PuddingColor == currentPuding.PuddingColor) { // 같은 칼라이면
							if(currentPuding.PuddingType == PP_DefType.PUDDING_TYPE.ICE || currentPuding.PuddingType == PP_DefType.PUDDING_TYPE.CHAMELEON
								|| currentPuding.PuddingType == PP_DefType.PUDDING_TYPE.SPIDER_WEB || currentPuding.PuddingType == PP_DefType.PUDDING_TYPE.NORMAL
								|| currentPuding.PuddingType == PP_DefType.PUDDING_TYPE.TIME_NORMAL) { 
								PosList = mPathFindManager.FindShortestDistance(currentPudding.PosX, currentPudding.PosY, currentPuding.PosX, currentPuding.PosY);
							}
						}
					}


					// A null PosList means the pair was rejected or no path was returned, and the
					// chain is left unchanged. Otherwise the entries are linked pairwise from
					// index 1: each step draws a line from the previous cell and appends the next
					// one.
					if(PosList != null) {
						for(int cnt = 1; cnt < PosList.Count; cnt++) {
							currentPudding = PP_GamePlayDatas.PuddingTile[PosList[cnt - 1].PosX, PosList[cnt-1].PosY];
							PP_Data_Pudding nextpuding = PP_GamePlayDatas.PuddingTile[PosList[cnt].PosX, PosList[cnt].PosY];
							mPP_PuddingLineSetter.ConnectLine(currentPudding.PosX, currentPudding.PosY, nextpuding.PosX, nextpuding.PosY, nextpuding.PuddingColor);
							
							InsertListPudding(nextpuding); 
						}
						SetTransparent();
					}
				}

			}
		}
	} 

	/// <summary>
	/// Only puddings not yet chained are appended. The sound gets the new chain length, every
	/// chained pudding replays the push animation, and the magic-pudding and line checks rerun on
	/// the whole chain.
	/// </summary>
	private void InsertListPudding(PP_Data_Pudding currentPuding) {
		if(IsSame(currentPuding) == false) {
			dragPuddingList.Add(currentPuding);
			PP_SoundManager.PlaySound_PuddingLine(dragPuddingList.Count);
			foreach (PP_Data_Pudding item in dragPuddingList) {
				item.PuddingClass.PlayAnim_PuddingPush();
			}
			mPP_MagicPuddingManager.CheckMagicPudding(dragPuddingList);
			mPP_MagicPuddingManager.CheckLines(dragPuddingList);
		} 
	}

	/// <summary>
	/// Uses Equals, the same test AfterReset uses to find its trim point.
	/// </summary>
	private bool IsSame(PP_Data_Pudding puddingClass) {
		bool isTrue = false;
		foreach (PP_Data_Pudding item in dragPuddingList) {
			if(item.Equals(puddingClass) == true) {
				isTrue = true;
				break;
			}
		}
		return isTrue;
	}

	/// <summary>
	/// If the field was left unassigned, it looks up the TutorialChecker component on the scene
	/// object named TutorialChecker.
	/// </summary>
	public void Start() { 
		if(mTutorialChecker == null) {
			mTutorialChecker = GameObject.Find("TutorialChecker").GetComponent<TutorialChecker>();
		}
	}

	/// <summary>
	/// Starts the first idle-hint countdown.
	/// </summary>
	public void Managed_Start() { 
		StartHintIfNoAction();
	}

	/// <summary>
	/// Waits five seconds. If AllowUseItem is true, it highlights the puddings Check3MatchPudding
	/// returns and restarts itself, so hints repeat every five seconds until StopHintIfNoAction
	/// runs. If AllowUseItem is false, the loop ends until StartHintIfNoAction is called again.
	/// </summary>
	private IEnumerator StartHintIfNoAction_Coroutine() {
		yield return new WaitForSeconds(5f);


		if(mPP_Pudding_Mover.AllowUseItem) {
			hintPuddingList.Clear();
			hintPuddingList = mPP_Pudding_Checker.Check3MatchPudding();
			foreach (PP_Data_Pudding item in hintPuddingList) {
				item.PuddingClass.ShowHint();
			}
			StartHintIfNoAction();
		}
	}

	public void StartHintIfNoAction() {
		// Stopping first restarts the countdown rather than running two timers. Unity's
		// string-based StopCoroutine only stops coroutines started with that same string, so both
		// calls use the name.
		StopCoroutine("StartHintIfNoAction_Coroutine");
		StartCoroutine("StartHintIfNoAction_Coroutine");
	}

	/// <summary>
	/// Called when a chain starts. Only when the chain is non-empty, every hinted pudding stops its
	/// hint, and those other than the chain's first pudding also play the release animation.
	/// </summary>
	public void StopHintIfNoAction() {
		StopCoroutine("StartHintIfNoAction_Coroutine");
		if(hintPuddingList != null) {
			if(dragPuddingList.Count > 0) {
				foreach (PP_Data_Pudding item in hintPuddingList) {
					if(dragPuddingList[0].PosX == item.PosX && dragPuddingList[0].PosY == item.PosY) {
						item.PuddingClass.StopHint();
					} else {
						item.PuddingClass.StopHint();
						item.PuddingClass.PlayAnim_EllaFen();
					}
				}
			}
		}
		hintPuddingList.Clear();
	}
}
