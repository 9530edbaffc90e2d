/*
 * Scrolls the block board vertically by tweening BlockCanvas_Transform so that a nine-row window
 * ends at CurrentTopPos, and keeps the StartPos and EndPos fields in step with that window.
 * CheckTopBlock finds the highest occupied row in the window and moves the view down so that row
 * becomes the top. A "MovePoint" touch lock is held while a tween runs.
 */
using UnityEngine;

public class GameViewer : MonoBehaviour {

  
    
    
    public GameBalanceDatas mGameBalanceDatas;

    public int EndPosX=8;
    public int EndPosY=8;
    public int StartPosX;
    public int StartPosY;
    public int ViewWidth=9;
    public int ViewHeight=9;
     
    public bool isMoving;
    
    public Transform BlockCanvas_Transform;
    Vector3 srcPos;
    
    Holoville.HOTween.Tweener moveTween;
    int CurrentTopPos=8;
    
	// Use this for initialization
	void Start () 
    {
        srcPos = BlockCanvas_Transform.localPosition;
    }

    public void CheckTopBlock()
    {
        int TopYPos = 0;

        for(int x=StartPosX; x<=EndPosX; x++)
        {   
            int YPos=0;
            for(int y=StartPosY; y<=EndPosY; y++)
            {
                if(GamePlayDatas.BlockTile[x,y].BlockColor!=DefType.BlockColor.NoBlock &&
                   GamePlayDatas.BlockTile[x,y].BlockColor!=DefType.BlockColor.Obstacle)
                {
					 
                    // Height within the window, counted from 1. The scan stops once the window's
                    // top row is found occupied.
                    YPos = (y-StartPosY) +1;
                    if(TopYPos<YPos)
                    {
                        TopYPos = YPos;
                    }
                    if(TopYPos==ViewHeight)
                        break;
                }
            }
            if(TopYPos==ViewHeight)
                break;
        }
		                         
        // Example: if the highest block is at window height 6, the view moves down 9-6 = 3 rows.
        MoveDown_XPoint(ViewHeight-TopYPos);
    }

    public void MovePoint(int topPosY)
    {
        // Row 8 is the lowest top row, where the window starts at row 0; lower targets are
        // ignored.
        if(topPosY<8)
            return;
        
        BlockTouchManager.AddTouch("MovePoint");
        
        if(moveTween!=null){
            Holoville.HOTween.HOTween.Complete(moveTween);
            Holoville.HOTween.HOTween.Kill(moveTween);
        }

        isMoving = true;
        // Takes 0.1 s per row travelled. The canvas moves down one scaled block height for each
        // row above 8, so srcPos is the bottom view.
        moveTween = Holoville.HOTween.HOTween.To(BlockCanvas_Transform, (0.1f * Mathf.Abs(CurrentTopPos - topPosY)), 
            new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(srcPos.x, srcPos.y - GamePlayDatas.BLOCK_SIZE_Y * BlockCanvas_Transform.localScale.y * (topPosY - (ViewHeight - 1)), srcPos.z))
            .OnComplete(MovePoint_Complete)
            .Ease(Holoville.HOTween.EaseType.Linear)
        );
        
        // The window fields change at once, before the tween ends.
        CurrentTopPos = topPosY;
        StartPosX = 0;
		StartPosY = CurrentTopPos - (ViewHeight - 1);
        EndPosX = 8;
        EndPosY = CurrentTopPos;
    }

    public void MovePoint_Complete()
    {
        BlockTouchManager.RemoveTouch("MovePoint");
        isMoving = false;
    }
    public void MoveTop()
    {
        MovePoint(mGameBalanceDatas.TileHeight-1);
    }
    public void MoveBottom()
    {
        MovePoint(8);
    }

    public void MoveDown_XPoint(int point)
    {
        if(point>0)
        {
            MovePoint(CurrentTopPos-point);
                
        }
    }
}
