/*
 * Keeps a stack of board snapshots so that moves can be taken back. SavePuddingTileForUndo copies
 * both tile grids and the clear, time-pudding and move counters into a Data_Undo and pushes it.
 * SetPuddingTileForUndo takes the newest snapshot and copies its grids back into the shared static
 * PP_GamePlayDatas arrays. SetAllChangeForUndo then restores the counters, gives back one move and
 * rebuilds every pudding object from the pool. A snapshot holds whatever the grids contain at the
 * moment it is saved.
 */
using System.Collections.Generic;
using UnityEngine;

public class PP_UndoManager : MonoBehaviour {
	public TimePuddingManager mTimePuddingManager;
	public PP_PuddingDragManager mPP_PuddingDragManager;
	public PP_GamePuddingSetter mPP_GamePuddingSetter;
	public PP_GameClearManager mPP_GameClearManager;
	public PP_GameMoveManager mPP_GameMoveManager;
	public PP_GameScoreManager mPP_GameScoreManager;

	[HideInInspector] public int SaveCount = 0;
	/// <summary>
	/// Used as a stack: saves append at the end, and restores read and remove the last entry.
	/// </summary>
	public List<Data_Undo> UndoDatas = new List<Data_Undo> ();


	void Start () {

	}

	public void Managed_Start () {
		Init ();
	}

	/// <summary>
	/// Empties the undo history. A null list is replaced first so that Clear never runs on null.
	/// </summary>
	public void Init () {
		if(UndoDatas == null) {
			UndoDatas = new List<Data_Undo> ();
		}
		UndoDatas.Clear ();
	}

	/// <summary>
	/// Debug shortcuts checked each frame: A saves a snapshot and S restores the newest one.
	/// </summary>
	void Update () {
		if(Input.GetKeyDown(KeyCode.A)) {
			SavePuddingTileForUndo ();
		}
		if(Input.GetKeyDown(KeyCode.S)) {
			SetPuddingTileForUndo ();
		}

	}


	/// <summary>
	/// The loops walk PuddingTile's own dimensions but write arrays sized Board_Width by
	/// Board_Height. PuddingTile and ExternalTile must therefore be no larger than those, or
	/// indexing throws. Each cell is stored through DeepCopy rather than as the live reference.
	/// </summary>
	public void SavePuddingTileForUndo () {
		Data_Undo _Data_Undo = new Data_Undo ();
		_Data_Undo.PuddingTile_Undo = new PP_Data_Pudding[PP_GamePlayDatas.Board_Width, PP_GamePlayDatas.Board_Height];
		_Data_Undo.ExternalTile_Undo = new PP_Data_Pudding[PP_GamePlayDatas.Board_Width, PP_GamePlayDatas.Board_Height];
		for(int i = 0 ; i < PP_GamePlayDatas.PuddingTile.GetLength(0) ; i++) {
			for (int j = 0 ; j < PP_GamePlayDatas.PuddingTile.GetLength(1) ; j++) {
				_Data_Undo.PuddingTile_Undo[i,j] = PP_GamePlayDatas.PuddingTile[i, j].DeepCopy();
				_Data_Undo.ExternalTile_Undo[i,j] = PP_GamePlayDatas.ExternalTile[i, j].DeepCopy();
			}
		}
		_Data_Undo.CurrentBreakTargetCount = mPP_GameClearManager.CurrentBreakTargetCount;
		_Data_Undo.CurrentBringTargetCount = mPP_GameClearManager.CurrentBringTargetCount;
		_Data_Undo.CurrentQuotaCount = mPP_GameClearManager.CurrentQuotaCount;
		_Data_Undo.TimePudding_Limit_ScoreCount = PP_GamePlayDatas.TimePudding_Limit_ScoreCount;
		_Data_Undo.TimePudding_Current_ScoreCount = PP_GamePlayDatas.TimePudding_Current_ScoreCount;
		_Data_Undo.TimePudding_Current_PuddingCount = PP_GamePlayDatas.TimePudding_Current_PuddingCount;
		_Data_Undo.CurrentQuotaCount = mPP_GameClearManager.CurrentQuotaCount;
		_Data_Undo.CurrentMoves = mPP_GameMoveManager.CurrentMoves;
		UndoDatas.Add (_Data_Undo);
	}

