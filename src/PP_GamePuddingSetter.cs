/*
 * Builds the puzzle board's visible pieces from two shared static grids:
 * PP_GamePlayDatas.PuddingTile for puddings and GamePlayDatas.BlockTile for blocks. Objects come
 * from the pool named "PoolManager", are parented under PuddingCanvas, and are stored back into
 * the tile so tile data and component point at each other. For puddings the path is spawn, then
 * SetPuddingTypeAndColor, then touch and move flags, then position. SetPuddingTypeAndColor may
 * rewrite a tile's type or colour and call itself again, so the flag setters must run after it and
 * read the final type. ResetBlocks and ResetWarpHole clear the canvases before a board is rebuilt.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GAF.Core;
using Holoville.HOTween;
using DefType;
using PathologicalGames;

/// <summary>
/// Scene component whose inspector fields supply the parent canvases and the managers that some
/// tile types register with during setup.
/// </summary>
public class PP_GamePuddingSetter : MonoBehaviour 
{
	/// <summary>
	/// Parent for every spawned pudding and block. ResetBlocks despawns its pooled children, so
	/// anything that must survive a reset should not live here.
	/// </summary>
	public GameObject PuddingCanvas;
	/// <summary>
	/// Only ResetWarpHole touches this canvas, and it destroys every child outright instead of
	/// returning them to a pool.
	/// </summary>
	public GameObject WarpHoleCanvas;
	/// <summary>
	/// ResetBlocks despawns the pooled children of this canvas alongside those of PuddingCanvas.
	/// </summary>
	public GameObject ChocolateCanvas;
	public GameObject Prefab_Block;
	/// <summary>
	/// Supplies TileWidth and TileHeight, which SetBlockPosPollution uses as the inclusive upper
	/// bounds of valid block coordinates.
	/// </summary>
	public GameBalanceDatas mGameBalanceDatas;
	public string[] SplitMapImage;
	public string[] SplitMapType;
	/// <summary>
	/// Receives SetChocolateTiles calls with a level of 1 to 3 whenever a tile type carries a
	/// chocolate background.
	/// </summary>
	public PP_GamePlay_ChocolateManager mPP_GamePlay_ChocolateManager;
	public PP_PuddingDragManager mPP_PuddingDragManager;
	/// <summary>
	/// Each SNOW_BOMB tile is added to this manager's list and set to level 1 during type setup.
	/// </summary>
	public SnowBombManager mSnowBombManager;
	/// <summary>
	/// Gates the TP_Random colour substitution in PresentBlockTile; when false, blocks keep
	/// whatever colour the tile data already holds.
	/// </summary>
	private bool isRandomBlock;

	
	public void SetPuddingBackground()
	{
	}

	/// <summary>
	/// Creates one fresh pudding at a cell, discarding whatever the tile referenced before. It
	/// resets the tile's colour, magic, destroy and chocolate state to defaults, keeps only the
	/// requested type, and runs the same setup chain as MakeBlockTile. The colour starts as RANDOM,
	/// so any type whose branch calls SetColorType ends up with a colour drawn from
	/// RandomColorTable.
	/// </summary>
	public void MakePudding(int posX, int posY, PP_DefType.PUDDING_TYPE pType)
	{
		// The old references are dropped before the spawn, so the tile never points at the
		// previous object while the new one is set up. Nothing here despawns that previous object.
		PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass = null;
		PP_GamePlayDatas.PuddingTile[posX, posY].PuddingGameObject = null;
		
		// Takes a "Pudding" instance from the shared pool. A pooled object may still carry state
		// from earlier use, which is why SetPuddingTypeAndColor begins by calling ResetData.
		GameObject obj = PoolManager.Pools["PoolManager"].Spawn("Pudding").gameObject;

		
		PP_GamePlayDatas.PuddingTile[posX, posY].PuddingGameObject = obj;
		PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass = obj.GetComponent<PP_Pudding>();
		
		// Assigning transform.parent keeps the object's world scale, which changes its local
		// scale. Resetting localScale to 1 makes the pudding take the canvas scale exactly.
		PP_GamePlayDatas.PuddingTile[posX, posY].PuddingGameObject.transform.parent = PuddingCanvas.transform;
		PP_GamePlayDatas.PuddingTile[posX, posY].PuddingGameObject.transform.localScale = new Vector3(1, 1, 1);
		
		// These fields are written before SetPuddingTypeAndColor runs, because that method reads
		// PuddingType and PuddingColor to choose its branch.
		PP_GamePlayDatas.PuddingTile[posX, posY].PosX = posX; 
		PP_GamePlayDatas.PuddingTile[posX, posY].PosY = posY; 
		PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType = pType;
		// RANDOM is resolved inside SetColorType into one concrete colour, which is then written
		// back to the tile. Types whose branch never calls SetColorType keep RANDOM.
		PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor = PP_DefType.PUDDING_COLOR.RANDOM;
		PP_GamePlayDatas.PuddingTile[posX, posY].PuddingMagicType = PP_DefType.PUDDING_MAGIC.NORMAL;
		PP_GamePlayDatas.PuddingTile[posX, posY].DestroyType = PP_DefType.DESTROY_TYPE.NORMAL;
		PP_GamePlayDatas.PuddingTile[posX, posY].TargetChocolate = PP_DefType.TARGET_CHOCOLATE.NORMAL;
		
		// The order matters. Type setup may rewrite PuddingType (for example NORMAL_MAGIC becomes
		// NORMAL), and the touch and move setters must see that final value. NORMAL_MAGIC
		// therefore ends with AllowMove true and AllowTouch true, as NORMAL does.
		SetPuddingTypeAndColor(posX, posY);
		SetPuddingAllowTouch(posX, posY);
		SetPuddingAllowMove(posX, posY);
		SetPuddingPos(PP_GamePlayDatas.PuddingTile[posX, posY].PuddingGameObject, posX, posY);
		
		// Copied after type setup so the component gets the concrete colour chosen for RANDOM
		// rather than RANDOM itself.
		PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.PosX = posX;
		PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.PosY = posY;
		PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.PuddingColor = PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor;

		// These two calls run last, after any magic state that SetPuddingTypeAndColor applied for
		// the type.
		PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.PlayAnim_EllaFen();
		PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.SetNoMagicPudding();
	}

	/// <summary>
	/// Builds the whole pudding grid from tile data that is already filled in, such as a loaded
	/// map. Unlike MakePudding it does not reset type, colour or magic fields, so each cell is set
	/// up from whatever PuddingType and PuddingColor it already holds. The outer index walks
	/// dimension 0 (x) and the inner index walks dimension 1 (y).
	/// </summary>
	public void MakeBlockTile()
	{
		for(int i = 0; i < PP_GamePlayDatas.PuddingTile.GetLength(0); i++)
		{
			for(int j = 0; j < PP_GamePlayDatas.PuddingTile.GetLength(1); j++)
			{
				PP_GamePlayDatas.PuddingTile[i, j].PuddingClass = null;
				PP_GamePlayDatas.PuddingTile[i, j].PuddingGameObject = null;
				
				GameObject obj = PoolManager.Pools["PoolManager"].Spawn("Pudding").gameObject;
				
				// The object is activated here, but type setup can deactivate it again, for
				// example for EMPTY_2 cells or types without a branch.
				obj.SetActive(true);
				PP_GamePlayDatas.PuddingTile[i, j].PuddingGameObject = obj;
				PP_GamePlayDatas.PuddingTile[i, j].PuddingClass = obj.GetComponent<PP_Pudding>();
				
				PP_GamePlayDatas.PuddingTile[i, j].PuddingGameObject.transform.parent = PuddingCanvas.transform;
				PP_GamePlayDatas.PuddingTile[i, j].PuddingGameObject.transform.localScale = new Vector3(1, 1, 1);
				
				// Same sequence as MakePudding: type and colour setup first, so the flags are
				// derived from the possibly rewritten type, and position last.
				SetPuddingTypeAndColor(i, j);
				SetPuddingAllowTouch(i, j);
				SetPuddingAllowMove(i, j);
				SetPuddingPos(PP_GamePlayDatas.PuddingTile[i, j].PuddingGameObject, i, j);
				
				PP_GamePlayDatas.PuddingTile[i, j].PuddingClass.PosX = i;
				PP_GamePlayDatas.PuddingTile[i, j].PuddingClass.PosY = j;
				// Both type and colour are copied after setup, because setup can change either
				// one, for example TARGET_BG_* becoming MOLD_1, or RANDOM resolving to RED.
				PP_GamePlayDatas.PuddingTile[i, j].PuddingClass.PuddingType = PP_GamePlayDatas.PuddingTile[i, j].PuddingType;
				PP_GamePlayDatas.PuddingTile[i, j].PuddingClass.PuddingColor = PP_GamePlayDatas.PuddingTile[i, j].PuddingColor;
			}
		}
	}
	
	/// <summary>
	/// Sets the tile's AllowMove from its type through an if/else chain. Types with no branch, such
	/// as EMPTY_2, NORMAL_MAGIC or the TARGET_BG_* types, leave AllowMove at its previous value.
	/// Callers run this after SetPuddingTypeAndColor so transient types have already been
	/// rewritten. Moveable types: NORMAL, TARGET, BRING, ICE, CHAMELEON, RAINBOW, CHEESE,
	/// TIME_NORMAL and BUTTERFLY_DESTROY. Every other listed type is fixed.
	/// </summary>
	public void SetPuddingAllowMove(int x, int y)
	{
		if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowMove = true;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.TARGET)
		{
			// TARGET pieces can move but cannot be touched, as set in SetPuddingAllowTouch, so
			// they are shifted only by board movement.
			PP_GamePlayDatas.PuddingTile[x, y].AllowMove = true;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_1)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowMove = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_2)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowMove = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_3)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowMove = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_1)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowMove = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_2)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowMove = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_3)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowMove = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.BRING)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowMove = true;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.ICE)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowMove = true;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.CHAMELEON)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowMove = true;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.ROTATOR)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowMove = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.BACTERIA)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowMove = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.RAINBOW)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowMove = true;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.TIME_BOMB)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowMove = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.CANDYDISH)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowMove = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.CHEESE)
		{
			// CHEESE also moves without being touchable.
			PP_GamePlayDatas.PuddingTile[x, y].AllowMove = true;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.INK)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowMove = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.SNOW)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowMove = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.BACTERIADISH)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowMove = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.SPIDER_WEB)
		{
			// SPIDER_WEB is fixed here but touchable in SetPuddingAllowTouch, the reverse of
			// CHEESE.
			PP_GamePlayDatas.PuddingTile[x, y].AllowMove = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.NINJA)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowMove = false;
		}		
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.GHOST)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowMove = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.TIME_NORMAL)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowMove = true;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.SNOWICE)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowMove = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.BUTTERFLY)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowMove = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.BUTTERFLY_DESTROY)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowMove = true;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.SNOW_BOMB)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowMove = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.CANNON_2 ||
		   		PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.CANNON_3)
		{
			// Both cannon sizes share one rule. SetPuddingTypeAndColor treats them the same way
			// too, differing only in rotation by colour.
			PP_GamePlayDatas.PuddingTile[x, y].AllowMove = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.SPIDER)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowMove = false;
		}
	}
	
	/// <summary>
	/// Sets AllowTouch from the tile's type. As with AllowMove, an unlisted type keeps its previous
	/// value. Touchable types: NORMAL, ICE, CHAMELEON, RAINBOW, TIME_NORMAL, BUTTERFLY_DESTROY and
	/// SPIDER_WEB. SPIDER_WEB is the only type that is touchable but not moveable, while TARGET,
	/// BRING and CHEESE are moveable but not touchable.
	/// </summary>
	public void SetPuddingAllowTouch(int x, int y)
	{
		if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowTouch = true;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.TARGET)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowTouch = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_1)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowTouch = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_2)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowTouch = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_3)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowTouch = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_1)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowTouch = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_2)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowTouch = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_3)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowTouch = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.BRING)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowTouch = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.ICE)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowTouch = true;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.CHAMELEON)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowTouch = true;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.ROTATOR)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowTouch = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.BACTERIA)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowTouch = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.RAINBOW)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowTouch = true;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.TIME_BOMB)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowTouch = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.CANDYDISH)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowTouch = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.CHEESE)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowTouch = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.INK)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowTouch = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.SNOW)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowTouch = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.BACTERIADISH)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowTouch = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.NINJA)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowTouch = false;
		}		
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.GHOST)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowTouch = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.TIME_NORMAL)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowTouch = true;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.SNOWICE)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowTouch = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.BUTTERFLY)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowTouch = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.BUTTERFLY_DESTROY)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowTouch = true;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.SNOW_BOMB)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowTouch = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.CANNON_2 ||
		   		PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.CANNON_3)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowTouch = false;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.SPIDER_WEB)
		{
			// A web cell can be touched even though SetPuddingAllowMove fixes it in place.
			PP_GamePlayDatas.PuddingTile[x, y].AllowTouch = true;
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.SPIDER)
		{
			PP_GamePlayDatas.PuddingTile[x, y].AllowTouch = false;
		}
	}
	
	/// <summary>
	/// Places a pudding by grid cell. x and y scale by the pudding size constants, and z gives each
	/// cell its own small depth. For x=3, y=2 the depth is -(30+2)/1000 = -0.032. The key x*10+y is
	/// distinct for each cell only while y stays between 0 and 9. A null object is ignored.
	/// </summary>
	public void SetPuddingPos(GameObject pudding, int x, int y)
	{
		if(pudding != null)
		{
			// The integer x*10+y is divided by the float 1000.0f, so the depth keeps its fraction
			// instead of truncating to zero.
			pudding.transform.localPosition = new Vector3(x*PP_GamePlayDatas.PUDDING_SIZE_X,
			                                              y*PP_GamePlayDatas.PUDDING_SIZE_Y,
			                                              -(x*10+y)/1000.0f);
		}
	}

	/// <summary>
	/// Configures a pudding's sprites and tile data for its current PuddingType. Several types are
	/// loading aliases: NORMAL_MAGIC*, HALFCHEESE, TARGET_BG_* and TARGET_BG_n_SPIDER rewrite the
	/// type (and sometimes the colour) into a real type and either call SetPuddingTypeAndColor
	/// again or finish inline. Recursion always ends because no rewritten type leads back to an
	/// alias branch. Types without a branch deactivate the whole object.
	/// </summary>
	public void SetPuddingTypeAndColor(int x, int y)
	{
		// Called before any branch, so every branch starts from the state ResetData leaves behind.
		// This also happens again on each recursive call.
		PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.ResetData();

		// Unity's Color is a struct returned by value. The copies are edited and assigned back,
		// which forces full opacity on both sprites whatever alpha they had before.
		Color color_pudding = PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.color;
		Color color_eye = PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.color;
		
		color_pudding.a = 1;
		color_eye.a = 1;
		
		PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.color = color_pudding;
		PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.color = color_eye;
		// The bacteria overlay takes the eye's colour, now at alpha 1, so it is opaque as well.
		PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Bacteria_2.color = color_eye;
		
		// The main pudding sprite starts visible. Branches that draw a different sprite (cannon,
		// time bomb, cheese, ink, candy dish, ninja, bacteria dish, ghost) hide it again.
		PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.gameObject.SetActive(true);
		
		if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL)
		{
			// SetColorType stops any running animation, and PlayAnim_EllaFen then starts the idle
			// animation. Reversing the two would leave the pudding still.
			SetColorType(x, y, true);
			
			PP_GamePlayDatas.PuddingTile[x, y].PuddingGameObject.SetActive(true);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PlayAnim_EllaFen();
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL_MAGIC)
		{
			// Both the tile and the component are switched to NORMAL before the colour is set, so
			// later code sees an ordinary pudding that carries magic state.
			PP_GamePlayDatas.PuddingTile[x, y].PuddingType = PP_DefType.PUDDING_TYPE.NORMAL;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PuddingType = PP_DefType.PUDDING_TYPE.NORMAL;

			SetColorType(x, y, true);
			
			PP_GamePlayDatas.PuddingTile[x, y].PuddingGameObject.SetActive(true);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PlayAnim_EllaFen();
			// NORMAL_MAGIC applies the NORMAL magic kind through SetMagicPudding. The LAND and
			// PORT variants below use SetMagicPudding_Spec with HORIZONTAL and VERTICAL.
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.SetMagicPudding(x, y, PP_DefType.PUDDING_MAGIC.NORMAL);
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL_MAGIC_LAND)
		{
			PP_GamePlayDatas.PuddingTile[x, y].PuddingType = PP_DefType.PUDDING_TYPE.NORMAL;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PuddingType = PP_DefType.PUDDING_TYPE.NORMAL;
			
			SetColorType(x, y, true);
			
			PP_GamePlayDatas.PuddingTile[x, y].PuddingGameObject.SetActive(true);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PlayAnim_EllaFen();
			// NORMAL_MAGIC_LAND maps to HORIZONTAL magic.
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.SetMagicPudding_Spec(x, y, PP_DefType.PUDDING_MAGIC.HORIZONTAL);
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL_MAGIC_PORT)
		{
			PP_GamePlayDatas.PuddingTile[x, y].PuddingType = PP_DefType.PUDDING_TYPE.NORMAL;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PuddingType = PP_DefType.PUDDING_TYPE.NORMAL;
			
			SetColorType(x, y, true);
			
			PP_GamePlayDatas.PuddingTile[x, y].PuddingGameObject.SetActive(true);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PlayAnim_EllaFen();
			// NORMAL_MAGIC_PORT maps to VERTICAL magic.
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.SetMagicPudding_Spec(x, y, PP_DefType.PUDDING_MAGIC.VERTICAL);
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.CANNON_2 ||
			PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.CANNON_3)
		{
			// A cannon draws only the cannon object. The main pudding sprite is hidden, and colour
			// selection is skipped.
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.gameObject.SetActive(false);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Cannon.SetActive(true);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.cannon_idle.gameObject.SetActive(true);
			
			// For cannons PuddingColor holds a direction rather than a colour, and it is copied to
			// the component unchanged.
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PuddingType = PP_GamePlayDatas.PuddingTile[x, y].PuddingType;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PuddingColor = PP_GamePlayDatas.PuddingTile[x, y].PuddingColor;
			
			// The direction becomes a z rotation: UP 0, RIGHT -90, LEFT 90, DOWN 180 degrees. Any
			// other colour leaves the rotation as the pooled object had it.
			if(PP_GamePlayDatas.PuddingTile[x, y].PuddingColor == PP_DefType.PUDDING_COLOR.CANON_UP)
			{
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Cannon.transform.localEulerAngles = new Vector3(0, 0, 0);
			}
			else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingColor == PP_DefType.PUDDING_COLOR.CANON_RIGHT)
			{
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Cannon.transform.localEulerAngles = new Vector3(0, 0, -90);
			}
			else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingColor == PP_DefType.PUDDING_COLOR.CANON_LEFT)
			{
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Cannon.transform.localEulerAngles = new Vector3(0, 0, 90);
			}
			else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingColor == PP_DefType.PUDDING_COLOR.CANON_DOWN)
			{
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Cannon.transform.localEulerAngles = new Vector3(0, 0, 180);
			}
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.TIME_NORMAL)
		{
			SetColorType(x, y, true);
			
			PP_GamePlayDatas.PuddingTile[x, y].PuddingGameObject.SetActive(true);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.TimePudding.SetActive(true);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.TimePudding_bomb_alert.SetActive(false);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PlayAnim_EllaFen();
			// The counter shows the shared PP_GamePlayDatas.TimePudding_Current_ScoreCount, so
			// every time pudding built at the same moment shows the same number.
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.TimePudding_Count.Text = PP_GamePlayDatas.TimePudding_Current_ScoreCount.ToString();
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.RAINBOW)
		{
			// A rainbow piece gets the fixed colour RAINBOW instead of passing through
			// SetColorType, so a RANDOM colour is never resolved for it.
			PP_GamePlayDatas.PuddingTile[x, y].PuddingColor = PP_DefType.PUDDING_COLOR.RAINBOW;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PuddingColor = PP_DefType.PUDDING_COLOR.RAINBOW;
			
			// Lower-centre anchor at y=-39 with an 80x84 size matches the geometry SetColorType
			// uses for coloured puddings, so the rainbow sits in the same spot.
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.anchor = tk2dBaseSprite.Anchor.LowerCenter;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.gameObject.transform.localPosition = new Vector3(0, -39, -1);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.dimensions = new Vector2(80, 84);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.SetSprite("Rainbow");
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.gameObject.transform.localPosition = new Vector3(1, -13, -3);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.SetSprite("Rainbow_Eye");
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.anchor = tk2dBaseSprite.Anchor.LowerCenter;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.dimensions = new Vector2(52, 35);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.StopAnim();
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.ICE)
		{
			SetColorType(x, y, true);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.ShowIce();
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.SNOWICE)
		{
			SetColorType(x, y, true);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.SnowIce.SetActive(true);
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.BUTTERFLY)
		{
			SetColorType(x, y, true);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.ButterFly.SetActive(true);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.ButterFly_Idle.SetActive(true);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.ButterFly_Move.SetActive(false);
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.CHAMELEON)
		{
			SetColorType(x, y, true);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.ShowHat();
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.TARGET)
		{
			// A target uses the lower-centre layout at y=-41. The shield and snow variants below
			// use a middle-centre anchor at y=-2.
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.anchor = tk2dBaseSprite.Anchor.LowerCenter;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.gameObject.transform.localPosition = new Vector3(0, -41, -1);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.dimensions = new Vector2(78, 80);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.SetSprite("Candy"); 
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.StopAnim();
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_1)
		{
			// The three shield levels differ only in sprite: Candy_Ice_1, Candy_Ice_2 and
			// Candy_Ice_3.
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.anchor = tk2dBaseSprite.Anchor.MiddleCenter;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.gameObject.transform.localPosition = new Vector3(0, -2, -1);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.dimensions = new Vector2(88, 84);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.SetSprite("Candy_Ice_1");
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.StopAnim();
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_2)
		{
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.anchor = tk2dBaseSprite.Anchor.MiddleCenter;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.gameObject.transform.localPosition = new Vector3(0, -2, -1);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.dimensions = new Vector2(88, 84);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.SetSprite("Candy_Ice_2");
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.StopAnim();
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_SHIELD_3)
		{
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.anchor = tk2dBaseSprite.Anchor.MiddleCenter;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.gameObject.transform.localPosition = new Vector3(0, -2, -1);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.dimensions = new Vector2(88, 84);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.SetSprite("Candy_Ice_3");
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.StopAnim();
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.SNOW)
		{
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.anchor = tk2dBaseSprite.Anchor.MiddleCenter;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.gameObject.transform.localPosition = new Vector3(0, -2, -1);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.dimensions = new Vector2(90, 90);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.SetSprite("Snow");
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.StopAnim();
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.TIME_BOMB)
		{
			// A time bomb draws on its own sprite, and the main pudding sprite is hidden at the
			// end of the branch.
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_TimeBomb.gameObject.SetActive(true);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_TimeBomb.anchor = tk2dBaseSprite.Anchor.MiddleCenter;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_TimeBomb.gameObject.transform.localPosition = new Vector3(1, -2, -1);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_TimeBomb.dimensions = new Vector2(80, 64);

			// PuddingLevel picks the sprite, Cloud_1 to Cloud_5. Levels 1 to 4 play the first
			// animation, and level 5 plays PlayAnim_TimeBomb_2. Any other level keeps the current
			// sprite and starts no animation.
			if(PP_GamePlayDatas.PuddingTile[x, y].PuddingLevel == 1)
			{
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_TimeBomb.SetSprite("Cloud_1"); 
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PlayAnim_TimeBomb_1();
			}
			else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingLevel == 2)
			{
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_TimeBomb.SetSprite("Cloud_2");
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PlayAnim_TimeBomb_1();
			}
			else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingLevel == 3)
			{
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_TimeBomb.SetSprite("Cloud_3");
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PlayAnim_TimeBomb_1();
			}
			else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingLevel == 4)
			{
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_TimeBomb.SetSprite("Cloud_4");
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PlayAnim_TimeBomb_1();
			}
			else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingLevel == 5)
			{
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_TimeBomb.SetSprite("Cloud_5");
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PlayAnim_TimeBomb_2();
			}
			
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.gameObject.SetActive(false);
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.CHEESE)
		{
			// Cheese also uses its own sprite, with the main sprite hidden at the end.
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Cheese.gameObject.SetActive(true);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Cheese.anchor = tk2dBaseSprite.Anchor.MiddleCenter;

			// Only levels 1 and 2 are configured. Level 2 shifts the sprite to x=-3 and narrows it
			// to 78 pixels wide. Other levels leave Img_Cheese shown with whatever sprite it
			// already had.
			if(PP_GamePlayDatas.PuddingTile[x, y].PuddingLevel == 1)
			{
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Cheese.gameObject.transform.localPosition = new Vector3(1, -1, -1);
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Cheese.dimensions = new Vector2(85, 80);
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Cheese.SetSprite("Cheese_1"); 
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PlayAnim_Cheese_1();
			}
			else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingLevel == 2)
			{
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Cheese.gameObject.transform.localPosition = new Vector3(-3, -1, -1);
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Cheese.dimensions = new Vector2(78, 80);
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Cheese.SetSprite("Cheese_2"); 
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PlayAnim_Cheese_2();
			}

			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.gameObject.SetActive(false);
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.HALFCHEESE)
		{
			// HALFCHEESE is stored as CHEESE at level 2 with no colour. The recursive call then
			// takes the CHEESE branch and draws Cheese_2.
			PP_GamePlayDatas.PuddingTile[x, y].PuddingType = PP_DefType.PUDDING_TYPE.CHEESE;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PuddingType = PP_DefType.PUDDING_TYPE.CHEESE;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingColor = PP_DefType.PUDDING_COLOR.NONE;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PuddingColor = PP_DefType.PUDDING_COLOR.NONE;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingLevel = 2;

			SetPuddingTypeAndColor(x, y);
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_1)
		{
			// The three mold levels share geometry and animation and differ only in sprite name.
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.anchor = tk2dBaseSprite.Anchor.MiddleCenter;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.gameObject.transform.localPosition = new Vector3(0, 0, -1);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.dimensions = new Vector2(83, 81);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.SetSprite("Mold"); 
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PlayAnim_Mold();
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_2)
		{
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.anchor = tk2dBaseSprite.Anchor.MiddleCenter;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.gameObject.transform.localPosition = new Vector3(0, 0, -1);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.dimensions = new Vector2(83, 81);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.SetSprite("Mold_2"); 
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PlayAnim_Mold();
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.MOLD_3)
		{
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.anchor = tk2dBaseSprite.Anchor.MiddleCenter;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.gameObject.transform.localPosition = new Vector3(0, 0, -1);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.dimensions = new Vector2(83, 81);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.SetSprite("Mold_3"); 
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PlayAnim_Mold();
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.INK)
		{
			// Ink swaps the main sprite for Img_Ink. No animation call is made here.
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.gameObject.SetActive(false);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Ink.gameObject.SetActive(true);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Ink.anchor = tk2dBaseSprite.Anchor.MiddleCenter;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Ink.gameObject.transform.localPosition = new Vector3(0, -2.5f, -1);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Ink.dimensions = new Vector2(80, 81);
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.BRING)
		{
			// BRING sets a fixed sprite and stops the animation, so its PuddingColor is never
			// resolved.
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.anchor = tk2dBaseSprite.Anchor.MiddleCenter;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.gameObject.transform.localPosition = new Vector3(0, 0, -1);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.dimensions = new Vector2(80, 80);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.SetSprite("Icecream"); 
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.StopAnim();
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.CANDYDISH)
		{
			// A candy dish shows only the Pumpkin object.
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.gameObject.SetActive(false);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.StopAnim();
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Pumpkin.SetActive(true);
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.NINJA)
		{
			// A ninja replaces the pudding sprite with NinjaGO and the Ninja object and starts the
			// ninja idle animation.
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.NinjaGO.SetActive(true);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.gameObject.SetActive(false);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Anim_NinjaIdle();
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Ninja.SetActive(true);
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.SNOW_BOMB)
		{
			// A snow bomb gets no colour (NONE) and is registered with the snow bomb manager at
			// level 1. The manager call comes after the component's type and colour are set.
			PP_GamePlayDatas.PuddingTile[x, y].PuddingType = PP_DefType.PUDDING_TYPE.SNOW_BOMB;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PuddingType = PP_DefType.PUDDING_TYPE.SNOW_BOMB;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingColor = PP_DefType.PUDDING_COLOR.NONE;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PuddingColor = PP_DefType.PUDDING_COLOR.NONE;
			
			mSnowBombManager.AddSnowBombList(PP_GamePlayDatas.PuddingTile[x, y].PuddingClass);
			mSnowBombManager.SetSnowBomb(x, y, 1);
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.BACTERIADISH)
		{
			// A bacteria dish hides the pudding sprite and any ice before showing the factory
			// object and its animation.
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.gameObject.SetActive(false);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.StopAnim();
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.HideIce();
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_BacteriaFactory.SetActive(true);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PlayAnim_BacteriaFactory();
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.BACTERIA)
		{
			// A bacteria piece stacks three sprites: the Bacteria_2 overlay, the eye sprite (set
			// to Bacteria_3) and the main sprite (set to Bacteria_1), each at its own offset.
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.HideIce();
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Bacteria_2.gameObject.SetActive(true);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Bacteria_2.gameObject.transform.localPosition = new Vector3(0, 1.5f, -1);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.SetEnableEye(true);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.SetSprite("Bacteria_3");
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.anchor = tk2dBaseSprite.Anchor.MiddleCenter;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.gameObject.transform.localPosition = new Vector3(0, 2.1f, -3);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.dimensions = new Vector2(55, 20);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.anchor = tk2dBaseSprite.Anchor.MiddleCenter;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.gameObject.transform.localPosition = new Vector3(0, 1, -1);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.dimensions = new Vector2(85, 80);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.SetSprite("Bacteria_1"); 
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PlayAnim_Bacteria();
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.ROTATOR)
		{
			// A rotator uses its own body and eye sprites. The eye is enabled here, unlike
			// coloured puddings, where SetColorType disables it.
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.SetEnableEye(true);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.SetSprite("Rotator_Eye");
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.anchor = tk2dBaseSprite.Anchor.MiddleCenter;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.gameObject.transform.localPosition = new Vector3(0, -1, -3);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.dimensions = new Vector2(40, 26);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.anchor = tk2dBaseSprite.Anchor.MiddleCenter;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.gameObject.transform.localPosition = new Vector3(0, 0, -1);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.dimensions = new Vector2(80, 80);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.SetSprite("Rotator"); 
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PlayAnim_Rotator();
		}
		else if(
			PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_BG_1 ||
			PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_BG_2 ||
			PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_BG_3)
		{
			// A TARGET_BG_n cell places chocolate of level n under the piece. PuddingColor then
			// says what sits on top: NONE leaves the cell empty, and the other listed colours
			// become the matching type. For example, TARGET_BG_2 with colour MOLD_1 places level-2
			// chocolate, rewrites the type to MOLD_1 and recurses into the mold branch.
			if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_BG_1)
			{
				mPP_GamePlay_ChocolateManager.SetChocolateTiles(x, y, 1);
			}
			else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_BG_2)
			{
				mPP_GamePlay_ChocolateManager.SetChocolateTiles(x, y, 2);
			}
			else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_BG_3)
			{
				mPP_GamePlay_ChocolateManager.SetChocolateTiles(x, y, 3);
			}
			
			// With no piece on top, the cell becomes EMPTY_2 and the whole object is hidden, so
			// only the chocolate shows.
			if(PP_GamePlayDatas.PuddingTile[x, y].PuddingColor == PP_DefType.PUDDING_COLOR.NONE)
			{
				PP_GamePlayDatas.PuddingTile[x, y].PuddingType = PP_DefType.PUDDING_TYPE.EMPTY_2;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PuddingType = PP_DefType.PUDDING_TYPE.EMPTY_2;
				
				PP_GamePlayDatas.PuddingTile[x, y].PuddingGameObject.SetActive(false);
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.gameObject.SetActive(false);
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Ninja.SetActive(false);
			}
			else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingColor == PP_DefType.PUDDING_COLOR.BACTERIA)
			{
				PP_GamePlayDatas.PuddingTile[x, y].PuddingType = PP_DefType.PUDDING_TYPE.BACTERIA;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PuddingType = PP_DefType.PUDDING_TYPE.BACTERIA;
				// The type now names a real branch, so the recursive call draws it. The colour
				// stays as it was.
				SetPuddingTypeAndColor(x, y);
			}
			else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingColor == PP_DefType.PUDDING_COLOR.MOLD_1)
			{
				PP_GamePlayDatas.PuddingTile[x, y].PuddingType = PP_DefType.PUDDING_TYPE.MOLD_1;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PuddingType = PP_DefType.PUDDING_TYPE.MOLD_1;
				SetPuddingTypeAndColor(x, y);
			}
			
			else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingColor == PP_DefType.PUDDING_COLOR.MOLD_2)
			{
				PP_GamePlayDatas.PuddingTile[x, y].PuddingType = PP_DefType.PUDDING_TYPE.MOLD_2;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PuddingType = PP_DefType.PUDDING_TYPE.MOLD_2;
				SetPuddingTypeAndColor(x, y);
			}
			else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingColor == PP_DefType.PUDDING_COLOR.MOLD_3)
			{
				PP_GamePlayDatas.PuddingTile[x, y].PuddingType = PP_DefType.PUDDING_TYPE.MOLD_3;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PuddingType = PP_DefType.PUDDING_TYPE.MOLD_3;
				SetPuddingTypeAndColor(x, y);
			}
			else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingColor == PP_DefType.PUDDING_COLOR.SNOW)
			{
				PP_GamePlayDatas.PuddingTile[x, y].PuddingType = PP_DefType.PUDDING_TYPE.SNOW;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PuddingType = PP_DefType.PUDDING_TYPE.SNOW;
				SetPuddingTypeAndColor(x, y);
			}
			
			else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingColor == PP_DefType.PUDDING_COLOR.BUTTERFLY)
			{
				PP_GamePlayDatas.PuddingTile[x, y].PuddingType = PP_DefType.PUDDING_TYPE.BUTTERFLY;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PuddingType = PP_DefType.PUDDING_TYPE.BUTTERFLY;
				// Piece types that need a real colour also reset PuddingColor to RANDOM before
				// recursing, so SetColorType in the new branch picks a concrete colour.
				PP_GamePlayDatas.PuddingTile[x, y].PuddingColor = PP_DefType.PUDDING_COLOR.RANDOM;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PuddingColor = PP_DefType.PUDDING_COLOR.RANDOM;
				SetPuddingTypeAndColor(x, y);
			}
			else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingColor == PP_DefType.PUDDING_COLOR.CHEESE)
			{
				PP_GamePlayDatas.PuddingTile[x, y].PuddingType = PP_DefType.PUDDING_TYPE.CHEESE;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PuddingType = PP_DefType.PUDDING_TYPE.CHEESE;
				// CHEESE keeps whatever PuddingLevel the tile already holds. The HALFCHEESE path
				// is the one that forces level 2.
				SetPuddingTypeAndColor(x, y);
			}
			else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingColor == PP_DefType.PUDDING_COLOR.SPIDER_WEB_PUDDING)
			{
				PP_GamePlayDatas.PuddingTile[x, y].PuddingType = PP_DefType.PUDDING_TYPE.SPIDER_WEB;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PuddingType = PP_DefType.PUDDING_TYPE.SPIDER_WEB;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingColor = PP_DefType.PUDDING_COLOR.RANDOM;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PuddingColor = PP_DefType.PUDDING_COLOR.RANDOM;
				SetPuddingTypeAndColor(x, y);
			}
			else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingColor == PP_DefType.PUDDING_COLOR.SNOWICE)
			{
				PP_GamePlayDatas.PuddingTile[x, y].PuddingType = PP_DefType.PUDDING_TYPE.SNOWICE;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PuddingType = PP_DefType.PUDDING_TYPE.SNOWICE;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingColor = PP_DefType.PUDDING_COLOR.RANDOM;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PuddingColor = PP_DefType.PUDDING_COLOR.RANDOM;
				SetPuddingTypeAndColor(x, y);
			}
			else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingColor == PP_DefType.PUDDING_COLOR.NORMAL_MAGIC)
			{
				PP_GamePlayDatas.PuddingTile[x, y].PuddingType = PP_DefType.PUDDING_TYPE.NORMAL_MAGIC;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PuddingType = PP_DefType.PUDDING_TYPE.NORMAL_MAGIC;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingColor = PP_DefType.PUDDING_COLOR.RANDOM;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PuddingColor = PP_DefType.PUDDING_COLOR.RANDOM;
				SetPuddingTypeAndColor(x, y);
			}
			else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingColor == PP_DefType.PUDDING_COLOR.NORMAL_MAGIC_LAND)
			{
				PP_GamePlayDatas.PuddingTile[x, y].PuddingType = PP_DefType.PUDDING_TYPE.NORMAL_MAGIC_LAND;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PuddingType = PP_DefType.PUDDING_TYPE.NORMAL_MAGIC_LAND;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingColor = PP_DefType.PUDDING_COLOR.RANDOM;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PuddingColor = PP_DefType.PUDDING_COLOR.RANDOM;
				SetPuddingTypeAndColor(x, y);
			}
			else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingColor == PP_DefType.PUDDING_COLOR.NORMAL_MAGIC_PORT)
			{
				PP_GamePlayDatas.PuddingTile[x, y].PuddingType = PP_DefType.PUDDING_TYPE.NORMAL_MAGIC_PORT;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PuddingType = PP_DefType.PUDDING_TYPE.NORMAL_MAGIC_PORT;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingColor = PP_DefType.PUDDING_COLOR.RANDOM;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PuddingColor = PP_DefType.PUDDING_COLOR.RANDOM;
				SetPuddingTypeAndColor(x, y);
			}
			else
			{
				// Any other colour is treated as a plain pudding of that colour. SetColorType is
				// called directly instead of recursing, so this path does not reactivate the
				// object or start the idle animation.
				PP_GamePlayDatas.PuddingTile[x, y].PuddingType = PP_DefType.PUDDING_TYPE.NORMAL;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PuddingType = PP_DefType.PUDDING_TYPE.NORMAL;
				SetColorType(x, y, true);
			}
			
			// Runs after whichever sub-branch ran, including any recursive call, so every
			// TARGET_BG_* cell ends with its animation stopped.
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.StopAnim();
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.SPIDER_WEB)
		{
			// Web and spider pieces reset their web state to Normal. Spiders are also set to Idle,
			// and both take a real colour from SetColorType.
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.SetWebState(WebManager.WebState.Normal);
			SetColorType(x, y, true);
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.SPIDER)
		{
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.SetWebState(WebManager.WebState.Normal);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.SetSpiderState(SpiderManager.SpiderState.Idle);
			SetColorType(x, y, true);
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_BG_1_SPIDER)
		{
			// The SPIDER variants of TARGET_BG place chocolate at level 1, 2 or 3 and turn into
			// SPIDER inline, without recursing. Only the tile's type is rewritten here.
			// MakeBlockTile copies it to the component afterwards.
			mPP_GamePlay_ChocolateManager.SetChocolateTiles(x, y, 1);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingType = PP_DefType.PUDDING_TYPE.SPIDER;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.SetWebState(WebManager.WebState.Normal);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.SetSpiderState(SpiderManager.SpiderState.Idle);
			SetColorType(x, y, true);
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_BG_2_SPIDER)
		{
			mPP_GamePlay_ChocolateManager.SetChocolateTiles(x, y, 2);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingType = PP_DefType.PUDDING_TYPE.SPIDER;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.SetWebState(WebManager.WebState.Normal);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.SetSpiderState(SpiderManager.SpiderState.Idle);
			SetColorType(x, y, true);
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.TARGET_BG_3_SPIDER)
		{
			mPP_GamePlay_ChocolateManager.SetChocolateTiles(x, y, 3);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingType = PP_DefType.PUDDING_TYPE.SPIDER;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.SetWebState(WebManager.WebState.Normal);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.SetSpiderState(SpiderManager.SpiderState.Idle);
			SetColorType(x, y, true);
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.GHOST)
		{
			// A ghost shows only its normal pose, and GhostIsStun is reset to 0 so a pooled object
			// does not start out stunned.
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.gameObject.SetActive(false);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Ghost.SetActive(true);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Ghost_Normal.SetActive(true);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Ghost_Move.SetActive(false);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Ghost_Stun.SetActive(false);
			PP_GamePlayDatas.PuddingTile[x, y].GhostIsStun = 0;
		}
		else
		{
			// Any type without a branch, such as EMPTY_2 or unconfigured types, leaves the whole
			// object inactive.
			PP_GamePlayDatas.PuddingTile[x, y].PuddingGameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Draws a pudding in its colour. The six basic colours and BLACK map to fixed sprites. RANDOM
	/// first draws a colour from PP_GamePlayDatas.RandomColorTable and writes it back to the tile
	/// and component. Any other colour changes no sprite. isStopAnim decides whether the animation
	/// is stopped at the end. Every call in this file passes true.
	/// </summary>
	public void SetColorType(int x, int y, bool isStopAnim)
	{
		// Each fixed colour uses the same layout: body anchored lower-centre at y=-39 and 80x84,
		// eye at (1,-13) and 52x35. Only the sprite names differ.
		if(PP_GamePlayDatas.PuddingTile[x, y].PuddingColor == PP_DefType.PUDDING_COLOR.BLUE)
		{
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.anchor = tk2dBaseSprite.Anchor.LowerCenter;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.gameObject.transform.localPosition = new Vector3(0, -39, -1);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.dimensions = new Vector2(80, 84);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.SetSprite("Pudding_Blue"); 
			// The eye is disabled but still given the matching sprite and layout, so it shows
			// correctly if enabled later.
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.SetEnableEye(false);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.gameObject.transform.localPosition = new Vector3(1, -13, -3);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.SetSprite("Pudding_Blue_Eye_Open");
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.anchor = tk2dBaseSprite.Anchor.LowerCenter;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.dimensions = new Vector2(52, 35);
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingColor == PP_DefType.PUDDING_COLOR.GREEN)
		{
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.anchor = tk2dBaseSprite.Anchor.LowerCenter;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.gameObject.transform.localPosition = new Vector3(0, -39, -1);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.dimensions = new Vector2(80, 84);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.SetSprite("Pudding_Green"); 
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.SetEnableEye(false);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.gameObject.transform.localPosition = new Vector3(1, -13, -3);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.SetSprite("Pudding_Green_Eye_Open");
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.anchor = tk2dBaseSprite.Anchor.LowerCenter;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.dimensions = new Vector2(52, 35);
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingColor == PP_DefType.PUDDING_COLOR.ORANGE)
		{
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.anchor = tk2dBaseSprite.Anchor.LowerCenter;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.gameObject.transform.localPosition = new Vector3(0, -39, -1);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.dimensions = new Vector2(80, 84);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.SetSprite("Pudding_Orange"); 
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.SetEnableEye(false);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.gameObject.transform.localPosition = new Vector3(1, -13, -3);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.SetSprite("Pudding_Orange_Eye_Open");
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.anchor = tk2dBaseSprite.Anchor.LowerCenter;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.dimensions = new Vector2(52, 35);
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingColor == PP_DefType.PUDDING_COLOR.PURPLE)
		{
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.anchor = tk2dBaseSprite.Anchor.LowerCenter;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.gameObject.transform.localPosition = new Vector3(0, -39, -1);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.dimensions = new Vector2(80, 84);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.SetSprite("Pudding_Purple"); 
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.SetEnableEye(false);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.gameObject.transform.localPosition = new Vector3(1, -13, -3);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.SetSprite("Pudding_Purple_Eye_Open");
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.anchor = tk2dBaseSprite.Anchor.LowerCenter;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.dimensions = new Vector2(52, 35);
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingColor == PP_DefType.PUDDING_COLOR.RED)
		{
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.anchor = tk2dBaseSprite.Anchor.LowerCenter;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.gameObject.transform.localPosition = new Vector3(0, -39, -1);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.dimensions = new Vector2(80, 84);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.SetSprite("Pudding_Red"); 
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.SetEnableEye(false);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.gameObject.transform.localPosition = new Vector3(1, -13, -3);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.SetSprite("Pudding_Red_Eye_Open");
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.anchor = tk2dBaseSprite.Anchor.LowerCenter;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.dimensions = new Vector2(52, 35);
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingColor == PP_DefType.PUDDING_COLOR.YELLOW)
		{
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.anchor = tk2dBaseSprite.Anchor.LowerCenter;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.gameObject.transform.localPosition = new Vector3(0, -39, -1);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.dimensions = new Vector2(80, 84);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.SetSprite("Pudding_Yellow"); 
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.SetEnableEye(false);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.gameObject.transform.localPosition = new Vector3(1, -13, -3);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.SetSprite("Pudding_Yellow_Eye_Open");
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.anchor = tk2dBaseSprite.Anchor.LowerCenter;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.dimensions = new Vector2(52, 35);
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingColor == PP_DefType.PUDDING_COLOR.BLACK)
		{
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.anchor = tk2dBaseSprite.Anchor.LowerCenter;
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.gameObject.transform.localPosition = new Vector3(0, -39, -1);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.dimensions = new Vector2(80, 84);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.SetSprite("Pudding_Black");
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.SetEnableEye(false);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.gameObject.transform.localPosition = new Vector3(1, -13, -3);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.SetSprite("Pudding_Black_Eye_Open");
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.anchor = tk2dBaseSprite.Anchor.LowerCenter;
			// BLACK uses a wider eye (70 instead of 52) and is the only colour that also applies
			// magic, using the tile's stored PuddingMagicType.
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.dimensions = new Vector2(70, 35);
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.SetMagicPudding_Spec(x, y, PP_GamePlayDatas.PuddingTile[x, y].PuddingMagicType);
		}
		else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingColor == PP_DefType.PUDDING_COLOR.RANDOM)
		{
			// Random.Range with int arguments excludes the maximum, so the index runs from 0 to
			// Count-1 and each table entry is equally likely. Listing a colour twice doubles its
			// chance. The table must not be empty, because Range(0,0) returns 0 and there is no
			// entry 0.
			int randomValue = UnityEngine.Random.Range(0, PP_GamePlayDatas.RandomColorTable.Count); 
			PP_DefType.PUDDING_COLOR pColor = PP_GamePlayDatas.RandomColorTable[randomValue];
			
			if(pColor == PP_DefType.PUDDING_COLOR.BLUE)
			{
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.anchor = tk2dBaseSprite.Anchor.LowerCenter;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.gameObject.transform.localPosition = new Vector3(0, -39, -1);
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.dimensions = new Vector2(80, 84);
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.SetSprite("Pudding_Blue"); 
				
				// Writing the drawn colour back means RANDOM is resolved once. A later call sees
				// BLUE and takes the fixed-colour branch instead of drawing again.
				PP_GamePlayDatas.PuddingTile[x, y].PuddingColor = PP_DefType.PUDDING_COLOR.BLUE;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PuddingColor = PP_DefType.PUDDING_COLOR.BLUE;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.SetEnableEye(false);
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.gameObject.transform.localPosition = new Vector3(1, -13, -3);
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.SetSprite("Pudding_Blue_Eye_Open");
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.anchor = tk2dBaseSprite.Anchor.LowerCenter;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.dimensions = new Vector2(52, 35);
			}
			else if(pColor == PP_DefType.PUDDING_COLOR.GREEN)
			{
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.anchor = tk2dBaseSprite.Anchor.LowerCenter;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.gameObject.transform.localPosition = new Vector3(0, -39, -1);
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.dimensions = new Vector2(80, 84);
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.SetSprite("Pudding_Green");
				
				PP_GamePlayDatas.PuddingTile[x, y].PuddingColor = PP_DefType.PUDDING_COLOR.GREEN;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PuddingColor = PP_DefType.PUDDING_COLOR.GREEN;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.SetEnableEye(false);
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.gameObject.transform.localPosition = new Vector3(1, -13, -3);
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.SetSprite("Pudding_Green_Eye_Open");
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.anchor = tk2dBaseSprite.Anchor.LowerCenter;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.dimensions = new Vector2(52, 35);
			}
			else if(pColor == PP_DefType.PUDDING_COLOR.ORANGE)
			{
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.anchor = tk2dBaseSprite.Anchor.LowerCenter;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.gameObject.transform.localPosition = new Vector3(0, -39, -1);
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.dimensions = new Vector2(80, 84);
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.SetSprite("Pudding_Orange");
				
				PP_GamePlayDatas.PuddingTile[x, y].PuddingColor = PP_DefType.PUDDING_COLOR.ORANGE;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PuddingColor = PP_DefType.PUDDING_COLOR.ORANGE;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.SetEnableEye(false);
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.gameObject.transform.localPosition = new Vector3(1, -13, -3);
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.SetSprite("Pudding_Orange_Eye_Open");
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.anchor = tk2dBaseSprite.Anchor.LowerCenter;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.dimensions = new Vector2(52, 35);
			}
			else if(pColor == PP_DefType.PUDDING_COLOR.PURPLE)
			{
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.anchor = tk2dBaseSprite.Anchor.LowerCenter;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.gameObject.transform.localPosition = new Vector3(0, -39, -1);
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.dimensions = new Vector2(80, 84);
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.SetSprite("Pudding_Purple");
				
				PP_GamePlayDatas.PuddingTile[x, y].PuddingColor = PP_DefType.PUDDING_COLOR.PURPLE;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PuddingColor = PP_DefType.PUDDING_COLOR.PURPLE;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.SetEnableEye(false);
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.gameObject.transform.localPosition = new Vector3(1, -13, -3);
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.SetSprite("Pudding_Purple_Eye_Open");
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.anchor = tk2dBaseSprite.Anchor.LowerCenter;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.dimensions = new Vector2(52, 35);
			}
			else if(pColor == PP_DefType.PUDDING_COLOR.RED)
			{
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.anchor = tk2dBaseSprite.Anchor.LowerCenter;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.gameObject.transform.localPosition = new Vector3(0, -39, -1);
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.dimensions = new Vector2(80, 84);
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.SetSprite("Pudding_Red");
				
				PP_GamePlayDatas.PuddingTile[x, y].PuddingColor = PP_DefType.PUDDING_COLOR.RED;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PuddingColor = PP_DefType.PUDDING_COLOR.RED;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.SetEnableEye(false);
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.gameObject.transform.localPosition = new Vector3(1, -13, -3);
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.SetSprite("Pudding_Red_Eye_Open");
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.anchor = tk2dBaseSprite.Anchor.LowerCenter;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.dimensions = new Vector2(52, 35);
			}
			else if(pColor == PP_DefType.PUDDING_COLOR.YELLOW)
			{
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.anchor = tk2dBaseSprite.Anchor.LowerCenter;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.gameObject.transform.localPosition = new Vector3(0, -39, -1);
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.dimensions = new Vector2(80, 84);
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Pudding.SetSprite("Pudding_Yellow");
				
				PP_GamePlayDatas.PuddingTile[x, y].PuddingColor = PP_DefType.PUDDING_COLOR.YELLOW;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PuddingColor = PP_DefType.PUDDING_COLOR.YELLOW;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.SetEnableEye(false);
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.gameObject.transform.localPosition = new Vector3(1, -13, -3);
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.SetSprite("Pudding_Yellow_Eye_Open");
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.anchor = tk2dBaseSprite.Anchor.LowerCenter;
				PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.Img_Eye.dimensions = new Vector2(52, 35);
			}
		}
		
		// Runs for every colour, including colours that changed no sprite.
		if(isStopAnim == true)
		{
			PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.StopAnim();
		}
	}

	/// <summary>
	/// Removes every warp hole under WarpHoleCanvas. Object.Destroy takes effect at the end of the
	/// frame, so childCount and child order stay the same during the loop, and a forward walk
	/// reaches every child.
	/// </summary>
	public void ResetWarpHole()
	{
		for(int i = 0; i < WarpHoleCanvas.transform.childCount; i++)
		{
			GameObject child = WarpHoleCanvas.transform.GetChild(i).gameObject;
			
			Destroy(child);
		}
	}

	/// <summary>
	/// Returns pooled board objects from PuddingCanvas and ChocolateCanvas to the pool, so the next
	/// build spawns from a full pool.
	/// </summary>
	public void ResetBlocks()
	{
		// Despawn re-parents the child and makes the list shorter, so the loop walks backward to
		// visit every child. Objects not spawned from the pool are left where they are.
		for(int i = PuddingCanvas.transform.childCount - 1; i >= 0; i--)
		{
			GameObject child = PuddingCanvas.transform.GetChild(i).gameObject;

			if(PoolManager.Pools["PoolManager"].IsSpawned(child.transform))
			{
				PoolManager.Pools["PoolManager"].Despawn(child.transform);
			}
		}
		
		// The chocolate canvas is cleared with the same backward, pooled-only walk as the pudding
		// canvas.
		for(int i = ChocolateCanvas.transform.childCount - 1; i >= 0; i--)
		{
			GameObject child = ChocolateCanvas.transform.GetChild(i).gameObject;
			
			if(PoolManager.Pools["PoolManager"].IsSpawned(child.transform))
			{
				PoolManager.Pools["PoolManager"].Despawn(child.transform);
			}
		}
	}
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Places a block by grid cell, like SetPuddingPos, but with the block size constants and one
	/// depth unit further in front. For x=2, y=3 the depth is -1-(23)/1000 = -1.023.
	/// </summary>
	public void SetBlockPosPollution(GameObject block, int x, int y)
	{
		// Coordinates outside 0..TileWidth-1 and 0..TileHeight-1 are ignored without moving the
		// block. A null block is also ignored.
		if (x < 0 || x > mGameBalanceDatas.TileWidth-1 || y < 0 || y > mGameBalanceDatas.TileHeight-1) {
			return;
		}
		if(block != null)
		{
			block.transform.localPosition = new Vector3(x*GamePlayDatas.BLOCK_SIZE_X,
			                                            y*GamePlayDatas.BLOCK_SIZE_Y,
			                                            -1-(x*10+y)/1000.0f);
		}
	}

	//ブロックのタイルを変更し、再度生成する
	public void ModifyBlock(int posX, int posY, BlockColor _blockColor, BlockType _blockType){
		// The tile data is rewritten first and the old object references are cleared, so the flags
		// below and the spawn read only the new colour and type.
		GamePlayDatas.BlockTile[posX, posY].PosX = posX; 
		GamePlayDatas.BlockTile[posX, posY].PosY = posY; 
		GamePlayDatas.BlockTile[posX, posY].BlockColor = _blockColor;
		GamePlayDatas.BlockTile[posX, posY].BlockType = _blockType;
		GamePlayDatas.BlockTile[posX, posY].BlockGameObject = null;
		GamePlayDatas.BlockTile [posX, posY].BlockClass = null;

		// Touch, move and hit-count rules are derived from the new colour and type before the
		// block is spawned, so the tile's rules are set when the new Block component is created.
		SetBlock_IsTouch (posX, posY);
		SetBlock_IsMove (posX, posY);
		SetBlock_HitCount (posX, posY);

		// The block is spawned from the same pool as puddings and parented to PuddingCanvas, so
		// ResetBlocks despawns it as well.
		GameObject obj = PoolManager.Pools ["PoolManager"].Spawn ("Block").gameObject;
		
		GamePlayDatas.BlockTile [posX, posY].BlockGameObject = obj;
		GamePlayDatas.BlockTile [posX, posY].BlockClass = obj.GetComponent<Block> ();
		// SetPosAndType receives the tile's values rather than the parameters. They are the same
		// here because they were just assigned.
		GamePlayDatas.BlockTile [posX, posY].BlockClass.SetPosAndType (posX, posY, GamePlayDatas.BlockTile [posX, posY].BlockColor, GamePlayDatas.BlockTile [posX, posY].BlockType);
		obj.transform.parent = PuddingCanvas.transform;
		// Local scale is reset for the same reason as in MakePudding: assigning the parent keeps
		// world scale.
		obj.transform.localScale = new Vector3(1, 1, 1);
	}

	//ブロックのタイプによって、必要打撃回数を判定
	void SetBlock_HitCount(int i, int j)
	{
		// Ice needs three hits. Ripped and Pollution need one. Current and maximum start equal.
		// Any other type leaves both counts as the tile already had them.
		if(GamePlayDatas.BlockTile[i,j].BlockType == BlockType.Ice)
		{
			GamePlayDatas.BlockTile[i,j].MaxHitCount = 3;
			GamePlayDatas.BlockTile[i,j].CurrentHitCount = 3;
		}
		else if(GamePlayDatas.BlockTile[i,j].BlockType == BlockType.Ripped)
		{
			GamePlayDatas.BlockTile[i,j].MaxHitCount = 1;
			GamePlayDatas.BlockTile[i,j].CurrentHitCount = 1;
		}

		//汚染の追加、最大打撃回数、現在の打撃回数
		else if(GamePlayDatas.BlockTile[i,j].BlockType == BlockType.Pollution){
			GamePlayDatas.BlockTile[i,j].MaxHitCount = 1;
			GamePlayDatas.BlockTile[i,j].CurrentHitCount = 1;
		}

	}
	
	//マップ上にそのブロックの移動制約を
	void SetBlock_IsMove(int i, int j)
	{
		// Movement is decided by colour, not type. Obstacle, ButterImageCube, NoBlock and IceBlock
		// are fixed, and every other colour, TP_Random included, can move.
		if(GamePlayDatas.BlockTile[i,j].BlockColor == BlockColor.Obstacle
			|| GamePlayDatas.BlockTile[i,j].BlockColor == BlockColor.ButterImageCube
			|| GamePlayDatas.BlockTile[i,j].BlockColor == BlockColor.NoBlock
			|| GamePlayDatas.BlockTile[i,j].BlockColor == BlockColor.IceBlock)
		{
			GamePlayDatas.BlockTile[i,j].isMove = false;
		}
		else
		{
			GamePlayDatas.BlockTile[i,j].isMove = true;
		}
	}
	
	//マップ上にそのそのブロックの触れる制約を加える。（現状は色で限定）
	void SetBlock_IsTouch(int i, int j)
	{
		// Only Obstacle is untouchable. Every other colour, NoBlock included, can be touched.
		if(GamePlayDatas.BlockTile[i,j].BlockColor == BlockColor.Obstacle)
		{
			GamePlayDatas.BlockTile[i,j].isTouch = false;
		}
		else
		{
			GamePlayDatas.BlockTile[i,j].isTouch = true;
		}
	}
	

	
	public void MakeBlockTileFromData()
	{
		
	}

	
	//汚染の表示
	public void CreateDomino(int posX, int posY)
	{
		// The block becomes Pollution coloured with type Basic. Because the type is not Pollution,
		// SetBlock_HitCount leaves the tile's hit counts as they were.
		ModifyBlock (posX, posY, BlockColor.Pollution, BlockType.Basic);
	}
	

     
	//ブロックタイルの生成
	public void PresentBlockTile()
	{
		// Maps consecutive keys 0, 1, 2… to each distinct basic block colour, in the order the
		// scan first meets them. The keys have no gaps, so any index from 0 to Count-1 is a valid
		// key.
		Dictionary<int,BlockColor> RandomBlockColor = new Dictionary<int, BlockColor>();
		int RandomBlockColorCount = 0;
		for(int i = 0; i < GamePlayDatas.BlockTile.GetLength(0); i++)
		{
			for(int j = 0; j < GamePlayDatas.BlockTile.GetLength(1); j++)
			{
				// Every cell gets a block first, TP_Random cells included. Those are corrected in
				// the second pass.
				GameObject obj = (PoolManager.Pools["PoolManager"].Spawn("Block")).gameObject;
				
				GamePlayDatas.BlockTile[i, j].BlockGameObject = obj;
				GamePlayDatas.BlockTile[i, j].BlockClass = obj.GetComponent<Block>();
				GamePlayDatas.BlockTile[i, j].BlockClass.SetPosAndType(i, j, GamePlayDatas.BlockTile[i, j].BlockColor, GamePlayDatas.BlockTile[i, j].BlockType);
				obj.transform.parent = PuddingCanvas.transform;
				obj.transform.localScale = new Vector3(1, 1, 1);
				
				if(isRandomBlock == true)
				{
					// Only the six basic colours count as candidates, so special colours are never
					// chosen for a TP_Random cell.
					if(GamePlayDatas.BlockTile[i, j].BlockColor == BlockColor.BlueBlock ||
					   GamePlayDatas.BlockTile[i, j].BlockColor == BlockColor.GreenBlock ||
					   GamePlayDatas.BlockTile[i, j].BlockColor == BlockColor.RedBlock ||
					   GamePlayDatas.BlockTile[i, j].BlockColor == BlockColor.YellowBlock ||
					   GamePlayDatas.BlockTile[i, j].BlockColor == BlockColor.PinkBlock ||
					   GamePlayDatas.BlockTile[i, j].BlockColor == BlockColor.SkyBlock)
					{
						// ContainsValue keeps each colour once, so a colour that appears on many
						// cells is no more likely to be chosen than a rare one.
						if(!RandomBlockColor.ContainsValue(GamePlayDatas.BlockTile[i, j].BlockColor))
						{
							RandomBlockColor.Add(RandomBlockColorCount, GamePlayDatas.BlockTile[i, j].BlockColor);
							RandomBlockColorCount++;
						}
					}
				}
			}
		}
		
		// The second pass runs only after the whole grid is scanned, so a TP_Random cell can take
		// a colour that appears later in scan order.
		if(isRandomBlock == true)
		{
			for(int i = 0; i < GamePlayDatas.BlockTile.GetLength(0); i++)
			{
				for(int j = 0; j < GamePlayDatas.BlockTile.GetLength(1); j++)
				{
					if(GamePlayDatas.BlockTile[i, j].BlockColor == DefType.BlockColor.TP_Random)
					{
						// Example: if the scan finds Red at (0,0), Blue at (0,1) and Red again at
						// (1,0), the dictionary is {0: Red, 1: Blue}, and Range(0, 2) returns 0 or
						// 1. At least one basic colour must be on the board: with none, Range(0,0)
						// returns 0 and key 0 is missing.
						int rand = UnityEngine.Random.Range(0, RandomBlockColor.Count);
						
						GamePlayDatas.BlockTile[i, j].BlockColor = RandomBlockColor[rand];

						// The already spawned block is given its real colour here, replacing the
						// TP_Random it was created with in the first pass.
						GamePlayDatas.BlockTile[i, j].BlockClass.SetPosAndType(i, j, RandomBlockColor[rand], GamePlayDatas.BlockTile[i, j].BlockType);
					}
				}
			}
		}
	}
}
