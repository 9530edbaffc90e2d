/*
 * Rotates the puddings around each ROTATOR tile on the shared PP_GamePlayDatas.PuddingTile grid by
 * one step along a ring of its eight neighbours. MoveEffect_Rotator scans the grid. For each
 * rotator, GetNextPos gives the ring order and FindAroundPuddingList collects copies of the
 * occupied neighbours in that order. HOTween then slides each entry that has a game object to the
 * next slot, and the grid is rewritten so its data matches the tweens. The positions stored in
 * every tile and its PuddingClass are then rebuilt from the grid indices. ChangePuddingData
 * separately moves one pudding's fields from one tile to another and empties the source.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class PP_RotatorManager : MonoBehaviour 
{
	/// <summary>
	/// Receives the TweenComplete callback when each rotation tween ends, so it must be assigned
	/// before MoveEffect_Rotator runs.
	/// </summary>
	public PP_Pudding_Mover	mPP_Pudding_Mover;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	/// <summary>
	/// Plain grid coordinate pair returned by GetNextPos.
	/// </summary>
	private class Data_RotationPos
	{
		public int PosX, PosY;
	}
	
	/// <summary>
	/// Maps ring index 0–7 to a neighbour of (posX, posY) in the order (x-1,y+1), (x,y+1),
	/// (x+1,y+1), (x+1,y), (x+1,y-1), (x,y-1), (x-1,y-1), (x-1,y), so consecutive indices are
	/// adjacent cells around the centre. Any other index leaves both fields at their default 0.
	/// </summary>
	private Data_RotationPos GetNextPos(int index, int posX, int posY)
	{
		Data_RotationPos returnPos = new Data_RotationPos();
		if(index == 0)
		{
			returnPos.PosX = posX - 1;
			returnPos.PosY = posY + 1;
		}
		else if(index == 1)
		{
			returnPos.PosX = posX;
			returnPos.PosY = posY + 1;
		}
		else if(index == 2)
		{
			returnPos.PosX = posX + 1;
			returnPos.PosY = posY + 1;
		}
		else if(index == 3)
		{
			returnPos.PosX = posX + 1;
			returnPos.PosY = posY;
		}
		else if(index == 4)
		{
			returnPos.PosX = posX + 1;
			returnPos.PosY = posY - 1;
		}
		else if(index == 5)
		{
			returnPos.PosX = posX;
			returnPos.PosY = posY - 1;
		}
		else if(index == 6)
		{
			returnPos.PosX = posX - 1;
			returnPos.PosY = posY - 1;
		}
		else if(index == 7)
		{
			returnPos.PosX = posX - 1;
			returnPos.PosY = posY;
		}
		return returnPos;
	}
	
	/// <summary>
	/// Returns the first ring index whose neighbour is not NONE. If no neighbour qualifies, the
	/// loop runs out and returns 7, the same result as when only index 7 matches.
	/// </summary>
	private int FindFirstTempPudding(int posX, int posY)
	{
		int firstIndex = 0;
		
		for(int index = 0; index <= 7; index++)
		{
			firstIndex = index;
			Data_RotationPos tempPos = GetNextPos(index, posX, posY);
			if(PP_GamePlayDatas.PuddingTile[tempPos.PosX, tempPos.PosY].PuddingType != PP_DefType.PUDDING_TYPE.NONE)
				break;
		}
		return firstIndex;
	}
	
	/// <summary>
	/// Collects deep copies of every neighbour that is not NONE, in ring order, so NONE cells drop
	/// out and the ring closes over the remaining ones. The array access needs all eight neighbours
	/// inside PuddingTile's bounds.
	/// </summary>
	private List<PP_Data_Pudding> FindAroundPuddingList(int posX, int posY, bool IsdeepCopy)
	{
		List<PP_Data_Pudding> tempList = new List<PP_Data_Pudding>();
		
		for(int index = 0; index <= 7; index++)
		{
			Data_RotationPos tempPos = GetNextPos(index, posX, posY);
			if(PP_GamePlayDatas.PuddingTile[tempPos.PosX, tempPos.PosY].PuddingType != PP_DefType.PUDDING_TYPE.NONE)
			{
				tempList.Add(PP_GamePlayDatas.PuddingTile[tempPos.PosX, tempPos.PosY].DeepCopy());
				
				// EMPTY_2 entries get their coordinates set from the ring position, so every
				// entry's PosX/PosY can serve as its slot below. Other types keep the coordinates
				// carried in the copied data.
				if(tempList[tempList.Count - 1].PuddingType == PP_DefType.PUDDING_TYPE.EMPTY_2)
				{
					tempList[tempList.Count - 1].PosX = tempPos.PosX;
					tempList[tempList.Count - 1].PosY = tempPos.PosY;
				}
			}
		}
		return tempList;
	}
	
	/// <summary>
	/// Coroutine that handles every rotator synchronously in its first step, in x-then-y scan
	/// order, so a later rotator sees the grid as already rewritten by earlier ones. It then waits
	/// 0.5 s, longer than the 0.2 s tweens.
	/// </summary>
	public IEnumerator MoveEffect_Rotator()
	{
		for(int x = 0; x < PP_GamePlayDatas.PuddingTile.GetLength(0); x++)
		{
			for(int y = 0; y < PP_GamePlayDatas.PuddingTile.GetLength(1); y++)
			{
				if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.ROTATOR)
				{
					// Moves the rotator's object to z = -5, keeping x and y, before its scale
					// animation starts.
					PP_GamePlayDatas.PuddingTile[x, y].PuddingGameObject.transform.localPosition = new Vector3(PP_GamePlayDatas.PuddingTile[x, y].PuddingGameObject.transform.localPosition.x
						, PP_GamePlayDatas.PuddingTile[x, y].PuddingGameObject.transform.localPosition.y, -5);
					
					PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PlayAnim_Rotator_Scale();
					
					// Both lists come from identical calls. tempList supplies the entries that are
					// tweened and written into the grid, and tempList2 supplies only the slot
					// coordinates they are written to.
					List<PP_Data_Pudding> tempList = FindAroundPuddingList(x, y, false);
					List<PP_Data_Pudding> tempList2 = FindAroundPuddingList(x, y, true);
					
					for(int index = 0; index < tempList.Count; index++)
					{
						// Each entry heads to the next entry's slot and the last wraps to slot 0.
						// For example, with neighbours A, B, C found in ring order, A moves to B's
						// cell, B to C's and C to A's.
						int nextIndex = index + 1;
						
						if(nextIndex == tempList.Count)
							nextIndex = 0;
						// Entries without a game object are not animated but still shift in the
						// data rotation below.
						if(tempList[index].PuddingGameObject != null)
						{
							// Stops any tween already running on this transform before starting
							// the 0.2 s slide. On completion, TweenComplete receives the
							// destination cell.
							HOTween.Kill(tempList[index].PuddingGameObject.transform);
							HOTween.To(tempList[index].PuddingGameObject.transform, 0.2f,
								new TweenParms().Prop("localPosition", PP_Utils.GetPos(tempList[nextIndex].PosX, tempList[nextIndex].PosY))
								.Ease(EaseType.EaseOutQuad)
								.OnComplete(mPP_Pudding_Mover.TweenComplete, tempList[nextIndex].PosX, tempList[nextIndex].PosY));
						}
						
						
					}
					
					PP_Data_Pudding firstData = null;
					// Applies the same shift to the grid. Walking back from the end, the last
					// entry is held in firstData and every other entry at index i is stored at the
					// cell of entry i+1.
					for(int index = tempList.Count - 1; index >= 0; index--)
					{
						if(index == tempList.Count - 1)
						{
							firstData = tempList[index];
						}
						else
						{
							if(index + 1 < tempList.Count)
							{
								PP_GamePlayDatas.PuddingTile[tempList2[index + 1].PosX, tempList2[index + 1].PosY] = tempList[index];
							}
						}
					}
					
					// Closes the ring by placing the last entry at the first entry's cell,
					// matching the wrap-around tween. This step needs at least one occupied
					// neighbour, since it reads tempList2[0].
					PP_GamePlayDatas.PuddingTile[tempList2[0].PosX, tempList2[0].PosY] = firstData;
					
					// Rebuilds the stored coordinates over the whole grid after each rotator, so
					// every moved entry and its PuddingClass report the cell they now occupy.
					for(int x2 = 0; x2 < PP_GamePlayDatas.PuddingTile.GetLength(0); x2++)
					{
						for(int y2 = 0; y2 < PP_GamePlayDatas.PuddingTile.GetLength(1); y2++)
						{
							PP_GamePlayDatas.PuddingTile[x2, y2].PosX = x2;
							PP_GamePlayDatas.PuddingTile[x2, y2].PosY = y2;
							
							if(PP_GamePlayDatas.PuddingTile[x2, y2].PuddingClass != null)
							{
								PP_GamePlayDatas.PuddingTile[x2, y2].PuddingClass.PosX = x2;
								PP_GamePlayDatas.PuddingTile[x2, y2].PuddingClass.PosY = y2;
							}
						}
					}
				}
			}
		}
		
		yield return new WaitForSeconds(0.5f);
	}
	
	/// <summary>
	/// Copies the pudding's fields into the existing destination object instead of replacing it,
	/// then resets the source to an EMPTY_2 tile with position -1, no class, no game object, and
	/// moving and touch disabled. Source and destination must differ, because equal coordinates
	/// give one object and the reset would clear the copy.
	/// </summary>
	public void ChangePuddingData(int srcPosX, int srcPosY, int dstPosX, int dstPosY)
	{
		PP_Data_Pudding srcData = PP_GamePlayDatas.PuddingTile[srcPosX, srcPosY];
		PP_Data_Pudding dstData = PP_GamePlayDatas.PuddingTile[dstPosX, dstPosY];
		
		dstData.PosX = dstPosX;
		dstData.PosY = dstPosY;
		dstData.PuddingClass = srcData.PuddingClass;
		dstData.PuddingColor = srcData.PuddingColor;
		dstData.PuddingType = srcData.PuddingType;
		
		// The moved PuddingClass is updated too, so its own position, colour and type follow the
		// destination tile.
		if(dstData.PuddingClass != null)
		{
			dstData.PuddingClass.PosX = dstPosX;
			dstData.PuddingClass.PosY = dstPosY;
			dstData.PuddingClass.PuddingColor = srcData.PuddingColor;
			dstData.PuddingClass.PuddingType = srcData.PuddingType;
		}

		dstData.PuddingMagicType = srcData.PuddingMagicType;
		dstData.PuddingGameObject = srcData.PuddingGameObject;
		
		// PuddingLevel is copied here but is not reset on the source below.
		dstData.AllowMove = srcData.AllowMove;
		dstData.AllowTouch = srcData.AllowTouch;
		dstData.PuddingLevel = srcData.PuddingLevel;
		dstData.GhostIsStun = srcData.GhostIsStun;
		
		srcData.PosX = -1;
		srcData.PosY = -1;
		srcData.PuddingClass = null;
		srcData.PuddingColor = PP_DefType.PUDDING_COLOR.NONE;
		srcData.PuddingType = PP_DefType.PUDDING_TYPE.EMPTY_2;
		srcData.PuddingMagicType = PP_DefType.PUDDING_MAGIC.NORMAL;
		srcData.PuddingGameObject = null;
		
		srcData.AllowMove = false;
		srcData.AllowTouch = false;
		srcData.GhostIsStun = 0;
		
	}
}
