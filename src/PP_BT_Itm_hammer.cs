/*
 * Drives the hammer booster, item id "5". Click_Item arms the hammer, disarms it, or opens the buy
 * popup. TouchPudding checks the tapped tile and sends a use request; Facebook sessions fetch a
 * ticket first, and guest sessions send the literal "ticket". PP_Protocol_Use_Item_Response stores
 * the new item counts and starts DestroyPudding_Coroutine, which animates the hammer and destroys
 * that single tile. isTouchPudding blocks further taps until the coroutine finishes or NetworkFail
 * runs.
 */
using UnityEngine;
using System.Collections;

public class PP_BT_Itm_hammer : MonoBehaviour
{
    public PP_BT_Itm_wand mPP_BT_Itm_wand;
    public PP_BT_Itm_swap mPP_BT_Itm_swap;
    public PP_BT_Itm_hammer mPP_BT_Itm_hammer;
    public GameObject CountBg;
    public EasyFontTextMesh Label_ItemCount02;
    public GameObject Disable02;
    public GameObject ItemUse02;
    public GameObject PlusBg;
    public GameObject BT_Itm_wand;
    public Popup_BuyBooster mPopup_BuyBooster;
    public GameObject Wand_Blackscreens;
    public GameObject Mask;
    /// <summary>
    /// True while the hammer is armed and waiting for a target tile.
    /// </summary>
    public bool isActive;
    public PP_Pudding_Destroyer mPP_Pudding_Destroyer;
    public GameObject Item_Hammer;
    public BoxCollider ItemCollider;
    public GameObject Item_ani_x;
    public Slide_NoMoreMoves mSlide_NoMoreMoves;
    public Slide_BombExplode mSlide_BombExplode;
    public PP_GameClearManager mPP_GameClearManager;
    public GameObject mLock;
    public PP_Pudding_Mover mPP_Pudding_Mover;
    public bool isOneTouch = false;
    public PP_MagicPuddingManager mPP_MagicPuddingManager;
    public PP_PuddingDragManager mPP_PuddingDragManager;

    private bool isEnable = false;
    private int targetPosX;
    private int targetPosY;
    /// <summary>
    /// Set when the hammer is opened from the no-more-moves or bomb-explode slide; when the hammer
    /// is disarmed, that slide's popup is shown again.
    /// </summary>
    private bool isNoMoreMoves = false;
    private bool isBombExplode = false;
    /// <summary>
    /// Blocks a second request while one is pending or the hammer animation is still running.
    /// </summary>
    private bool isTouchPudding;

    // Use this for initialization
    void Start()
    {
    }

    public void Managed_Start()
    {
        // If the overlay mask is still showing, Click_Item runs its toggle (subject to its guard)
        // before the view is refreshed.
        if (Mask.activeSelf)
            Click_Item();
        CheckItemView();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void CheckItemView()
    {
        foreach (PP_ITEM iteminfo in PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs)
        {
            if (iteminfo.iid.Equals("5"))
            {
                // Both levels are strings converted to int; the item unlocks once the current
                // level reaches the unlock level, e.g. unlock 12 at level 12.
                if (System.Convert.ToInt32(iteminfo.unlock_level) <= System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.game_level))
                {
                    BT_Itm_wand.SetActive(true);
                    Disable02.SetActive(false);
                    isEnable = true;
                    ItemCollider.enabled = true;
                    mLock.SetActive(false);
                    // A positive count shows the number; zero or less shows the plus badge
                    // instead.
                    if (System.Convert.ToInt32(iteminfo.leftCount) > 0)
                    {
                        CountBg.SetActive(true);
                        Label_ItemCount02.Text = iteminfo.leftCount;
                        PlusBg.SetActive(false);
                    }
                    else
                    {
                        CountBg.SetActive(false);
                        PlusBg.SetActive(true);
                    }
                }
                else
                {
                    ItemCollider.enabled = false;
                    BT_Itm_wand.SetActive(true);
                    mLock.SetActive(true);
                    CountBg.SetActive(false);
                    PlusBg.SetActive(false);
                    isEnable = false;
                }

            }
        }
        // Both slides are refreshed on every call, even when no item "5" is listed.
        mSlide_NoMoreMoves.SetItemView();
        mSlide_BombExplode.SetItemView();
    }

    public bool Click_Item_ForBombExplode()
    {
        isBombExplode = true;
        // The flag survives only if Click_Item actually armed the hammer; a refusal or the buy
        // popup clears it again.
        return isBombExplode = Click_Item();
    }

    public bool Click_Item_ForNoMoreMoves()
    {
        isNoMoreMoves = true;
        return isNoMoreMoves = Click_Item();
    }

