using UnityEngine;

public class UI_Rocket : MonoBehaviour {

    public ChampaginPointChecker mChampaginPointChecker;

    public GameObject BT_Shoot;
    public GameObject BT_Cancel;
    public GameObject BT_OK;

    public GameObject Img_Rocket;

    public GameObject TouchPoint_0;
    public GameObject TouchPoint_1;
    public GameObject TouchPoint_2;
    public GameObject TouchPoint_3;
    public GameObject TouchPoint_4;
    public GameObject TouchPoint_5;
    public GameObject TouchPoint_6;
    public GameObject TouchPoint_7;
    public GameObject TouchPoint_8;

    public BlockDestroyer mBlockDestroyer;
    public GameViewer mGameViewer;

    public BlockChecker mBlockChecker;
    public BombManager mBombManager;

    /// <summary>
    /// First index into BlockTile; the touch points set it from 0 to 8. It starts at 5 until
    /// Click_Shoot sets it to 4.
    /// </summary>
    int selectLine = 5;


    

    public void Click_Cancel()
    {
        BT_Shoot.SetActive(true);
        BT_OK.SetActive(false);
        BT_Cancel.SetActive(false);

        Img_Rocket.SetActive(false);

        TouchPoint_0.SetActive(false);
        TouchPoint_1.SetActive(false);
        TouchPoint_2.SetActive(false);
        TouchPoint_3.SetActive(false);
        TouchPoint_4.SetActive(false);
        TouchPoint_5.SetActive(false);
        TouchPoint_6.SetActive(false);
        TouchPoint_7.SetActive(false);
        TouchPoint_8.SetActive(false);

        BlockTouchManager.RemoveTouch("Click_Shoot");

    }

    public void Click_OK()
    {
        // The ready flag is cleared as soon as the shot is confirmed, before any tile is touched.
        mChampaginPointChecker.isReadyChampagin = false;

        BT_Shoot.SetActive(false);
        BT_OK.SetActive(false);
        BT_Cancel.SetActive(false);

        Img_Rocket.SetActive(false);

        TouchPoint_0.SetActive(false);
        TouchPoint_1.SetActive(false);
        TouchPoint_2.SetActive(false);
        TouchPoint_3.SetActive(false);
        TouchPoint_4.SetActive(false);
        TouchPoint_5.SetActive(false);
        TouchPoint_6.SetActive(false);
        TouchPoint_7.SetActive(false);
        TouchPoint_8.SetActive(false);




        bool isBombExcute = false;

        System.Collections.Generic.List<Data_Block> shootBlockList = new System.Collections.Generic.List<Data_Block>();
        // The range is inclusive: with StartPosY 2 and EndPosY 6, the shot visits [selectLine,2]
        // through [selectLine,6], five tiles.
        for (int i = mGameViewer.StartPosY; i <= mGameViewer.EndPosY; i++)
        {
            // Empty cells, obstacles, ButterImageCube and TP_Material tiles are passed over
            // untouched.
            if (GamePlayDatas.BlockTile[selectLine, i].BlockColor != DefType.BlockColor.NoBlock
                && GamePlayDatas.BlockTile[selectLine, i].BlockColor != DefType.BlockColor.Obstacle
                && GamePlayDatas.BlockTile[selectLine, i].BlockColor != DefType.BlockColor.ButterImageCube
                && GamePlayDatas.BlockTile[selectLine, i].BlockColor != DefType.BlockColor.TP_Material)
            {
                // bomb가 있는 Block은 파괴하지 않고, bomb를 Excute

                if (mBlockChecker.IsBombBlock(selectLine, i))
                {
                    isBombExcute = true;
                    mBombManager.ExcuteBomb(selectLine, i);
                }
                else
                {
                    // 리본 체크
                    if (GamePlayDatas.BlockTile[selectLine, i].BlockType == DefType.BlockType.Ripped)
                    {
                        // A ribbon tile loses one hit per shot and is not destroyed: a count of 2
                        // drops to 1 and the tile stays ripped, while at 0 it becomes Basic and
                        // its view is rebuilt.
                        GamePlayDatas.BlockTile[selectLine, i].CurrentHitCount--;
                        if (GamePlayDatas.BlockTile[selectLine, i].CurrentHitCount == 0)
                        {
                            GamePlayDatas.BlockTile[selectLine, i].BlockType = DefType.BlockType.Basic;
                            GamePlayDatas.BlockTile[selectLine, i].BlockClass.SetPosAndType(
                                GamePlayDatas.BlockTile[selectLine, i].PosX,
                                GamePlayDatas.BlockTile[selectLine, i].PosY,
                                GamePlayDatas.BlockTile[selectLine, i].BlockColor,
                                DefType.BlockType.Basic);
                        }

                    }
                    else
                    {
                        shootBlockList.Add(GamePlayDatas.BlockTile[selectLine, i]);
                    }

                }

            }
        }

        // The plain tiles are destroyed in one call, which is made even when the list is empty.
        mBlockDestroyer.DestroyBlocks(shootBlockList);


        // When no bomb fired, CheckMoving is called once, on the first non-empty tile in view,
        // scanning by x and then by y.
        if (!isBombExcute)
        {
                        
            bool temp = false;
            for (int i = mGameViewer.StartPosX; i <= mGameViewer.EndPosX; i++)
            {
                for (int j = mGameViewer.StartPosY; j <= mGameViewer.EndPosY; j++)
                {
                    if (GamePlayDatas.BlockTile[i, j].BlockColor != DefType.BlockColor.NoBlock)
                    {
                        temp = true;
                        GamePlayDatas.BlockTile[i, j].BlockClass.CheckMoving();
                        break;
                    }
                }
                if (temp) break;
            }

        }

        BlockTouchManager.RemoveTouch("Click_Shoot");

    }