	public void SetPuddingTileForUndo () {
		// With no saved snapshot, undo does nothing, and the hint is left running.
		if(UndoDatas.Count == 0) {
			return;
		}
		// The newest snapshot is only read here. It is removed after the restore finishes.
		Data_Undo _Data_Undo = UndoDatas [UndoDatas.Count - 1];
		// 20150803 힌트 지우는 처리
		mPP_PuddingDragManager.StopHintIfNoAction();
		// The grids are copied back before SetAllChangeForUndo because RestoreChocolatePos and the
		// spawn loop read the live PuddingTile and ExternalTile.
		for(int i = 0 ; i < PP_GamePlayDatas.PuddingTile.GetLength(0) ; i++) {
			for (int j = 0 ; j < PP_GamePlayDatas.PuddingTile.GetLength(1) ; j++) {
				PP_GamePlayDatas.PuddingTile[i, j] = _Data_Undo.PuddingTile_Undo[i,j].DeepCopy();
				PP_GamePlayDatas.ExternalTile[i, j] = _Data_Undo.ExternalTile_Undo[i,j].DeepCopy();
			}
		}

		SetAllChangeForUndo (_Data_Undo);

		// Popping this snapshot means the next undo goes one step further back.
		UndoDatas.Remove (_Data_Undo);
	}