    public bool Click_Item()
    {
        bool isExcute = false;
        // Nothing happens if another booster is armed, the mover disallows items, a parade is
        // running or a drag is in progress; false is returned.
        if (mPP_BT_Itm_wand.isActive ||
            mPP_BT_Itm_swap.isActive ||
            !mPP_Pudding_Mover.AllowUseItem ||
            mPP_GameClearManager.IsParadePudding ||
            mPP_PuddingDragManager.dragPuddingList.Count > 0)
            return isExcute;

        PP_SoundManager.PlaySound_ButtonClick();

        // When the hammer is not armed, a positive count arms it and returns true, while no count
        // opens the buy popup and returns false.
        if (!isActive)
        {
            foreach (PP_ITEM iteminfo in PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs)
            {
                if (iteminfo.iid.Equals("5"))
                {
                    if (System.Convert.ToInt32(iteminfo.leftCount) > 0)
                    {
                        isExcute = true;
                        UseItem();
                    }
                    else
                    {
                        BuyItem();
                    }
                }
            }

        }
        else
        {
            isActive = false;
            Mask.SetActive(false);
            Wand_Blackscreens.SetActive(false);
            ItemUse02.SetActive(false);
            // Re-allows item use, which TouchPudding switched off.
            mPP_Pudding_Mover.AllowUseItem = true;

            if (isNoMoreMoves)
            {
                isNoMoreMoves = false;
                mSlide_NoMoreMoves.ShowPopup();
            }
            if (isBombExplode)
            {
                isBombExplode = false;
                mSlide_BombExplode.ShowPopup();
            }
        }
        // The tutorial advances after any click that gets past the guard, whether it arms or
        // disarms.
        if (TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.Tutorial009_1)
        {
            GameObject.Find("TutorialChecker").GetComponent<TutorialChecker>().FirstOrNextShowTutorial();
        }
        return isExcute;
    }

