/*
 * Runs the color pot item. When the player has one, it opens the use popup and a cursor that
 * follows touched tiles; otherwise it opens the purchase popup. While the popup is open,
 * SetPosPointImg is subscribed to the popup's touch event and stores the picked tile. Confirming
 * closes the popup, removes every tile in the visible range that has the picked tile's color,
 * starts the fall cascade and reports the use; cancelling only closes the popup and hides the
 * cursor.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


public class BT_Item_ColorPot : MonoBehaviour
{
    public WorldMap_Popup_BuyItem mWorldMap_Popup_BuyItem;
    public GamePlay_PopUp_UseItem mGamePlay_PopUp_UseItem;
    public GameViewer mGameViewer;
    public BlockDestroyer mBlockDestroyer;
    
    public GameObject Itm_Cursor;
    public GameObject Itm_ColorPot;
    public GamePlay_ItemManager mGamePlay_ItemManager;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    int posX;
    int posY;


    public void ExcuteItem()
    {
        if (mGamePlay_ItemManager.ItemCount_ColorPot > 0)
        {            
            // Each close path below removes this handler again, so a later activation starts with
            // a single subscription.
            mGamePlay_PopUp_UseItem.EventTouchPos += SetPosPointImg;
            mGamePlay_PopUp_UseItem.ShowItemPopUp(GamePlay_PopUp_UseItem.DefItemType.ColorPot);

            Itm_Cursor.SetActive(true);
            Itm_ColorPot.SetActive(true);

            // Places the cursor on column 0 of row StartPosY, so a pick exists before the first
            // touch.
            SetPosPointImg(0, mGameViewer.StartPosY);
        }
        else
        {
            // 염료의 수가 충분하지 않은 경우
            mWorldMap_Popup_BuyItem.ShowBuyItem("BT_Item_ColorPot", "BuyItem", WorldMap_Popup_BuyItem.ItemType.Item_4_ColorPot);
        }
    }

    public void BuyItem()
    {
        Protocol_Exchange_Credit.Request("item", "4", "BuyItemInGamePlay");
    }


    public void Click_Cancel()
    {
        // Removing the handler first stops further touches from moving the pick while the popup
        // closes.
        mGamePlay_PopUp_UseItem.EventTouchPos -= SetPosPointImg;
        mGamePlay_PopUp_UseItem.CloseItemPopUp();

        Itm_Cursor.SetActive(false);
        Itm_ColorPot.SetActive(false);
    }

    public void Click_OK()
    {
        mGamePlay_PopUp_UseItem.EventTouchPos -= SetPosPointImg;
        mGamePlay_PopUp_UseItem.CloseItemPopUp();

        Itm_Cursor.SetActive(false);
        Itm_ColorPot.SetActive(false);

        // The board is changed here before the use is sent, with the same "4" identifier that
        // BuyItem passes for this item.
        DestroyPointBlock();
        Protocol_Use_Item.Request("4");
    }

    private void DestroyPointBlock()
    {
        List<Data_Block> destroyBlockDatas = new List<Data_Block>();

        for (int x = mGameViewer.StartPosX; x <= mGameViewer.EndPosX; ++x)
        {
            for (int y = mGameViewer.StartPosY; y <= mGameViewer.EndPosY; ++y)
            {
                // The picked tile matches its own color, so it is always part of the list.
                if (GamePlayDatas.BlockTile[posX, posY].BlockColor == GamePlayDatas.BlockTile[x, y].BlockColor)
                {
                    destroyBlockDatas.Add(GamePlayDatas.BlockTile[x, y]);
                }
            }
        }

        mBlockDestroyer.DestroyBlocks(destroyBlockDatas);

        // 장애물블럭 체크
        bool checkEnd = false;
        // Only the first non-empty tile found, scanning column by column from StartPosX, gets
        // CheckMoving; that one Block instance then runs the fall and slide cascade, which scans
        // the whole board.
        for (int x = mGameViewer.StartPosX; x <= mGameViewer.EndPosX; ++x)
        {
            for (int y = mGameViewer.StartPosY; y <= mGameViewer.EndPosY; ++y)
            {
                if (GamePlayDatas.BlockTile[x, y].BlockColor != DefType.BlockColor.NoBlock)
                {
                    checkEnd = true;

                    GamePlayDatas.BlockTile[x, y].BlockClass.CheckMoving();
                    break;
                }
            }

            if (checkEnd)
            {
                break;
            }
        }
    }


    /// <summary>
    /// Any out-of-range touch is swallowed; posX and posY are only updated once the index is valid,
    /// so the stored pick stays on the board.
    /// </summary>
    private void SetPosPointImg(int _posX, int _posY)
    {
        try
        {
            // An empty tile still becomes the pick, but the cursor and pot images stay at the
            // previous block's position.
            Data_Block tile = GamePlayDatas.BlockTile[_posX, _posY];
            posX = _posX;
            posY = _posY;
            if (tile.BlockType != DefType.BlockType.NoBlock)
            {
                Vector3 pos = GamePlayDatas.BlockTile[posX, posY].BlockGameObject.transform.position;

                Itm_Cursor.transform.position = new Vector3(pos.x, pos.y, -80);
                Itm_ColorPot.transform.position = new Vector3(pos.x, pos.y, -80);
            }
        }
        catch (Exception)
        {
            
        }
    }
}
