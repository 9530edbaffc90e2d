/*
 * Finds a chain of touchable, same-coloured cells linking a start and an end cell on a 7x9 board,
 * returned as a list of positions or null. completeTile holds the confirmed chain points, numbered
 * in the order they were added. In each round, FindShortestDistance reseeds checkTile from those
 * points and grows numbered waves from every seed through matching cells until waves from two
 * different seeds touch. It then confirms the meeting cell nearest both ends and checks whether
 * the confirmed points form one walkable chain. Both grids and the counters are fields that each
 * call resets before use.
 */
using System.Collections.Generic;
using UnityEngine;

public class PathFindManager : MonoBehaviour {	
	
	/// <summary>
	/// A candidate meeting cell with its CalcWeight score.
	/// </summary>
	class CheckPosData {
		public int PosX = 0;
		public int PosY = 0;
		public float weight = 0f;
	}

	public PP_PuddingDragManager mPP_PuddingDragManager;
	/// <summary>
	/// checkTile codes: 0 is a matching free cell, -999 is blocked, -998 marks a disabled point in
	/// completeTile, and -2 is a meeting cell. Positive values are seed id times 100 plus the wave
	/// number.
	/// </summary>
	readonly int CheckType_Idle = 0;
	readonly int CheckType_None = -999;
	readonly int CheckType_Disable = -998;
	readonly int CheckType_Match = -2;
	/// <summary>
	/// checkCount is the current wave number. CompletePos_Count is the last number written into
	/// completeTile.
	/// </summary>
	int checkCount = 0;
	int CompletePos_Count = 0;
	
	/// <summary>
	/// Fixed at 7x9, so PuddingTile must be no larger than that.
	/// </summary>
	int[,] checkTile = new int[7, 9];
	int[,] completeTile = new int[7, 9];
	
	/// <summary>
	/// Example: start (0,0) and end (3,0) on a row of matching cells. Round one confirms (2,0) as
	/// 3, round two confirms (1,0) as 4, and the walk returns (0,0),(1,0),(2,0),(3,0).
	/// </summary>
	public List<Data_PuddingPos> FindShortestDistance (int _startPosX, int _startPosY, int _endPosX, int _endPosY) {
		List<Data_PuddingPos> _resultList = null;
		CompletePos_Count = 0;
		
		ResetCheckTiles (completeTile);
		
		startColor = PP_GamePlayDatas.PuddingTile [_startPosX, _startPosY].PuddingColor;
		endColor = PP_GamePlayDatas.PuddingTile [_endPosX, _endPosY].PuddingColor;
		checkColor = PP_DefType.PUDDING_COLOR.NONE;

		// Must run after startColor and endColor are read, since it chooses checkColor from them.
		FindCheckColor ();

		// The start becomes point 1 and the end point 2, so both seed every round.
		SetStartEndCompleteTile (_startPosX, _startPosY, _endPosX, _endPosY);
		// 20150812 무한 루프 체크
		for (int lockCnt = 0; lockCnt < 40; lockCnt++) {
			if(lockCnt == 39) {
			    Debug.Log ("Over Flow!!");
			}
			
			ResetCheckTiles (checkTile);
			
			FindSamePudding (_startPosX, _startPosY, _endPosX, _endPosY);

			// Runs after FindSamePudding so that seeds overwrite the blocked marks put on dragged
			// cells.
			SendToCompleteToCheckTile ();
			
			DeleteFindPoint ();
			
			FindScaleMatch ();
			
			SortMatchPoint (_startPosX, _startPosY, _endPosX, _endPosY);

			// Building a list is only tried once every confirmed point touches another.
			if(CheckAllConnect ()) {
				_resultList = new List<Data_PuddingPos> ();

				InsertFindPos (_resultList, _startPosX, _startPosY , _endPosX, _endPosY);
				
				// The walk always begins at the start, but it is only accepted when its last cell
				// is the end. Otherwise the next round adds more points.
				if(_resultList [0].PosX == _startPosX &&  _resultList [0].PosY == _startPosY &&
				   _resultList [_resultList.Count - 1].PosX == _endPosX &&  _resultList [_resultList.Count - 1].PosY == _endPosY) {
					break;
				}
				else {
					_resultList = null;
					for(int i = 0 ; i < 7 ; i++) {
						for (int j = 0 ; j < 9 ; j++) {
							if(completeTile [i, j] != CheckType_None && completeTile [i, j] != CheckType_Disable) {
								// Abs undoes the visited marks made by InsertFindPosSpec and
								// leaves the negative None and Disable codes untouched.
								completeTile [i, j] = Mathf.Abs (completeTile [i ,j]);
							}
						}
					}
				}
			}
		}
	
		return _resultList;
	}