    public void Click_Shoot()
    {
        BlockTouchManager.AddTouch("Click_Shoot");
        Click_TouchPoint_4();

        BT_Shoot.SetActive(false);
        BT_OK.SetActive(true);
        BT_Cancel.SetActive(true);

        Img_Rocket.SetActive(true);

        TouchPoint_0.SetActive(true);
        TouchPoint_1.SetActive(true);
        TouchPoint_2.SetActive(true);
        TouchPoint_3.SetActive(true);
        TouchPoint_4.SetActive(true);
        TouchPoint_5.SetActive(true);
        TouchPoint_6.SetActive(true);
        TouchPoint_7.SetActive(true);
        TouchPoint_8.SetActive(true);

    }

    /// <summary>
    /// Only the shoot button appears; the picker stays hidden until it is clicked.
    /// </summary>
    public void ReadyShoot()
    {
        BT_Shoot.SetActive(true);
    }

    /// <summary>
    /// Each touch point handler sets selectLine to its own index and moves only the rocket image's
    /// x to the point's x, keeping the image's y and z.
    /// </summary>
    public void Click_TouchPoint_0()
    {
        selectLine = 0;

        Img_Rocket.transform.localPosition = new Vector3(TouchPoint_0.transform.localPosition.x, Img_Rocket.transform.localPosition.y, Img_Rocket.transform.localPosition.z);

    }

    public void Click_TouchPoint_1()
    {
        selectLine = 1;

        Img_Rocket.transform.localPosition = new Vector3(TouchPoint_1.transform.localPosition.x, Img_Rocket.transform.localPosition.y, Img_Rocket.transform.localPosition.z);

    }

    public void Click_TouchPoint_2()
    {
        selectLine = 2;

        Img_Rocket.transform.localPosition = new Vector3(TouchPoint_2.transform.localPosition.x, Img_Rocket.transform.localPosition.y, Img_Rocket.transform.localPosition.z);

    }

    public void Click_TouchPoint_3()
    {
        selectLine = 3;

        Img_Rocket.transform.localPosition = new Vector3(TouchPoint_3.transform.localPosition.x, Img_Rocket.transform.localPosition.y, Img_Rocket.transform.localPosition.z);
    }

    public void Click_TouchPoint_4()
    {
        selectLine = 4;

        Img_Rocket.transform.localPosition = new Vector3(TouchPoint_4.transform.localPosition.x, Img_Rocket.transform.localPosition.y, Img_Rocket.transform.localPosition.z);
    }

    public void Click_TouchPoint_5()
    {
        selectLine = 5;

        Img_Rocket.transform.localPosition = new Vector3(TouchPoint_5.transform.localPosition.x, Img_Rocket.transform.localPosition.y, Img_Rocket.transform.localPosition.z);
    }

    public void Click_TouchPoint_6()
    {
        selectLine = 6;

        Img_Rocket.transform.localPosition = new Vector3(TouchPoint_6.transform.localPosition.x, Img_Rocket.transform.localPosition.y, Img_Rocket.transform.localPosition.z);
    }

    public void Click_TouchPoint_7()
    {
        selectLine = 7;

        Img_Rocket.transform.localPosition = new Vector3(TouchPoint_7.transform.localPosition.x, Img_Rocket.transform.localPosition.y, Img_Rocket.transform.localPosition.z);
    }

    public void Click_TouchPoint_8()
    {
        selectLine = 8;

        Img_Rocket.transform.localPosition = new Vector3(TouchPoint_8.transform.localPosition.x, Img_Rocket.transform.localPosition.y, Img_Rocket.transform.localPosition.z);
    }

}
