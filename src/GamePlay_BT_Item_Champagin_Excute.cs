/*
 * Runs a single-column clearing item. The bottle image fills through SetPercent, and ReadyShoot
 * arms the item. A click on the armed bottle opens the item popup, whose touch events call
 * SetPosPointImg to move a marker and record the chosen tile. Click_OK then goes down that column
 * over the visible rows: it detonates bomb blocks, wears down ripped blocks and destroys the rest,
 * and starts a movement check when no bomb fired. isShoot and posX/posY are shared between the
 * popup callback and the confirm handler, and the EventTouchPos handler added in ClickChampagin is
 * removed again by both Click_OK and Click_Cancel.
 */
using UnityEngine;

public class GamePlay_BT_Item_Champagin_Excute : MonoBehaviour
{
	public GameObject Img_Bottle ;
	public Animator mAnimator ;
	
	public GameObject Itm_Champagne ;
	
	public GamePlay_PopUp_UseItem mGamePlay_PopUp_UseItem ;
	
	public GameViewer mGameViewer ;
	public BlockChecker mBlockChecker ;
	public BombManager mBombManager ;
	public BlockDestroyer mBlockDestroyer ;
	public ChampaginPointChecker mChampaginPointChecker ;
	
	/// <summary>
	/// Last tile accepted by SetPosPointImg; Click_OK clears the column at posX.
	/// </summary>
	private int posX ;
	private int posY ;
	/// <summary>
	/// Set by ReadyShoot and cleared by Click_OK; ClickChampagin does nothing while it is false.
	/// </summary>
	private bool isShoot ;
	// Use this for initialization
	void Start ()
	{	
	}

	// Update is called once per frame
	void Update ()
	{	
	}
	
	/// <summary>
	/// Stops the bottle animation, moves the bottle back to its empty position and resets the point
	/// checker.
	/// </summary>
	public void Reset ()
	{
		mAnimator.enabled = false ;
		SetPercent (0) ;
		
		mChampaginPointChecker.Reset () ;
	}
		
	/// <summary>
	/// Each percent raises the bottle 0.7 units above a base of 20: per 0 gives local y 20, per 50
	/// gives 55, per 100 gives 90.
	/// </summary>
	public void SetPercent (int per)
	{
		float y = 0.7f * per ;
		
		Img_Bottle.transform.localPosition = new Vector3 (0, 20.0f + y, 1.0f) ;
	}
	
	public void ReadyShoot ()
	{
		isShoot = true ;
		SetPercent (100) ;
		
		mAnimator.enabled = true ;
		mAnimator.Play ("Anim_Img_Bottle") ;
	}
	
	/// <summary>
	/// Cancelling closes the popup and calls ReadyShoot, so isShoot is true again and the bottle
	/// shows full and animated.
	/// </summary>
	public void Click_Cancel ()
	{
		mGamePlay_PopUp_UseItem.EventTouchPos -= SetPosPointImg ; 
		mGamePlay_PopUp_UseItem.CloseItemPopUp () ;
		
		Img_Bottle.SetActive (true) ;
		Itm_Champagne.SetActive (false) ;
		
		ReadyShoot () ;
	}
	