	/// <summary>
	/// The end arguments are not used, because the walk's end is checked by the caller.
	/// </summary>
	void InsertFindPos (List<Data_PuddingPos> findList, int _startPosX, int _startPosY, int _endPosX, int _endPosY) {
		InsertFindPosSpec (findList, _startPosX, _startPosY);
	}

	/// <summary>
	/// Depth-first walk that negates each visited point so it is never added twice. It tries
	/// neighbours in a fixed order: up-left, up, up-right, right, down-right, down, down-left,
	/// left. The list ends at whatever point is reached last, which is the end only if the chain
	/// leads there.
	/// </summary>
	void InsertFindPosSpec (List<Data_PuddingPos> findList, int posX, int posY) {
		Data_PuddingPos _Data_PuddingPos = new Data_PuddingPos ();
		_Data_PuddingPos.PosX = posX;
		_Data_PuddingPos.PosY = posY;
		findList.Add (_Data_PuddingPos);
		completeTile [posX, posY] = -completeTile [posX, posY];
		if(PP_GamePlayDatas.IsValidPuddingTilePos (posX - 1, posY + 1) && completeTile [posX - 1, posY + 1] > 0) {
			InsertFindPosSpec (findList, posX - 1, posY + 1);
		}
		if(PP_GamePlayDatas.IsValidPuddingTilePos (posX, posY + 1) && completeTile [posX, posY + 1] > 0) {
			InsertFindPosSpec (findList, posX, posY + 1);
		}
		if(PP_GamePlayDatas.IsValidPuddingTilePos (posX + 1, posY + 1) && completeTile [posX + 1, posY + 1] > 0) {
			InsertFindPosSpec (findList, posX + 1, posY + 1);
		}
		if(PP_GamePlayDatas.IsValidPuddingTilePos (posX + 1, posY) && completeTile [posX + 1, posY] > 0) {
			InsertFindPosSpec (findList, posX + 1, posY);
		}
		if(PP_GamePlayDatas.IsValidPuddingTilePos (posX + 1, posY - 1) && completeTile [posX + 1, posY - 1] > 0) {
			InsertFindPosSpec (findList, posX + 1, posY - 1);
		}
		if(PP_GamePlayDatas.IsValidPuddingTilePos (posX, posY - 1) && completeTile [posX, posY - 1] > 0) {
			InsertFindPosSpec (findList, posX, posY - 1);
		}
		if(PP_GamePlayDatas.IsValidPuddingTilePos (posX - 1, posY - 1) && completeTile [posX - 1, posY - 1] > 0) {
			InsertFindPosSpec (findList, posX - 1, posY - 1);
		}
		if(PP_GamePlayDatas.IsValidPuddingTilePos (posX - 1, posY) && completeTile [posX - 1, posY] > 0) {
			InsertFindPosSpec (findList, posX - 1, posY);
		}
	}

	/// <summary>
	/// Only checks that no confirmed point is isolated. Two separate touching pairs also pass,
	/// which is why the walk result is checked afterwards.
	/// </summary>
	bool CheckAllConnect () {
		bool _result = true;
		for (int i = 0 ; i < 7 ; i++) {
			for (int j = 0 ; j < 9 ; j++) {
				if(completeTile [i, j] > 0) {
					if(!AroundCheckConnectLine (i, j)) {
						_result = false;
						// Leaves only the inner loop. The result stays false either way.
						break;
					}
				}
			}
		}
		return _result;
	}

