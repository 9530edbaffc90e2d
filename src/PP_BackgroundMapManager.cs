/*
 * Builds the board background from PP_GamePlayDatas. SetTileMap walks every cell of PuddingTile
 * and adds warp-hole markers from ExternalTile. For each non-EMPTY_1 cell it also places a
 * stretched backing tile and a checkerboard tile under UI_BlockBackground. Managed_Start removes
 * the children of UI_BlockBackground, so it has to run before SetTileMap builds the board again.
 * Warp markers live under WarpHoleCanvas and are not removed by it.
 */
using UnityEngine;

public class PP_BackgroundMapManager : MonoBehaviour {

	public GameObject UI_BlockBackground;
	public GameObject Background_Tile;
	public GameObject Tile_0;
	public GameObject Tile_1;
	public GameObject 	Warphole_in;
	public GameObject 	Warphole_out;
	public GameObject WarpHoleCanvas;
	
	
#region ManagedFunc
	public void Managed_Start()
	{
		// Destroy takes effect at the end of the frame, so childCount does not shrink while the
		// loop indexes the children.
		for(int i=0; i<UI_BlockBackground.transform.childCount; i++)
    	{
        	GameObject BG_Object = UI_BlockBackground.transform.GetChild(i).gameObject;
	       	Destroy(BG_Object);
    	}
	}
#endregion
	
	void SetWarpHole(int posX, int posY)
	{
	       // The background type is read from ExternalTile at the same coordinates. In-markers are
	       // offset by −57 on y and out-markers by +57.
	       if(PP_GamePlayDatas.ExternalTile[posX, posY].Pudding_BG_Type == PP_DefType.PUDDING_BG_TYPE.WARP_IN){
	        	 GameObject tempPrefab = Instantiate (Warphole_in) as GameObject;
	        	 // Setting transform.parent keeps the world transform, so local position and scale
	        	 // are written after parenting.
	        	 tempPrefab.transform.parent = WarpHoleCanvas.transform;
	 		 tempPrefab.transform.localPosition = PP_Utils.GetPos(posX, posY) + new Vector3 (0, -57, 0);
	      	 tempPrefab.transform.localScale = new Vector3(1,1,1);
	       }
	        
	         else if(PP_GamePlayDatas.ExternalTile[posX, posY].Pudding_BG_Type == PP_DefType.PUDDING_BG_TYPE.WARP_OUT){
	          GameObject tempPrefab = Instantiate (Warphole_out) as GameObject;
	         tempPrefab.transform.parent = WarpHoleCanvas.transform;
		   tempPrefab.transform.localPosition = PP_Utils.GetPos(posX, posY) + new Vector3 (0, 57, 0);
		   tempPrefab.transform.localScale = new Vector3(1,1,1);
	       }
       }
	