    public void TouchPudding(int posX, int posY)
    {
        if (isTouchPudding)
            return;

        targetPosX = posX;
        targetPosY = posY;

        // Item use stays blocked from this tap until the destroy coroutine ends or the request
        // fails.
        mPP_Pudding_Mover.AllowUseItem = false;

        // Candy dishes and BRING tiles cannot be hammered: item use is re-allowed, a cross
        // animation plays and the hammer stays armed.
        if (PP_GamePlayDatas.PuddingTile[targetPosX, targetPosY].PuddingType == PP_DefType.PUDDING_TYPE.CANDYDISH ||
            PP_GamePlayDatas.PuddingTile[targetPosX, targetPosY].PuddingType == PP_DefType.PUDDING_TYPE.BRING)
        {
            mPP_Pudding_Mover.AllowUseItem = true;
            PlayAnim_X();
        }
        else
        {
            if (isTouchPudding)
                return;

            isTouchPudding = true;
            // In any other session state no request is sent and isTouchPudding stays set.
            if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook)
            {
                PP_Protocol_Ticket.Request(gameObject.name, "TicketResponseComplete");
            }
            else if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest)
            {
                PP_Protocol_Use_Item.Request("5", "ticket", gameObject.name, "PP_Protocol_Use_Item_Response");
            }
            if (TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.Tutorial009_2)
            {
                GameObject.Find("TutorialChecker").GetComponent<TutorialChecker>().FirstOrNextShowTutorial();
            }
        }
    }

    public void TicketResponseComplete(ELLAFEN_Ticket xmlELLAFEN_Ticket)
    {
        PP_Protocol_Use_Item.Request("5", xmlELLAFEN_Ticket.ticket, gameObject.name, "PP_Protocol_Use_Item_Response");
    }

    public void NetworkFail()
    {
        isTouchPudding = false;
        // AllowUseItem must be restored before calling Click_Item, whose guard would otherwise
        // return at once; with the hammer still armed, Click_Item then disarms it.
        mPP_Pudding_Mover.AllowUseItem = true;
        Click_Item();
    }

    private void PlayAnim_X()
    {
        // Stopping by name first restarts the cross animation when another blocked tile is tapped
        // while it is still playing.
        StopCoroutine("PlayAnim_X_Coroutine");
        StartCoroutine("PlayAnim_X_Coroutine");
    }

    IEnumerator PlayAnim_X_Coroutine()
    {
        Item_ani_x.SetActive(false);
        Item_ani_x.GetComponent<Animator>().Play("Idle");

        // Waiting one frame lets the Animator apply the reset to Idle before the object is moved
        // and replayed.
        yield return null;

        PP_SoundManager.PlaySound_ItemNotUse();

        Vector3 pos = PP_Utils.GetPos(targetPosX, targetPosY);
        pos.z = -5;
        Item_ani_x.transform.localPosition = pos;

        Item_ani_x.SetActive(true);
        Item_ani_x.GetComponent<Animator>().Play("ani_x");
        yield return new WaitForSeconds(0.3f);

        Item_ani_x.SetActive(false);
        Item_ani_x.GetComponent<Animator>().Play("Idle");
    }

    private void BuyItem()
    {
        mPopup_BuyBooster.ShowPopup_MagicHammer();
    }

    //아이템 사용 응답이 왔을때
    public void PP_Protocol_Use_Item_Response(ELLAFEN_UseItem xmlELLAFEN_UseItem)
    {
        // The server's item list replaces the local one wholesale, so the count CheckItemView
        // shows comes from the reply.
        PP_GamePlayDatas.GAMEINFOs.ITEMINFO = xmlELLAFEN_UseItem.ITEMINFO;
        CheckItemView();
        isActive = false;
        Mask.SetActive(false);
        Wand_Blackscreens.SetActive(false);
        ItemUse02.SetActive(false);
        DestroyPudding();

        PP_GamePlayDatas.mGameEndLogData.ingameitem1++;
    }

    private void DestroyPudding()
    {
        StartCoroutine("DestroyPudding_Coroutine");
    }

    IEnumerator DestroyPudding_Coroutine()
    {
        yield return new WaitForSeconds(0.1f);

        Vector3 vec = PP_Utils.GetPos(targetPosX, targetPosY);
        // The hammer is placed 35 units above the target tile's position.
        Item_Hammer.transform.localPosition = new Vector3(vec.x, vec.y + 35, vec.z);

        Item_Hammer.SetActive(true);
        Item_Hammer.GetComponent<Animator>().enabled = true;
        Item_Hammer.GetComponent<Animator>().Play("Item_hammer");
        PP_SoundManager.PlaySound_UseHammer();
        yield return new WaitForSeconds(0.5f);

        System.Collections.Generic.List<PP_Data_Pudding> dragPuddingList = new System.Collections.Generic.List<PP_Data_Pudding>();

        // A non-normal magic tile sets the magic manager's start point before it is destroyed.
        if (PP_GamePlayDatas.PuddingTile[targetPosX, targetPosY].PuddingMagicType != PP_DefType.PUDDING_MAGIC.NORMAL)
        {
            mPP_MagicPuddingManager.SetStartPoint();
        }

        if (PP_GamePlayDatas.PuddingTile[targetPosX, targetPosY].PuddingType == PP_DefType.PUDDING_TYPE.NINJA)
            PP_GamePlayDatas.NinjaPuddingCount--;

        isNoMoreMoves = false;
        // In the bomb-explode case the flag is simply consumed; otherwise the mover is told that
        // an active item was used.
        if (isBombExplode)
        {
            isBombExplode = false;
        }
        else
        {
            mPP_Pudding_Mover.IsItemUseForActiveItem = true;
        }

        // The tile is reset to not-destroyed, given its own coordinates and a NORMAL destroy type,
        // then passed to the destroyer as a one-element list.
        PP_GamePlayDatas.PuddingTile[targetPosX, targetPosY].isDestroy = false;
        PP_GamePlayDatas.PuddingTile[targetPosX, targetPosY].PosX = targetPosX;
        PP_GamePlayDatas.PuddingTile[targetPosX, targetPosY].PosY = targetPosY;

        PP_GamePlayDatas.PuddingTile[targetPosX, targetPosY].DestroyType = PP_DefType.DESTROY_TYPE.NORMAL;
        dragPuddingList.Add(PP_GamePlayDatas.PuddingTile[targetPosX, targetPosY]);
        mPP_Pudding_Destroyer.Destroy_Pudding_ForHammer(dragPuddingList);
        yield return new WaitForSeconds(0.5f);
        Item_Hammer.GetComponent<Animator>().Play("Idle");
        Item_Hammer.GetComponent<Animator>().enabled = false;
        Item_Hammer.SetActive(false);
        // Taps are accepted again only after the whole sequence, about 1.1 seconds after the reply
        // (0.1 + 0.5 + 0.5).
        isTouchPudding = false;
        mPP_PuddingDragManager.StartHintIfNoAction();
    }

    private void UseItem()
    {
        isActive = true;
        Mask.SetActive(true);
        Wand_Blackscreens.SetActive(true);
        ItemUse02.SetActive(true);

        DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_GamePlay, null, DorteRiaAnalytics.EventButton_UseHammer);
    }

    public void ResetIdentity()
    {

    }

    public void BroadcastMessage_ChangeOrientation()
    {
        // Portrait puts the button at the origin, landscape moves it to (168, 170), and any other
        // orientation leaves it where it is.
        if (OrientationManager.currentOrientation == ScreenOrientation.Portrait)
        {
            transform.localPosition = new Vector3(0, 0, 0);
        }
        else if (OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft ||
            OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight)
        {
            transform.localPosition = new Vector3(168, 170, 0);
        }
    }
}