	/// <summary>
	/// Counts confirmed points among the eight neighbours. Each position is checked with
	/// IsValidPuddingTilePos before indexing.
	/// </summary>
	int AroundCheckConnectCount (int posX, int posY) {
		int _result = 0;
		if(PP_GamePlayDatas.IsValidPuddingTilePos (posX - 1, posY + 1) && completeTile [posX - 1, posY + 1] > 0) {
			_result++;
		}
		if(PP_GamePlayDatas.IsValidPuddingTilePos (posX, posY + 1) && completeTile [posX, posY + 1] > 0) {
			_result++;
		}
		if(PP_GamePlayDatas.IsValidPuddingTilePos (posX + 1, posY + 1) && completeTile [posX + 1, posY + 1] > 0) {
			_result++;
		}
		if(PP_GamePlayDatas.IsValidPuddingTilePos (posX + 1, posY) && completeTile [posX + 1, posY] > 0) {
			_result++;
		}
		if(PP_GamePlayDatas.IsValidPuddingTilePos (posX + 1, posY - 1) && completeTile [posX + 1, posY - 1] > 0) {
			_result++;
		}
		if(PP_GamePlayDatas.IsValidPuddingTilePos (posX, posY - 1) && completeTile [posX, posY - 1] > 0) {
			_result++;
		}
		if(PP_GamePlayDatas.IsValidPuddingTilePos (posX - 1, posY - 1) && completeTile [posX - 1, posY - 1] > 0) {
			_result++;
		}
		if(PP_GamePlayDatas.IsValidPuddingTilePos (posX - 1, posY) && completeTile [posX - 1, posY] > 0) {
			_result++;
		}
		return _result;
	}
	bool AroundCheckConnectLine (int posX, int posY) {
		bool _result = false;
		int _connectCount = AroundCheckConnectCount (posX, posY);
		if(_connectCount > 0) {
			_result = true;
		}
		return _result;
	}

	/// <summary>
	/// A confirmed point with two or more confirmed neighbours sits inside the chain, so it is
	/// blocked instead of seeding. Disabled points with two or more confirmed neighbours are
	/// blocked too.
	/// </summary>
	void DeleteFindPoint () {
		for (int i = 0 ; i < 7 ; i++) {
			for (int j = 0 ; j < 9 ; j++) {
				if(completeTile [i, j] > 0) {
					if(!AroundCheckLine (i 	, j)) {
						checkTile [i, j] = CheckType_None;
					}
				}
				else if(completeTile [i, j] == CheckType_Disable) {
					if(!AroundCheckLine (i 	, j)) {
						checkTile [i, j] = CheckType_None;
					}
				}
			}
		}
	}

	/// <summary>
	/// True when fewer than two confirmed neighbours exist.
	/// </summary>
	bool AroundCheckLine (int posX, int posY) {
		bool _result = false;
		int _connectCount = AroundCheckConnectCount (posX, posY);
		if(_connectCount < 2) {
			_result = true;
		}
		return _result;
	}

	/// <summary>
	/// Numbers 1 and 2, so later points start at 3.
	/// </summary>
	void SetStartEndCompleteTile (int _startPosX, int _startPosY, int _endPosX, int _endPosY) {
		CompletePos_Count++;
		completeTile [_startPosX, _startPosY] = CompletePos_Count;
		CompletePos_Count++;
		completeTile [_endPosX, _endPosY] = CompletePos_Count;	
	}

	/// <summary>
	/// Seeds get ids 100, 200 and so on in scan order, with x as the outer loop, not in
	/// confirmation order. Waves carry this id to tell sources apart.
	/// </summary>
	void SendToCompleteToCheckTile () {
		int _idleCount = 0;
		for(int i = 0 ; i < 7 ; i++) {
			for(int j = 0; j < 9 ; j++) {
				if(completeTile [i, j] > 0) {
					_idleCount++;
					checkTile [i, j] = _idleCount * 100;
				}
			}
		}
	}

