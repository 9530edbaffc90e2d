/*
 * Shuffles every plain-coloured block in the visible rows to new positions. ExcuteItem sends a
 * use-item request for id "5" and shuffles at once when a whisk is owned; otherwise it opens the
 * buy popup, and BuyItem sends the credit exchange for the same id. RunWhisk gathers red, yellow,
 * blue, sky, pink and green tiles and gives each one a random target taken from the same set of
 * positions. For each colour, ChangeBlock may then swap two targets, and the final list goes to
 * BlockMover.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePlay_BT_Item_Whisk : MonoBehaviour
{
	public WorldMap_Popup_BuyItem mWorldMap_Popup_BuyItem ;
	public GamePlay_ItemManager mGamePlay_ItemManager ;
	public BlockMover mBlockMover ;
	public GameViewer mGameViewer ;
	
	// Use this for initialization
	void Start () 
	{	
	}
	
	// Update is called once per frame
	void Update () 
	{	
	}
	
	public void ExcuteItem ()
	{
		// ItemCount_Whisk is filled by GamePlay_ItemManager.SetBottomItemUI from the server item
		// list; RunWhisk is called right after Request returns.
		if(mGamePlay_ItemManager.ItemCount_Whisk > 0)
		{
			Protocol_Use_Item.Request ("5") ;
			
			RunWhisk () ;
		}
		else
		{
			mWorldMap_Popup_BuyItem.ShowBuyItem ("BT_Item_Whisk","BuyItem",WorldMap_Popup_BuyItem.ItemType.Item_5_Whisk) ;
		}
	}
	
	void RunWhisk ()
	{
		List<Data_BlockPos> ColorBlockList = new List<Data_BlockPos> () ;
		
		// 6가지 색의 가능한 모든 블럭의 위치를 구함 //
		for (int i = 0; i < GamePlayDatas.BlockTile.GetLength (0) ; i++)
		{
			// Covers every column of the board but only the visible rows.
			for (int j = mGameViewer.StartPosY; j <= mGameViewer.EndPosY; j++)
			{
				Data_Block block = GamePlayDatas.BlockTile [i, j] ;
				
				if (block.BlockColor == DefType.BlockColor.RedBlock ||
					block.BlockColor == DefType.BlockColor.YellowBlock ||
					block.BlockColor == DefType.BlockColor.BlueBlock ||
					block.BlockColor == DefType.BlockColor.SkyBlock ||
					block.BlockColor == DefType.BlockColor.PinkBlock ||
					block.BlockColor == DefType.BlockColor.GreenBlock)
				{
					// Coordinates come from the block's own PosX/PosY fields, not from the loop
					// indices.
					ColorBlockList.Add (new Data_BlockPos () {PosX = block.PosX, PosY = block.PosY, BlockColor = block.BlockColor}) ;
				}
			}
		}
		
		//이동될 위치가 겹치지 않게 하기 위해 Data_XYMove에 값을 넣어준다 //
		List<Data_XYMove> movePosList = new List<Data_XYMove> () ;
		// A parallel copy that receives the targets while ColorBlockList is used up as the pool of
		// free positions.
		for(int i=0 ; i<ColorBlockList.Count ; i++)
		{
			movePosList.Add (new Data_XYMove () {PosX = ColorBlockList[i].PosX,PosY = ColorBlockList[i].PosY, BlockColor = ColorBlockList[i].BlockColor}) ;
		}
		
		//movePosList에 값을 넣어준다.
		int postPos = 0 ;
		// Counts consecutive rejected draws for the current entry.
		int loopPos = 0 ;
		do
		{
			// Unity's integer Random.Range excludes the upper bound, so this picks an index of a
			// still-free position.
			int randomPos = Random.Range (0, ColorBlockList.Count) ;
			loopPos ++ ;
			
			// Entries take targets in list order, and a draw equal to the entry's own position is
			// rejected. After more than 10 rejections any draw is accepted, which lets the loop
			// finish when only the entry's own position is left. Each position is removed once
			// used, so the targets are a permutation of the source positions.
			if(movePosList[postPos].PosX != ColorBlockList[randomPos].PosX || movePosList[postPos].PosY != ColorBlockList[randomPos].PosY || loopPos>10)
			{
				movePosList[postPos].MoveX = ColorBlockList[randomPos].PosX ;
				movePosList[postPos].MoveY = ColorBlockList[randomPos].PosY ;
				
				postPos ++ ;
				ColorBlockList.RemoveAt (randomPos) ;
				loopPos = 0 ;
			}
			
		} while (ColorBlockList.Count>0) ;
		
		// 여기서 부터, 3개 이상의 블럭이 존재하지 않게 체크한다(인접한 4방향만) //
		int redBlockCount = 0 ;
		int yellowBlockCount = 0 ;
		int blueBlockCount = 0 ;
		int skyBlockCount = 0 ;
		int pinkBlockCouont = 0 ;
		int greenBlockCount = 0 ;
		// Counts blocks per colour; only these six colours can appear in the list.
		for(int i=0 ; i<movePosList.Count ; i++)
		{
			if(movePosList[i].BlockColor == DefType.BlockColor.RedBlock)
				redBlockCount ++ ;
			else if(movePosList[i].BlockColor == DefType.BlockColor.YellowBlock)
				yellowBlockCount ++ ;
			else if(movePosList[i].BlockColor == DefType.BlockColor.BlueBlock)
				blueBlockCount ++ ;
			else if(movePosList[i].BlockColor == DefType.BlockColor.SkyBlock)
				skyBlockCount ++ ;
			else if(movePosList[i].BlockColor == DefType.BlockColor.PinkBlock)
				pinkBlockCouont ++ ;
			else if(movePosList[i].BlockColor == DefType.BlockColor.GreenBlock)
				greenBlockCount ++ ;
		}
		
		// The return values are ignored. Colours are handled in this fixed order, and each call
		// sees the targets already changed by earlier calls.
		ChangeBlock (redBlockCount, DefType.BlockColor.RedBlock, movePosList) ;
		ChangeBlock (yellowBlockCount, DefType.BlockColor.YellowBlock, movePosList) ;
		ChangeBlock (blueBlockCount, DefType.BlockColor.BlueBlock, movePosList) ;
		ChangeBlock (skyBlockCount, DefType.BlockColor.SkyBlock, movePosList) ;
		ChangeBlock (pinkBlockCouont, DefType.BlockColor.PinkBlock, movePosList) ;
		ChangeBlock (greenBlockCount, DefType.BlockColor.GreenBlock, movePosList) ;
		
		// Moves are issued with the targets as they stand after all six ChangeBlock passes.
		mBlockMover.MoveBlocks (movePosList) ;
	}
	
	//해당 색의 블럭이 하나만 존재하지 않으면 true 리턴
	bool ChangeBlock (int blockCount, DefType.BlockColor blockColor, List<Data_XYMove> movePosList)
	{
		bool changeFlag = false ;
		// A colour with fewer than two blocks is left unchanged and returns false.
		if(blockCount>=2)
		{	
			int _blockCount = 0 ;
			int firstPosIndex = -1 ;
			for(int i=0 ; i<movePosList.Count ; i++)
			{
				if(movePosList[i].BlockColor == blockColor)
				{
					_blockCount ++ ;
					
					//정렬
					if(_blockCount == 1)  // 맨 처음 찾은 블럭 저장
					{
						// Looks for any entry, of any colour, whose target is one step from this
						// first block's target; if there is none, the colour is left unchanged.
						firstPosIndex = FindAroundSameBlock (movePosList, movePosList[i]) ;
						if(firstPosIndex ==-1)
							break ;
					}
					else if(_blockCount == 2)	// 그 다음 블럭이랑 이동 위치 교체
					{
						// Swaps the targets of this colour's second block and of the neighbour
						// found above. Example: first red targets (3,4), entry k targets (4,4) so
						// firstPosIndex is k, and second red i targets (0,0); after the swap i
						// targets (4,4) and k targets (0,0).
						changeFlag = true ;
						int tmpX = movePosList[i].MoveX ;
						int tmpY = movePosList[i].MoveY ;
					
						movePosList[i].MoveX = movePosList[firstPosIndex].MoveX ;
						movePosList[i].MoveY = movePosList[firstPosIndex].MoveY ;
					
						movePosList[firstPosIndex].MoveX = tmpX ;
						movePosList[firstPosIndex].MoveY = tmpY ;
						
						break ;
					}
				}
			}
		}
		
		return changeFlag ;
	}
	
	/// <summary>
	/// For each entry in list order it tests right, left, up and down of data's target and returns
	/// the first index that matches, or -1. An entry never matches itself, because each test needs
	/// a difference of exactly one on one axis.
	/// </summary>
	int FindAroundSameBlock (List<Data_XYMove> movePosList, Data_XYMove data)
	{
		int index = -1 ;
		
		for(int i=0 ; i<movePosList.Count ; i++)
		{
			if(data.MoveX+1 == movePosList[i].MoveX && data.MoveY == movePosList[i].MoveY)
			{
				index = i ;
				break ;
			}
					
			if(data.MoveX-1 == movePosList[i].MoveX && data.MoveY == movePosList[i].MoveY)
			{
				index = i ;
				break ;
			}
					
			if(data.MoveY+1 == movePosList[i].MoveY && data.MoveX == movePosList[i].MoveX)
			{
				index = i ;
				break ;
			}
					
			if(data.MoveY-1 == movePosList[i].MoveY && data.MoveX == movePosList[i].MoveX)
			{
				index = i ;
				break ;
			}
		}
		
		return index ;
	}
	
	/// <summary>
	/// Purchase request for item id "5".
	/// </summary>
	public void BuyItem ()
	{
		Protocol_Exchange_Credit.Request ("item", "5", "BuyItemInGamePlay");
	}
}
