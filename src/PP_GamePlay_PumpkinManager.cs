/*
 * Drives the candy-dish tiles on the shared PP_GamePlayDatas.PuddingTile board.
 * CheckPumpkinAround, or ForceActive for a given cell, flags dishes, plays their action animation
 * and sets IsCheck. The StartPumpkinAction coroutine then walks the board. For each flagged dish
 * it turns a random plain NORMAL cell into a TARGET and flies a pooled candy sprite to that cell
 * along a curved HOTween path. When a flight ends, TweenComplete redraws the target cell, returns
 * the sprite to the pool and plays a fire effect there.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class PP_GamePlay_PumpkinManager : MonoBehaviour {

	public PP_GamePlay_EffectManager mPP_GamePlay_EffectManager;
	public PP_GamePuddingSetter mPP_GamePuddingSetter;

	public GameObject PuddingEffectCanvas;

	/// <summary>
	/// True from the moment any dish is flagged until StartPumpkinAction begins.
	/// </summary>
	public bool IsCheck = false;

	public void CheckPumpkinAround(int posX, int posY)
	{
		// A cell triggers its neighbours only if it is not marked for destruction and holds one of
		// the five listed kinds. Each of its four orthogonal neighbours that is a CANDYDISH gets
		// flagged. Bounds checks against both board dimensions make edge cells look only inward.
		if(PP_GamePlayDatas.PuddingTile[posX,posY].DestroyType == PP_DefType.DESTROY_TYPE.NONE)
		{
			if(PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL ||
			   PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType == PP_DefType.PUDDING_TYPE.TIME_NORMAL ||
			   PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType == PP_DefType.PUDDING_TYPE.CHAMELEON ||
			   PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType == PP_DefType.PUDDING_TYPE.ICE ||
			   PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType == PP_DefType.PUDDING_TYPE.RAINBOW)
			{
				// 1. 옆 테이블 검색. 
				// 옆에 호박 찾음
				// 호박 애니메이션 시작
				
				// Right
				if(posX + 1 < PP_GamePlayDatas.PuddingTile.GetLength(0))
				{
					if(PP_GamePlayDatas.PuddingTile[posX+1,posY].PuddingType == PP_DefType.PUDDING_TYPE.CANDYDISH)
					{
						IsCheck = true;
						PP_GamePlayDatas.PuddingTile[posX+1,posY].IsPumpkinAciton = true;
						PP_GamePlayDatas.PuddingTile[posX+1,posY].PuddingClass.PlayAnim_PumkinAction();
					}
				}
				
				// Left
				if(posX - 1 >= 0)
				{
					if(PP_GamePlayDatas.PuddingTile[posX-1,posY].PuddingType == PP_DefType.PUDDING_TYPE.CANDYDISH)
					{
						IsCheck = true;
						PP_GamePlayDatas.PuddingTile[posX-1,posY].IsPumpkinAciton = true;
						PP_GamePlayDatas.PuddingTile[posX-1,posY].PuddingClass.PlayAnim_PumkinAction();
					}
				}
				
				// Top
				if(posY + 1 < PP_GamePlayDatas.PuddingTile.GetLength(1))
				{
					if(PP_GamePlayDatas.PuddingTile[posX,posY+1].PuddingType == PP_DefType.PUDDING_TYPE.CANDYDISH)
					{
						IsCheck = true;
						PP_GamePlayDatas.PuddingTile[posX,posY+1].IsPumpkinAciton = true;
						PP_GamePlayDatas.PuddingTile[posX,posY+1].PuddingClass.PlayAnim_PumkinAction();
					}
				}
				
				// Bottom
				if(posY - 1 >= 0)
				{					
					if(PP_GamePlayDatas.PuddingTile[posX,posY-1].PuddingType == PP_DefType.PUDDING_TYPE.CANDYDISH)
					{	
						IsCheck = true;
						PP_GamePlayDatas.PuddingTile[posX,posY-1].IsPumpkinAciton = true;
						PP_GamePlayDatas.PuddingTile[posX,posY-1].PuddingClass.PlayAnim_PumkinAction();
					}
				}
			}
		}
	}

	/// <summary>
	/// Flags the given cell with no type or neighbour check, so the caller must pass a valid
	/// in-bounds cell.
	/// </summary>
	public void ForceActive(int posX, int posY)
	{
		IsCheck = true;

		PP_GamePlayDatas.PuddingTile[posX,posY].IsPumpkinAciton = true;
		PP_GamePlayDatas.PuddingTile[posX,posY].PuddingClass.PlayAnim_PumkinAction();
	}

	/// <summary>
	/// Scans with x in the outer loop and y in the inner loop. Each flagged dish is unflagged
	/// before its candy launches, so a later run will not launch it again. A frame is yielded
	/// between dishes, which staggers the launches. The closing half-second wait outlasts the
	/// 0.3-second flights for a caller that yields on this coroutine.
	/// </summary>
	public IEnumerator StartPumpkinAction()
	{		
		IsCheck = false;

		for(int i = 0; i < PP_GamePlayDatas.PuddingTile.GetLength(0); i++)
		{
			for(int j = 0; j < PP_GamePlayDatas.PuddingTile.GetLength(1); j++)
			{
				if(PP_GamePlayDatas.PuddingTile[i,j].IsPumpkinAciton == true)
				{
					PP_GamePlayDatas.PuddingTile[i,j].IsPumpkinAciton = false;
					PP_GamePlayDatas.PuddingTile[i,j].PuddingClass.PlayAnim_PumkinStart();		 								

					ChangeNormalToTarget(i, j);

					yield return null;
				}
			}
		}
		yield return new WaitForSeconds (0.5f);
	}

	/// <summary>
	/// Returns true as soon as any cell passes IsCheckAvalabelToChangeCandy, and scans the whole
	/// board only when none does.
	/// </summary>
	bool HasAvalabelToChangeCandy()
	{
		for(int x = 0; x < PP_GamePlayDatas.PuddingTile.GetLength(0); x++)
		{
			for(int y = 0; y < PP_GamePlayDatas.PuddingTile.GetLength(1); y++)
			{
				if(IsCheckAvalabelToChangeCandy(x, y))
				{
					return true;
				}
			}
		}

		return false;
	}

	bool IsCheckAvalabelToChangeCandy(int ranX, int ranY)
	{		
		if(PP_GamePlayDatas.PuddingTile[ranX,ranY].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL && 
		   PP_GamePlayDatas.PuddingTile[ranX,ranY].PuddingMagicType == PP_DefType.PUDDING_MAGIC.NORMAL)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Picks random cells until one is a NORMAL block with no magic type. If no such cell exists on
	/// the board, no candy is launched.
	/// </summary>
	void ChangeNormalToTarget(int posX, int posY)
	{
		// This guard keeps the random search below from looping forever on a board with no NORMAL,
		// non-magic cell.
		if(!HasAvalabelToChangeCandy())
		{
			return;
		}

		bool IsFinish = false;

		int ranX = -1;
		int ranY = -1;

		// Draws random cells until one qualifies. The chosen cell becomes TARGET at once, so a
		// later dish in the same pass cannot pick it again.
		do
		{
			ranX = Random.Range(0, PP_GamePlayDatas.PuddingTile.GetLength(0));
			ranY = Random.Range(0, PP_GamePlayDatas.PuddingTile.GetLength(1));

			if(IsCheckAvalabelToChangeCandy(ranX, ranY))
			{
				GameObject GO = PoolManager.Pools["PoolManager"].Spawn("Pudding").gameObject;

				PP_Pudding mPP_Pudding = GO.GetComponent<PP_Pudding>();
				mPP_Pudding.ResetData();

				GO.transform.parent = PuddingEffectCanvas.transform;

				Vector3 StartPos = PP_Utils.GetPos(posX, posY);				
				// The candy starts 70 units above the dish's cell position.
				StartPos.y = StartPos.y + 70.0f;

				GO.transform.localPosition = StartPos;

				mPP_Pudding.Img_Pudding.gameObject.SetActive(true);
				mPP_Pudding.Img_Pudding.dimensions = new Vector2(78.0f, 80.0f);

				mPP_Pudding.Img_Pudding.SetSprite("Candy");

				mPP_Pudding.StopAnim();

				PP_GamePlayDatas.PuddingTile[ranX,ranY].PuddingType = PP_DefType.PUDDING_TYPE.TARGET;
				
				PP_GamePlayDatas.PuddingTile[ranX,ranY].PuddingClass.PuddingType = PP_DefType.PUDDING_TYPE.TARGET;

				mPP_GamePuddingSetter.SetPuddingAllowMove(ranX, ranY);

				mPP_GamePuddingSetter.SetPuddingAllowTouch(ranX, ranY);

				
				Vector3[] PathArray = new Vector3[2];				

				Vector3 TempHoPos = Vector3.zero;

				Vector3 DestPos = Vector3.zero;
				
				// TempHoPos is the curve's control point. It starts at the midpoint between start
				// and target and is then pushed sideways by a share of the distance along the
				// other axis. For example, with start (0,70) and target (0,-230) in the same
				// column, the midpoint is (0,-80). The 300-unit height difference divided by 3
				// then moves x to 100 or -100 at random.
				TempHoPos.x = StartPos.x - (StartPos.x - PP_Utils.GetPos(ranX, ranY).x) / 2;				
				TempHoPos.y = StartPos.y - (StartPos.y - PP_Utils.GetPos(ranX, ranY).y) / 2;

				DestPos.x = StartPos.x - (StartPos.x - PP_Utils.GetPos(ranX, ranY).x) / 2;
				DestPos.y = StartPos.y - (StartPos.y - PP_Utils.GetPos(ranX, ranY).y) / 2;
				
				if(posX == ranX)
				{				
					if(Random.Range(0, 2) == 0)
					{
						TempHoPos.x = TempHoPos.x + (StartPos.y - PP_Utils.GetPos(ranX, ranY).y) / 3;
					}
					else
					{
						TempHoPos.x = TempHoPos.x - (StartPos.y - PP_Utils.GetPos(ranX, ranY).y) / 3;
					}
				}
				
				if(posY == ranY)
				{
					if(posX > ranX)
					{
						TempHoPos.y = TempHoPos.y + (StartPos.x - PP_Utils.GetPos(ranX, ranY).x) / 3;
					}
					if(posX < ranX)
					{
						TempHoPos.y = TempHoPos.y - (StartPos.x - PP_Utils.GetPos(ranX, ranY).x) / 3;
					}
				}

				// Diagonal targets bend the path by a fifth of the distance instead of a third.
				// The grid index comparisons choose the side, and the position differences set the
				// size.
				if(posX < ranX && posY < ranY)	// right up
				{					
					TempHoPos.x = TempHoPos.x + (StartPos.y - PP_Utils.GetPos(ranX, ranY).y) / 5;
					TempHoPos.y = TempHoPos.y - (StartPos.x - PP_Utils.GetPos(ranX, ranY).x) / 5;
				}
				
				if(posX > ranX && posY < ranY)	// left up
				{					
					TempHoPos.x = TempHoPos.x - (StartPos.y - PP_Utils.GetPos(ranX, ranY).y) / 5;					
					TempHoPos.y = TempHoPos.y + (StartPos.x - PP_Utils.GetPos(ranX, ranY).x) / 5;
				}
				
				if(posX < ranX && posY > ranY)	// right down
				{					
					TempHoPos.x = TempHoPos.x + (StartPos.y - PP_Utils.GetPos(ranX, ranY).y) / 5;					
					TempHoPos.y = TempHoPos.y - (StartPos.x - PP_Utils.GetPos(ranX, ranY).x) / 5;
				}
				
				if(posX > ranX && posY > ranY)	// left down
				{					
					TempHoPos.x = TempHoPos.x - (StartPos.y - PP_Utils.GetPos(ranX, ranY).y) / 5;
					TempHoPos.y = TempHoPos.y + (StartPos.x - PP_Utils.GetPos(ranX, ranY).x) / 5;
				}
				
				PathArray[0] = TempHoPos;
				PathArray[1] = PP_Utils.GetPos(ranX, ranY);			
				
				// The 0.3-second linear tween passes ranX, ranY and the sprite as OnComplete
				// parameters, which TweenComplete reads back by index.
				Holoville.HOTween.HOTween.To (GO.transform, 0.3f, new Holoville.HOTween.TweenParms ().Prop ("localPosition", 
	                                                                          new Holoville.HOTween.Plugins.PlugVector3Path (PathArray,
				                             Holoville.HOTween.PathType.Curved)).Ease (Holoville.HOTween.EaseType.Linear)
				             .OnComplete (TweenComplete, ranX, ranY, GO));
				
				IsFinish = true;
				
				break;
			}
		
		}while(IsFinish == false);
		

	}
	/// <summary>
	/// Reads parms as an object array in the order given to OnComplete: items 0 and 1 are the
	/// target cell and item 2 is the candy sprite. The cell is redrawn as its new type before the
	/// sprite is despawned and the fire effect plays there.
	/// </summary>
	private void TweenComplete (Holoville.HOTween.TweenEvent eventData)
	{						
		int ranX = System.Convert.ToInt32 (((System.Object[])eventData.parms) [0]);
		int ranY = System.Convert.ToInt32 (((System.Object[])eventData.parms) [1]);

		mPP_GamePuddingSetter.SetPuddingTypeAndColor(ranX, ranY);
		
		
		GameObject Tempobj = ((System.Object[])eventData.parms) [2] as GameObject;		
		PoolManager.Pools["PoolManager"].Despawn(Tempobj.transform);
						
		mPP_GamePlay_EffectManager.Play_Effect_PumpkinFire(ranX, ranY);				
	}
}