	/// <summary>
	/// A single meeting cell is confirmed directly. Among several, the lowest weight wins, with the
	/// first in scan order winning ties because of the strict comparison.
	/// </summary>
	void SortMatchPoint (int _startPosX, int _startPosY, int _endPosX, int _endPosY) {
		List<CheckPosData> _resultList = new List<CheckPosData> ();
		for (int i = 0 ; i < 7 ; i++) {
			for (int j = 0 ; j < 9 ; j++) {
				if(checkTile [i, j] == CheckType_Match) {
					CheckPosData _CheckPosData = new CheckPosData ();
					_CheckPosData.PosX = i;
					_CheckPosData.PosY = j;
					_resultList.Add (_CheckPosData);
				}
			}
		}
		if(_resultList.Count == 1) {
			CompletePos_Count++;
			completeTile [_resultList[0].PosX, _resultList[0].PosY] = CompletePos_Count;
			Delete3MatchPoint (_resultList[0].PosX, _resultList[0].PosY);
		}
		else if(_resultList.Count > 1) {
			for (int i = 0 ; i < _resultList.Count ; i++) {
				_resultList[i].weight = CalcWeight (_startPosX, _startPosY, _endPosX, _endPosY, _resultList[i].PosX, _resultList[i].PosY);
			}
			float _minWeight = float.MaxValue;
			int _minIndex = -1;
			for (int i = 0 ; i < _resultList.Count ; i++) {
				if(_minWeight > _resultList[i].weight) {
					_minWeight = _resultList[i].weight;
					_minIndex = i;
				}
			}
			CompletePos_Count++;
			completeTile [_resultList[_minIndex].PosX, _resultList[_minIndex].PosY] = CompletePos_Count;
			Delete3MatchPoint (_resultList[_minIndex].PosX, _resultList[_minIndex].PosY);
		}
	}

	/// <summary>
	/// A point with three or more confirmed neighbours would branch the chain, so it becomes
	/// Disable and no longer counts as confirmed. Its number is still used up.
	/// </summary>
	void Delete3MatchPoint (int posX, int posY) {
		int _connectPointCount = AroundCheckConnectCount (posX, posY);
		if(_connectPointCount >= 3) {
			completeTile [posX, posY] = CheckType_Disable;
		}
	}

	/// <summary>
	/// Sum of squared distances to both ends. For start (0,0), end (3,0) and cell (2,1), the weight
	/// is (4+1)+(1+1)=7.
	/// </summary>
	float CalcWeight (int _startPosX, int _startPosY, int _endPosX, int _endPosY, int checkPosX, int checkPosY) {
		float _weight = 0;
		_weight += Mathf.Pow (Mathf.Abs (_startPosX - checkPosX), 2) + Mathf.Pow (Mathf.Abs (_startPosY - checkPosY), 2);
		_weight += Mathf.Pow (Mathf.Abs (_endPosX - checkPosX), 2) + Mathf.Pow (Mathf.Abs (_endPosY - checkPosY), 2);
		return _weight;
	}

	/// <summary>
	/// Grows one wave per pass until some wave meets another source's cells, or 40 passes are done.
	/// </summary>
	void FindScaleMatch () {
		checkCount = 0;
		bool _loopStop = false;
		int _lockCount = 40;
		do {
			_loopStop = ScaleUpAround ();
			_lockCount--;
			if(_lockCount <= 0) {
				Debug.Log ("Over Flow!!");
				break;
			}
		} while (!_loopStop);
	}

	/// <summary>
	/// Expands only the previous wave's cells, whose remainder is checkCount-1, so the first pass
	/// expands the seeds. A cell touching two or more seeds is skipped.
	/// </summary>
	bool ScaleUpAround () {
		bool _defResult = false;
		checkCount++;
		for (int i = 0 ; i < 7 ; i++) {
			for (int j = 0 ; j < 9 ; j++) {
				if(checkTile [i, j] > 0 && (checkTile[i, j] / 100) * 100 + (checkCount - 1) == checkTile [i, j] && AroundCheckTilePoint (i, j) < 2) {
					if(ScaleUpAroundPos (i, j)) {
						_defResult = true;
					}
				}
			}
		}
		return _defResult;
	}