	public void SetTileMap()
	{
		// GetLength(0) is the count used for i and GetLength(1) the count used for j; every
		// neighbour test checks these bounds before indexing.
		int col = PP_GamePlayDatas.PuddingTile.GetLength(0);
		int row = PP_GamePlayDatas.PuddingTile.GetLength(1);
		
		for(int i=0; i<col; i++)
		{
			for(int j=0; j<row; j++)
			{
				// Warp markers are placed for every cell, empty ones included.
				SetWarpHole(i,j);
           
				if(PP_GamePlayDatas.PuddingTile[i,j].PuddingType != PP_DefType.PUDDING_TYPE.EMPTY_1)
				{
	                
					GameObject BG_Object = Instantiate(Background_Tile) as GameObject;
					BG_Object.transform.parent = UI_BlockBackground.transform;
					
					BG_Object.transform.localScale = new Vector3(1,1,1);
				     
					Vector3 pos;
					pos = PP_Utils.GetPos(i, j);
					// The backing tile sits at z 0; the checkerboard tile is placed at z −1.
					BG_Object.transform.localPosition = new Vector3(pos.x, pos.y, 0);
					
					tk2dSlicedSprite tile = BG_Object.GetComponent<tk2dSlicedSprite>();
					Transform tileTransform = BG_Object.transform;
					
					int tileDirection = 0;
					
					// The following blocks stretch the sliced sprite and can stack, each reading
					// the already changed size and position. A filled neighbour column on the i+1
					// side widens the sprite by 10 and shifts it 5 that way; the i−1 block mirrors
					// this. For an interior cell with all eight neighbours filled, both apply:
					// width +20 with x unchanged. The two row blocks likewise give height +20 with
					// y unchanged.
					if( i + 1 < col && j + 1 < row && j - 1 >= 0 && 
						PP_GamePlayDatas.PuddingTile[i+1,j].PuddingType != PP_DefType.PUDDING_TYPE.EMPTY_1 &&
						PP_GamePlayDatas.PuddingTile[i+1,j+1].PuddingType != PP_DefType.PUDDING_TYPE.EMPTY_1 &&
						PP_GamePlayDatas.PuddingTile[i+1,j-1].PuddingType != PP_DefType.PUDDING_TYPE.EMPTY_1)
					{
						tile.dimensions = new  Vector2(tile.dimensions.x + 10,tile.dimensions.y);
						tileTransform.localPosition = new Vector3( tileTransform.localPosition.x + 5, tileTransform.localPosition.y ,tileTransform.localPosition.z);
						tileDirection = 0;
					}
					
					if( i - 1 >= 0 && j - 1 >= 0 && j + 1 < row &&
						PP_GamePlayDatas.PuddingTile[i-1,j].PuddingType != PP_DefType.PUDDING_TYPE.EMPTY_1 &&
						PP_GamePlayDatas.PuddingTile[i-1,j+1].PuddingType != PP_DefType.PUDDING_TYPE.EMPTY_1 &&
						PP_GamePlayDatas.PuddingTile[i-1,j-1].PuddingType != PP_DefType.PUDDING_TYPE.EMPTY_1)
					{
						tile.dimensions = new  Vector2(tile.dimensions.x + 10,tile.dimensions.y);
						tileTransform.localPosition = new Vector3( tileTransform.localPosition.x - 5, tileTransform.localPosition.y ,tileTransform.localPosition.z);
						tileDirection = 1;
					}
					
					// When the j+1 neighbour is EMPTY_1 but both i neighbours are filled, the
					// width grows by 20 with no shift. The next block does the same for an empty
					// j−1 neighbour.
					if( i - 1 >= 0 && i + 1 < col && j + 1 < row &&
						PP_GamePlayDatas.PuddingTile[i,j+1].PuddingType == PP_DefType.PUDDING_TYPE.EMPTY_1 &&
						PP_GamePlayDatas.PuddingTile[i-1,j].PuddingType != PP_DefType.PUDDING_TYPE.EMPTY_1 &&
						PP_GamePlayDatas.PuddingTile[i+1,j].PuddingType != PP_DefType.PUDDING_TYPE.EMPTY_1)
					{
						tile.dimensions = new  Vector2(tile.dimensions.x + 20,tile.dimensions.y);
						tileTransform.localPosition = new Vector3( tileTransform.localPosition.x  ,tileTransform.localPosition.y ,tileTransform.localPosition.z);
						tileDirection = 2;
					}
					
					if( i - 1 >= 0 && i + 1 < col && j - 1 >= 0 &&
						PP_GamePlayDatas.PuddingTile[i,j-1].PuddingType == PP_DefType.PUDDING_TYPE.EMPTY_1 &&
						PP_GamePlayDatas.PuddingTile[i-1,j].PuddingType != PP_DefType.PUDDING_TYPE.EMPTY_1 &&
						PP_GamePlayDatas.PuddingTile[i+1,j].PuddingType != PP_DefType.PUDDING_TYPE.EMPTY_1)
					{
						tile.dimensions = new  Vector2(tile.dimensions.x + 20,tile.dimensions.y);
						tileTransform.localPosition = new Vector3( tileTransform.localPosition.x, tileTransform.localPosition.y ,tileTransform.localPosition.z);
						tileDirection = 3;
					}
					
					// Only cells in column 0 with both j neighbours filled get 20 extra height.
					if( i == 0 && j - 1 >= 0 && j + 1 < row &&
						PP_GamePlayDatas.PuddingTile[i,j+1].PuddingType != PP_DefType.PUDDING_TYPE.EMPTY_1 &&
						PP_GamePlayDatas.PuddingTile[i,j-1].PuddingType != PP_DefType.PUDDING_TYPE.EMPTY_1)
					{
						tile.dimensions = new  Vector2(tile.dimensions.x,tile.dimensions.y + 20);
						tileTransform.localPosition = new Vector3( tileTransform.localPosition.x, tileTransform.localPosition.y ,tileTransform.localPosition.z);
						tileDirection = 5;
					}
					
					// A filled row of three on the j+1 side adds 10 height and moves the sprite 5
					// toward it; the j−1 block mirrors this.
					if( i - 1 >= 0 && i + 1 < col && j + 1 < row &&
						PP_GamePlayDatas.PuddingTile[i,j+1].PuddingType != PP_DefType.PUDDING_TYPE.EMPTY_1 &&
						PP_GamePlayDatas.PuddingTile[i-1,j+1].PuddingType != PP_DefType.PUDDING_TYPE.EMPTY_1 &&
						PP_GamePlayDatas.PuddingTile[i+1,j+1].PuddingType != PP_DefType.PUDDING_TYPE.EMPTY_1)
					{
						tile.dimensions = new  Vector2(tile.dimensions.x,tile.dimensions.y + 10);
						tileTransform.localPosition = new Vector3( tileTransform.localPosition.x, tileTransform.localPosition.y + 5 ,tileTransform.localPosition.z);
						tileDirection = 6;
					}
					
					if( i - 1 >= 0 && i + 1 < col && j - 1 >= 0 &&
						PP_GamePlayDatas.PuddingTile[i,j-1].PuddingType != PP_DefType.PUDDING_TYPE.EMPTY_1 &&
						PP_GamePlayDatas.PuddingTile[i-1,j-1].PuddingType != PP_DefType.PUDDING_TYPE.EMPTY_1 &&
						PP_GamePlayDatas.PuddingTile[i+1,j-1].PuddingType != PP_DefType.PUDDING_TYPE.EMPTY_1)
					{
						tile.dimensions = new  Vector2(tile.dimensions.x,tile.dimensions.y + 10);
						tileTransform.localPosition = new Vector3( tileTransform.localPosition.x, tileTransform.localPosition.y -5,tileTransform.localPosition.z);
						tileDirection = 7;
					}
					
					
					// i+j is never negative, so exactly one of the two branches runs. The prefabs
					// alternate like a chessboard: (0,0) gets Tile_0 and (0,1) gets Tile_1.
					if( (i+j)%2 == 0 )
					{
						GameObject tileObject = Instantiate(Tile_0) as GameObject;
						tileObject.transform.parent = UI_BlockBackground.transform;
					
						tileObject.transform.localScale = new Vector3(1,1,1);
					     
						pos = PP_Utils.GetPos(i, j);
						tileObject.transform.localPosition = new Vector3(pos.x, pos.y, -1);
						
					}
					
					if( (i+j)%2 == 1 )
					{
						GameObject tileObject = Instantiate(Tile_1) as GameObject;
						tileObject.transform.parent = UI_BlockBackground.transform;
					
						tileObject.transform.localScale = new Vector3(1,1,1);
					     
						pos = PP_Utils.GetPos(i, j);
						tileObject.transform.localPosition = new Vector3(pos.x, pos.y, -1);
					}
					
				  }
			}
		}
	}
}