	public void Click_OK ()
	{
		isShoot = false ;
		mGamePlay_PopUp_UseItem.EventTouchPos -= SetPosPointImg ; 
		
		mGamePlay_PopUp_UseItem.CloseItemPopUp () ;
		
		// Empties the bottle, so the item has to be charged again before the next shot.
		Reset () ;
		
		Img_Bottle.SetActive (true) ;
		Itm_Champagne.SetActive (false) ;
		
		bool isBombFlag = false ;
		System.Collections.Generic.List<Data_Block> tmpMovePointList = new System.Collections.Generic.List<Data_Block>();
				
		// Scans the visible rows StartPosY..EndPosY inclusive in column posX; empty tiles,
		// obstacles, ButterImageCube and TP_Material tiles are skipped.
		for(int i=mGameViewer.StartPosY ; i<=mGameViewer.EndPosY ; i++)
		{
			//Block이 존재하지 않으면 나간다
			if(GamePlayDatas.BlockTile[posX,i].BlockColor != DefType.BlockColor.NoBlock && GamePlayDatas.BlockTile[posX,i].BlockColor != DefType.BlockColor.Obstacle && GamePlayDatas.BlockTile[posX,i].BlockColor != DefType.BlockColor.ButterImageCube && GamePlayDatas.BlockTile[posX,i].BlockColor != DefType.BlockColor.TP_Material)
			{
				// A bomb is set off in place instead of being destroyed, and it suppresses the
				// movement check below.
				if(mBlockChecker.IsBombBlock(posX,i))
				{
					isBombFlag = true ;
					mBombManager.ExcuteBomb(posX,i);
				}
				else 
				{
					if(GamePlayDatas.BlockTile[posX,i].BlockType == DefType.BlockType.Ripped)
					{
						// A ripped block loses one hit and is not destroyed by this shot; at zero
						// it becomes Basic and its view is refreshed with the new type.
						GamePlayDatas.BlockTile[posX,i].CurrentHitCount-- ;
						
						if(GamePlayDatas.BlockTile[posX,i].CurrentHitCount == 0)
						{
							GamePlayDatas.BlockTile[posX,i].BlockType = DefType.BlockType.Basic ;
							GamePlayDatas.BlockTile[posX,i].BlockClass.SetPosAndType(GamePlayDatas.BlockTile[posX,i].PosX,GamePlayDatas.BlockTile[posX,i].PosY,GamePlayDatas.BlockTile[posX,i].BlockColor,DefType.BlockType.Basic) ;
						}
					}
					else
						tmpMovePointList.Add(GamePlayDatas.BlockTile[posX,i]);
				}
			}
		}
		
		// Called even when the list is empty, for example when the column held only bombs and
		// ripped blocks.
		mBlockDestroyer.DestroyBlocks(tmpMovePointList) ;
		
		if(!isBombFlag)
		{
			//움직임을 검사한다
			bool checkFlag = false ;
			// Finds the first tile holding any block, column by column and then row by row, calls
			// CheckMoving on that one tile only, and then breaks out of both loops.
			for(int j=mGameViewer.StartPosX ; j<=mGameViewer.EndPosX ; j++)
			{
				for(int i=mGameViewer.StartPosY ; i<=mGameViewer.EndPosY ; i++)
				{
					if(GamePlayDatas.BlockTile[j,i].BlockColor != DefType.BlockColor.NoBlock)
					{
						checkFlag = true ;
						GamePlayDatas.BlockTile[j,i].BlockClass.CheckMoving() ;
						break ;
					}
				}
				
				if(checkFlag)
					break ;
			}
		}
	}
	
	public void ClickChampagin ()
	{	
		if(isShoot)
		{	
			Img_Bottle.SetActive (false) ;
			Itm_Champagne.SetActive (true) ;
			
			// The marker starts at column 0 on the first visible row, before the popup opens.
			SetPosPointImg (0, mGameViewer.StartPosY) ;
			mGamePlay_PopUp_UseItem.EventTouchPos += SetPosPointImg ; 
			mGamePlay_PopUp_UseItem.ShowItemPopUp (GamePlay_PopUp_UseItem.DefItemType.Champagin) ;
		}
	}
	
	/// <summary>
	/// Stores the tile even when it is empty, but moves the marker only for a tile whose type is
	/// not NoBlock, using the block's world x as local x at a fixed y of -225. An out-of-range
	/// index throws before the assignments, and the empty catch keeps the previous posX/posY.
	/// </summary>
	void SetPosPointImg (int _posX, int _posY)
	{
		try
		{
			DefType.BlockType tmpType = GamePlayDatas.BlockTile[_posX,_posY].BlockType ;
			posX = _posX ;
			posY = _posY ;
		
			if (tmpType != DefType.BlockType.NoBlock)
			{
				Vector3 tmpPos = GamePlayDatas.BlockTile[posX,posY].BlockGameObject.transform.position ;
				Itm_Champagne.transform.localPosition = new Vector3 (tmpPos.x, -225.0f, 0) ;
			}
		}
		catch (System.Exception)
		{
		}
	}
}