	/// <summary>
	/// Counts neighbouring seeds, meaning positive multiples of 100. Match (-2) and None (-999)
	/// both fail the test.
	/// </summary>
	int AroundCheckTilePoint (int posX, int posY) {
		int _result = 0;
		if(PP_GamePlayDatas.IsValidPuddingTilePos (posX - 1, posY + 1) && checkTile [posX - 1, posY + 1] % 100 == 0 && checkTile [posX - 1, posY + 1] / 100 > 0) {
			_result++;
		}
		if(PP_GamePlayDatas.IsValidPuddingTilePos (posX, posY + 1) && checkTile [posX, posY + 1] % 100 == 0 && checkTile [posX, posY + 1] / 100 > 0) {
			_result++;
		}
		if(PP_GamePlayDatas.IsValidPuddingTilePos (posX + 1, posY + 1) && checkTile [posX + 1, posY + 1] % 100 == 0 && checkTile [posX + 1, posY + 1] / 100 > 0) {
			_result++;
		}
		if(PP_GamePlayDatas.IsValidPuddingTilePos (posX + 1, posY) && checkTile [posX + 1, posY] % 100 == 0 && checkTile [posX + 1, posY] / 100 > 0) {
			_result++;
		}
		if(PP_GamePlayDatas.IsValidPuddingTilePos (posX + 1, posY - 1) && checkTile [posX + 1, posY - 1] % 100 == 0 && checkTile [posX + 1, posY - 1] / 100 > 0) {
			_result++;
		}
		if(PP_GamePlayDatas.IsValidPuddingTilePos (posX, posY - 1) && checkTile [posX, posY - 1] % 100 == 0 && checkTile [posX, posY - 1] / 100 > 0) {
			_result++;
		}
		if(PP_GamePlayDatas.IsValidPuddingTilePos (posX - 1, posY - 1) && checkTile [posX - 1, posY - 1] % 100 == 0 && checkTile [posX - 1, posY - 1] / 100 > 0) {
			_result++;
		}
		if(PP_GamePlayDatas.IsValidPuddingTilePos (posX - 1, posY) && checkTile [posX - 1, posY] % 100 == 0 && checkTile [posX - 1, posY] / 100 > 0) {
			_result++;
		}
		return _result;
	}
	
	/// <summary>
	/// Logs checkTile with the top row (y = 8) first and x running across.
	/// </summary>
	void CheckDebug_A () {
		Debug.Log ("=========================");
		string _debugText = string.Empty;
		for (int i = 8 ; i >= 0 ; i--) {
			_debugText = string.Empty;
			for (int j = 0 ; j <= 6 ; j++) {
				_debugText += " " + checkTile [j, i];
			}
			Debug.Log (_debugText);
		}
	}

	/// <summary>
	/// Same layout as CheckDebug_A, for completeTile.
	/// </summary>
	void CheckDebug_B () {
		Debug.Log ("=========================");
		string _debugText = string.Empty;
		for (int i = 8 ; i >= 0 ; i--) {
			_debugText = string.Empty;
			for (int j = 0 ; j <= 6 ; j++) {
				_debugText += " " + completeTile [j, i];
			}
			Debug.Log (_debugText);
		}
	}

	bool ScaleUpAroundPos (int posX, int posY) {
		bool _result = false;
		int _srcNumber = checkTile [posX, posY] / 100;
		// For example, seed 200 on wave 3 writes 203.
		int _insertType = _srcNumber * 100 + checkCount;
		if(ChangeIdleToScaleUp (posX - 1, posY + 1, _insertType, _srcNumber)) { _result = true; }
		if(ChangeIdleToScaleUp (posX    , posY + 1, _insertType, _srcNumber)) { _result = true; }
		if(ChangeIdleToScaleUp (posX + 1, posY + 1, _insertType, _srcNumber)) { _result = true; }
		if(ChangeIdleToScaleUp (posX + 1, posY    , _insertType, _srcNumber)) { _result = true; }
		if(ChangeIdleToScaleUp (posX + 1, posY - 1, _insertType, _srcNumber)) { _result = true; }
		if(ChangeIdleToScaleUp (posX    , posY - 1, _insertType, _srcNumber)) { _result = true; }
		if(ChangeIdleToScaleUp (posX - 1, posY - 1, _insertType, _srcNumber)) { _result = true; }
		if(ChangeIdleToScaleUp (posX - 1, posY    , _insertType, _srcNumber)) { _result = true; }
		return _result;
	}