	/// <summary>
	/// Blocks are reset before new pudding objects are spawned, so the old objects are cleared
	/// before every cell gets a fresh one; the reset takes the chocolate too, so it is put back
	/// where the restored data has it.
	/// </summary>
	void SetAllChangeForUndo (Data_Undo lastUndoData) {
		mPP_GamePuddingSetter.ResetBlocks ();
		RestoreChocolatePos ();

		mPP_GameClearManager.CurrentBreakTargetCount = lastUndoData.CurrentBreakTargetCount;
		mPP_GameClearManager.CurrentBringTargetCount = lastUndoData.CurrentBringTargetCount;
		mPP_GameClearManager.CurrentQuotaCount = lastUndoData.CurrentQuotaCount;
		mPP_GameClearManager.Refresh_Labels ();

		PP_GamePlayDatas.TimePudding_Limit_ScoreCount = lastUndoData.TimePudding_Limit_ScoreCount;
		PP_GamePlayDatas.TimePudding_Current_ScoreCount = lastUndoData.TimePudding_Current_ScoreCount;
		PP_GamePlayDatas.TimePudding_Current_PuddingCount = lastUndoData.TimePudding_Current_PuddingCount;

		// Gives back one move by adding one to the current count. Two undos in a row therefore add
		// two moves.
		mPP_GameMoveManager.CurrentMoves = mPP_GameMoveManager.CurrentMoves + 1;
		mPP_GameMoveManager.Refresh_Label ();
		for(int i = 0 ; i < PP_GamePlayDatas.PuddingTile.GetLength(0) ; i++) {
			for (int j = 0 ; j < PP_GamePlayDatas.PuddingTile.GetLength(1) ; j++) {
				// Drops the object reference that came in with the copied tile data before a fresh
				// object is assigned.
				PP_GamePlayDatas.PuddingTile[i, j].PuddingGameObject = null;

				// Each cell gets a new "Pudding" instance from the "PoolManager" pool. It is
				// parented under PuddingCanvas with its scale reset to one.
				GameObject _puddindGO = PathologicalGames.PoolManager.Pools["PoolManager"].Spawn("Pudding").gameObject;
				_puddindGO.SetActive(true);
				PP_GamePlayDatas.PuddingTile[i, j].PuddingGameObject = _puddindGO;
				PP_GamePlayDatas.PuddingTile[i, j].PuddingGameObject.transform.parent = mPP_GamePuddingSetter.PuddingCanvas.transform;
				PP_GamePlayDatas.PuddingTile[i, j].PuddingGameObject.transform.localScale = new Vector3 (1f, 1f, 1f);
				// PuddingClass must be set before the setter calls below, which look up cell (i,
				// j) in PuddingTile.
				PP_GamePlayDatas.PuddingTile[i, j].PuddingClass = PP_GamePlayDatas.PuddingTile[i, j].PuddingGameObject.GetComponent<PP_Pudding>();
				mPP_GamePuddingSetter.SetPuddingTypeAndColor (i, j);
				mPP_GamePuddingSetter.SetPuddingAllowTouch (i, j);
				mPP_GamePuddingSetter.SetPuddingAllowMove (i, j);
				mPP_GamePuddingSetter.SetPuddingPos (PP_GamePlayDatas.PuddingTile[i, j].PuddingGameObject, i, j);
				
				// Copies cell position, type and colour from the tile data onto the view
				// component.
				PP_GamePlayDatas.PuddingTile[i, j].PuddingClass.PosX = i;
				PP_GamePlayDatas.PuddingTile[i, j].PuddingClass.PosY = j;
				PP_GamePlayDatas.PuddingTile[i, j].PuddingClass.PuddingType = PP_GamePlayDatas.PuddingTile[i, j].PuddingType;
				PP_GamePlayDatas.PuddingTile[i, j].PuddingClass.PuddingColor = PP_GamePlayDatas.PuddingTile[i, j].PuddingColor;
				
				PP_GamePlayDatas.PuddingTile[i, j].PuddingClass.CheckMagicPudding_ForView ();
				// The ghost stun count is taken straight from the snapshot's tile.
				PP_GamePlayDatas.PuddingTile[i, j].GhostIsStun = lastUndoData.PuddingTile_Undo[i, j].GhostIsStun;

				if(PP_GamePlayDatas.PuddingTile[i, j].mPuddingType == PP_DefType.PUDDING_TYPE.NORMAL) {
					PP_GamePlayDatas.PuddingTile[i, j].PuddingClass.PlayAnim_EllaFen ();
				}
				
				// A ghost with a stun count above zero shows only its stun child. Otherwise its
				// children stay as spawned.
				if(PP_GamePlayDatas.PuddingTile[i, j].PuddingType == PP_DefType.PUDDING_TYPE.GHOST) {
					Debug.Log ("PP_GamePlayDatas.PuddingTile[i, j].GhostIsStun = " + PP_GamePlayDatas.PuddingTile[i, j].GhostIsStun);
					if(PP_GamePlayDatas.PuddingTile[i, j].GhostIsStun > 0) {
						PP_GamePlayDatas.PuddingTile[i, j].PuddingClass.Ghost_Normal.SetActive (false);
						PP_GamePlayDatas.PuddingTile[i, j].PuddingClass.Ghost_Move.SetActive (false);
						PP_GamePlayDatas.PuddingTile[i, j].PuddingClass.Ghost_Stun.SetActive (true);
					}

				}
				
			}
		}
		// Called after the time-pudding counts above were restored, so the text shows the
		// snapshot's values.
		mTimePuddingManager.SetTextCounts ();
	}

	/// <summary>
	/// Reads the live ExternalTile, so it must run after the grids are copied back. CHOCOLATE_1 to
	/// CHOCOLATE_3 map to levels 1 to 3 in SetChocolateTiles, and any other value places nothing.
	/// </summary>
	public void RestoreChocolatePos () {
		for(int i = 0 ; i < PP_GamePlayDatas.PuddingTile.GetLength(0) ; i++) {
			for (int j = 0 ; j < PP_GamePlayDatas.PuddingTile.GetLength(1) ; j++) {
				if(PP_GamePlayDatas.ExternalTile[i ,j].TargetChocolate == PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_1) {
					mPP_GamePuddingSetter.mPP_GamePlay_ChocolateManager.SetChocolateTiles (i, j, 1);
				}
				else if(PP_GamePlayDatas.ExternalTile[i ,j].TargetChocolate == PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_2) {
					mPP_GamePuddingSetter.mPP_GamePlay_ChocolateManager.SetChocolateTiles (i, j, 2);

				}
				else if(PP_GamePlayDatas.ExternalTile[i ,j].TargetChocolate == PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_3) {
					mPP_GamePuddingSetter.mPP_GamePlay_ChocolateManager.SetChocolateTiles (i, j, 3);

				}
			}
		}
	}

} //class PP_UndoManager : MonoBehaviour