	/// <summary>
	/// A free cell joins this wave. A wave cell of a different seed becomes a meeting cell and
	/// returns true. Seeds, blocked cells and the source's own cells are left as they are.
	/// </summary>
	bool ChangeIdleToScaleUp (int posX, int posY, int insertType, int srcNumber) {
		bool _result = false;
		if(PP_GamePlayDatas.IsValidPuddingTilePos (posX, posY)) {
			if(checkTile [posX, posY] == CheckType_Idle) {
				checkTile [posX, posY] = insertType;
			}
			else if(srcNumber != checkTile [posX, posY] / 100 && checkTile [posX, posY] / 100 > 0 && checkTile [posX, posY] % 100 != 0) {
				checkTile [posX, posY] = CheckType_Match;
				_result = true;
			}
		}
		return _result;
	}

	void ResetCheckTiles (int[,] tiles) {
		for (int i = 0 ; i < 7 ; i++) {
			for (int j = 0 ; j < 9 ; j++) {
				tiles [i, j] = CheckType_None;
			}
		}
	}

	/// <summary>
	/// With checkColor NONE nothing becomes free, so waves cannot grow. Only start and end cells
	/// that are already adjacent can connect.
	/// </summary>
	void FindSamePudding (int _startPosX, int _startPosY, int _endPosX, int _endPosY) {
		if(checkColor != PP_DefType.PUDDING_COLOR.NONE) {
			for (int i = 0 ; i < PP_GamePlayDatas.PuddingTile.GetLength (0) ; i++) {
				for (int j = 0 ; j < PP_GamePlayDatas.PuddingTile.GetLength (1) ; j++) {
					if(!PP_GamePlayDatas.PuddingTile [i, j].AllowTouch) {
						continue;
					}
					if(PP_GamePlayDatas.PuddingTile [i, j].PuddingColor == checkColor || PP_GamePlayDatas.PuddingTile [i, j].PuddingColor == PP_DefType.PUDDING_COLOR.RAINBOW) {
						if(checkTile [i, j] == CheckType_None) {
							checkTile [i, j] = CheckType_Idle;
						}
					}
				}
			}
			// Cells already in the current drag are blocked from the search.
			for (int i = 0 ; i < mPP_PuddingDragManager.dragPuddingList.Count ; i++) {
				checkTile [mPP_PuddingDragManager.dragPuddingList [i].PosX, mPP_PuddingDragManager.dragPuddingList [i].PosY] = CheckType_None;
			}
		}
	}

	PP_DefType.PUDDING_COLOR startColor = PP_DefType.PUDDING_COLOR.NONE;
	PP_DefType.PUDDING_COLOR endColor = PP_DefType.PUDDING_COLOR.NONE;
	PP_DefType.PUDDING_COLOR checkColor = PP_DefType.PUDDING_COLOR.NONE;

	/// <summary>
	/// A rainbow start takes the end's colour, and a plain-coloured start keeps its own. Anything
	/// else leaves NONE.
	/// </summary>
	void FindCheckColor () {
		if(startColor == PP_DefType.PUDDING_COLOR.RAINBOW) {
			if(endColor == PP_DefType.PUDDING_COLOR.NONE) {
			}
			else if(endColor == PP_DefType.PUDDING_COLOR.RED ||
			   endColor == PP_DefType.PUDDING_COLOR.YELLOW ||
			   endColor == PP_DefType.PUDDING_COLOR.ORANGE ||
			   endColor == PP_DefType.PUDDING_COLOR.GREEN ||
			   endColor == PP_DefType.PUDDING_COLOR.PURPLE ||
			   endColor == PP_DefType.PUDDING_COLOR.BLUE ||
			   endColor == PP_DefType.PUDDING_COLOR.BLACK) {
				checkColor = endColor;
			}
		}
		else if(startColor == PP_DefType.PUDDING_COLOR.RED ||
		   startColor == PP_DefType.PUDDING_COLOR.YELLOW ||
		   startColor == PP_DefType.PUDDING_COLOR.ORANGE ||
		   startColor == PP_DefType.PUDDING_COLOR.GREEN ||
		   startColor == PP_DefType.PUDDING_COLOR.PURPLE ||
		   startColor == PP_DefType.PUDDING_COLOR.BLUE ||
		   startColor == PP_DefType.PUDDING_COLOR.BLACK) {
			checkColor = startColor;
		}
	}
	
} //public class PathFindManager : MonoBehaviour
