/*
 * Runs the swap booster, item iid "7", which trades the places of two puddings on the board once
 * the server accepts one use. Click_Item switches item mode on or off, or opens the buy popup when
 * none are left. In item mode, TouchPudding collects a first and a second tile through
 * processType, then CallProtocol asks the server to spend the item. In guest mode it asks
 * directly; in Facebook mode it fetches a ticket first. The requests pass this object's name and a
 * method name, and PP_Protocol_Use_Item_Response stores the new counts, leaves item mode and
 * starts RunSwap_Coroutine, which plays the effect, swaps the grid entries in SwapMove and hands
 * the board back to the pudding mover. The mover's AllowUseItem flag and the wand and hammer
 * isActive flags act as shared locks between items.
 */
using System;
using System.Collections;
using Holoville.HOTween;
using UnityEngine;
using System.Collections.Generic;

public class PP_BT_Itm_swap : MonoBehaviour
{
    public Transform EffectPos_Transform;

    public GameObject PuddingEffectCanvas;

    public GameObject Item_Select_A;

    public GameObject Item_Select_B;

    public GameObject Ani_Swap_A;

    public GameObject Ani_Swap_B;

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
    /// True from UseItem until item mode is left. Other buttons can read it, just as Click_Item
    /// reads the wand's and hammer's flags.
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

    public bool isOneTouch;

    public PP_MagicPuddingManager mPP_MagicPuddingManager;

    public PP_PuddingDragManager mPP_PuddingDragManager;

    public PP_GamePuddingSetter mPP_GamePuddingSetter;

    /// <summary>
    /// Grid cells are kept as floats and cast back to int on use; -1 marks a cleared first pick.
    /// </summary>
    private Vector2 startSelectPos = default(Vector2);

    private Vector2 endSelectPos = default(Vector2);

    /// <summary>
    /// 0 means idle, 1 means waiting for the first tile, and 2 means waiting for the second tile.
    /// </summary>
    private int processType;

    private bool isEnable;

    /// <summary>
    /// Set when item mode was entered from the no-more-moves slide, so leaving item mode without
    /// swapping shows that popup again.
    /// </summary>
    private bool isNoMoreMoves;

    /// <summary>
    /// True from the second pick until the swap animation ends or NetworkFail runs; TouchPudding
    /// ignores all touches meanwhile.
    /// </summary>
    private bool isTouchPudding;

    private int targetPosX;

    private int targetPosY;

    private void Start()
    {
    }

    public void Managed_Start()
    {
        // A visible Mask means item mode was left on, so Click_Item switches it off before the
        // counts are redrawn.
        if (this.Mask.activeSelf)
        {
            this.Click_Item();
        }
        this.CheckItemView();
    }

    private void Update()
    {
    }

    public void CheckItemView()
    {
        // Only the entry with iid "7" is used. With no such entry, the button state is left as it
        // was and only the two slides refresh.
        foreach (PP_ITEM item in PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs)
        {
            if (item.iid.Equals("7"))
            {
                // Unlocked when unlock_level is at or below the player's game_level, e.g. 12
                // against 12 unlocks. Both fields go through Convert.ToInt32, which throws on
                // non-numeric text.
                if (Convert.ToInt32(item.unlock_level) <= Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.game_level))
                {
                    this.BT_Itm_wand.SetActive(true);
                    this.Disable02.SetActive(false);
                    this.isEnable = true;
                    this.ItemCollider.enabled = true;
                    this.mLock.SetActive(false);
                    // A positive count shows the number; zero or less shows the plus badge
                    // instead, since a click then opens the buy popup.
                    if (Convert.ToInt32(item.leftCount) > 0)
                    {
                        this.CountBg.SetActive(true);
                        this.Label_ItemCount02.Text = item.leftCount;
                        this.PlusBg.SetActive(false);
                    }
                    else
                    {
                        this.CountBg.SetActive(false);
                        this.PlusBg.SetActive(true);
                    }
                }
                else
                {
                    // Locked: the collider is disabled so clicks never reach Click_Item, and the
                    // lock icon replaces both badges.
                    this.ItemCollider.enabled = false;
                    this.BT_Itm_wand.SetActive(true);
                    this.mLock.SetActive(true);
                    this.CountBg.SetActive(false);
                    this.PlusBg.SetActive(false);
                    this.isEnable = false;
                }
            }
        }
        // The slides refresh on every call, after the count has been updated.
        this.mSlide_NoMoreMoves.SetItemView();
        this.mSlide_BombExplode.SetItemView();
    }

    public bool Click_Item_ForNoMoreMoves()
    {
        // The flag is set before Click_Item, so cancelling item mode later reopens the
        // no-more-moves popup.
        this.isNoMoreMoves = true;
        return this.Click_Item();
    }

    public bool Click_Item()
    {
        // Any pending tile pick is dropped first. AllowUseItem is restored because TouchPudding
        // cleared it, which would otherwise fail the guard below.
        if (this.processType == 1 || this.processType == 2)
        {
            this.processType = 0;
            this.Item_Select_A.SetActive(false);
            this.mPP_Pudding_Mover.AllowUseItem = true;
        }
        var flag = false;
        // No other item may be active, the mover must allow items, no parade may be running and no
        // pudding may be dragged; otherwise the click does nothing and returns false.
        if ((!this.mPP_BT_Itm_wand.isActive && !this.mPP_BT_Itm_hammer.isActive && this.mPP_Pudding_Mover.AllowUseItem && !this.mPP_GameClearManager.IsParadePudding) && this.mPP_PuddingDragManager.dragPuddingList.Count <= 0)
        {
            PP_SoundManager.PlaySound_ButtonClick();
            if (!this.isActive)
            {
                foreach (PP_ITEM item in PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs)
                {
                    if (item.iid.Equals("7"))
                    {
                        // Returns true only when item mode was entered; an empty stock opens the
                        // buy popup and returns false.
                        if (Convert.ToInt32(item.leftCount) > 0)
                        {
                            flag = true;
                            this.UseItem();
                        }
                        else
                        {
                            this.BuyItem();
                        }
                    }
                }
            }
            else
            {
                // A second click while active cancels item mode without spending anything.
                this.isActive = false;
                this.Mask.SetActive(false);
                this.Wand_Blackscreens.SetActive(false);
                this.ItemUse02.SetActive(false);
                this.mPP_Pudding_Mover.AllowUseItem = true;
                if (this.isNoMoreMoves)
                {
                    this.isNoMoreMoves = false;
                    this.mSlide_NoMoreMoves.ShowPopup();
                }
            }
        }
        return flag;
    }

    public void TouchPudding(int posX, int posY)
    {
        // While a swap is in flight every touch is ignored. Each accepted touch clears
        // AllowUseItem until the swap finishes or Click_Item resets it.
        if (!this.isTouchPudding)
        {
            this.targetPosX = posX;
            this.targetPosY = posY;
            this.mPP_Pudding_Mover.AllowUseItem = false;
            // A tile that cannot move only plays the X mark and keeps the current pick stage.
            if (!PP_GamePlayDatas.PuddingTile[this.targetPosX, this.targetPosY].AllowMove)
            {
                this.PlayAnim_X();
            }
            else if (!this.isTouchPudding)
            {
                // In stage 1 the touched tile becomes the start cell, and SetTargetImg moves the
                // stage to 2.
                if (this.processType == 1)
                {
                    PP_SoundManager.PlaySound_Swap_Select();
                    this.startSelectPos.x = (float)this.targetPosX;
                    this.startSelectPos.y = (float)this.targetPosY;
                    this.SetTargetImg(this.targetPosX, this.targetPosY);
                }
                else if (this.processType == 2)
                {
                    // Touching the start cell again deselects it and returns to stage 1, e.g.
                    // picking (3,4) then (3,4) again clears the pick.
                    if (this.startSelectPos.x == (float)this.targetPosX && this.startSelectPos.y == (float)this.targetPosY)
                    {
                        PP_SoundManager.PlaySound_Swap_Select();
                        this.processType = 1;
                        this.startSelectPos.x = -1f;
                        this.startSelectPos.y = -1f;
                        this.Item_Select_A.SetActive(false);
                    }
                    else
                    {
                        // A different second tile locks further touches, records the end cell and
                        // asks the server to spend one item before anything moves.
                        PP_SoundManager.PlaySound_Swap_Select();
                        this.isTouchPudding = true;
                        this.endSelectPos.x = (float)this.targetPosX;
                        this.endSelectPos.y = (float)this.targetPosY;
                        this.SetTargetImg_B(this.targetPosX, this.targetPosY);
                        this.CallProtocol();
                    }
                }
            }
        }
    }

    public void NetworkFail()
    {
        // Clears the in-flight lock and both selectors. Click_Item then finds isActive still true
        // and leaves item mode, with processType already 0 and AllowUseItem restored so its guard
        // can pass.
        this.isTouchPudding = false;
        this.mPP_Pudding_Mover.AllowUseItem = true;
        this.processType = 0;
        this.Item_Select_A.SetActive(false);
        this.Item_Select_B.SetActive(false);
        this.Click_Item();
    }

    private void CallProtocol()
    {
        // The stage is reset before the request, so a late touch cannot start a new pick.
        this.processType = 0;
        if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook)
        {
            // Facebook mode needs a ticket first; its reply goes to TicketResponseComplete on this
            // object. In any state other than Facebook or guest, no request is made.
            PP_Protocol_Ticket.Request(base.gameObject.name, "TicketResponseComplete");
        }
        else if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest)
        {
            PP_Protocol_Use_Item.Request("7", "ticket", base.gameObject.name, "PP_Protocol_Use_Item_Response");
        }
    }

    private void SetTargetImg(int posX, int posY)
    {
        // Entering stage 2 happens here, as the first selector is shown.
        this.processType = 2;
        this.Item_Select_A.SetActive(true);
        // The selector is placed while parented to the effect canvas, then moved under
        // EffectPos_Transform. Setting transform.parent keeps its world position, and local scale
        // is then reset to 1.
        this.Item_Select_A.transform.parent = this.PuddingEffectCanvas.transform;
        this.mPP_GamePuddingSetter.SetPuddingPos(this.Item_Select_A, posX, posY);
        this.Item_Select_A.transform.parent = this.EffectPos_Transform.transform;
        this.Item_Select_A.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    private void SetTargetImg_B(int posX, int posY)
    {
        this.Item_Select_B.SetActive(true);
        this.Item_Select_B.transform.parent = this.PuddingEffectCanvas.transform;
        this.mPP_GamePuddingSetter.SetPuddingPos(this.Item_Select_B, posX, posY);
        this.Item_Select_B.transform.parent = this.EffectPos_Transform.transform;
        this.Item_Select_B.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    public void TicketResponseComplete(ELLAFEN_Ticket xmlELLAFEN_Ticket)
    {
        // Forwards the ticket text from the reply into the same use-item request that guest mode
        // sends directly.
        PP_Protocol_Use_Item.Request("7", xmlELLAFEN_Ticket.ticket, base.gameObject.name, "PP_Protocol_Use_Item_Response");
    }

    private void SetEffectPos_A(int posX, int posY)
    {
        MonoBehaviour.print("SetEffectPos_A()");
        this.Ani_Swap_A.SetActive(true);
        this.Ani_Swap_A.transform.parent = this.PuddingEffectCanvas.transform;
        this.mPP_GamePuddingSetter.SetPuddingPos(this.Ani_Swap_A, posX, posY);
        this.Ani_Swap_A.transform.parent = this.EffectPos_Transform.transform;
        this.Ani_Swap_A.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    private void SetEffectPos_B(int posX, int posY)
    {
        MonoBehaviour.print("SetEffectPos_B()");
        this.Ani_Swap_B.SetActive(true);
        this.Ani_Swap_B.transform.parent = this.PuddingEffectCanvas.transform;
        this.mPP_GamePuddingSetter.SetPuddingPos(this.Ani_Swap_B, posX, posY);
        this.Ani_Swap_B.transform.parent = this.EffectPos_Transform.transform;
        this.Ani_Swap_B.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    private void PlayAnim_X()
    {
        // Stopping by name first restarts the X animation when invalid tiles are tapped in quick
        // succession.
        base.StopCoroutine("PlayAnim_X_Coroutine");
        base.StartCoroutine("PlayAnim_X_Coroutine");
    }

    private IEnumerator PlayAnim_X_Coroutine()
    {
        // The animator is put back to Idle and one frame passes, so ani_x starts from its
        // beginning.
        this.Item_ani_x.SetActive(false);
        this.Item_ani_x.GetComponent<Animator>().Play("Idle");
        yield return null;
        PP_SoundManager.PlaySound_ItemNotUse();
        Vector3 pos = PP_Utils.GetPos(this.targetPosX, this.targetPosY);
        // z of -5 sets the X mark apart from the tile in depth; it is hidden again after 0.3
        // seconds.
        pos.z = -5f;
        this.Item_ani_x.transform.localPosition = pos;
        this.Item_ani_x.SetActive(true);
        this.Item_ani_x.GetComponent<Animator>().Play("ani_x");
        yield return new WaitForSeconds(0.3f);
        this.Item_ani_x.SetActive(false);
        this.Item_ani_x.GetComponent<Animator>().Play("Idle");
    }

    private void BuyItem()
    {
        this.mPopup_BuyBooster.ShowPopup_MagicClock();
    }

    public void PP_Protocol_Use_Item_Response(ELLAFEN_UseItem xmlELLAFEN_UseItem)
    {
        // The server's item list replaces the local one, so CheckItemView shows the new count.
        PP_GamePlayDatas.GAMEINFOs.ITEMINFO = xmlELLAFEN_UseItem.ITEMINFO;
        this.CheckItemView();
        this.isActive = false;
        this.isNoMoreMoves = false;
        this.Mask.SetActive(false);
        this.Wand_Blackscreens.SetActive(false);
        this.ItemUse02.SetActive(false);
        this.RunSwap();
        // Counts one swap use in the end-of-game log.
        PP_GamePlayDatas.mGameEndLogData.ingameitem3++;
    }

    private void RunSwap()
    {
        base.StartCoroutine("RunSwap_Coroutine");
    }

    private IEnumerator RunSwapEffect()
    {
        PP_SoundManager.PlaySound_Swap_Boom();
        this.SetEffectPos_A((int)this.startSelectPos.x, (int)this.startSelectPos.y);
        this.SetEffectPos_B((int)this.endSelectPos.x, (int)this.endSelectPos.y);
        this.Ani_Swap_A.SetActive(true);
        this.Ani_Swap_B.SetActive(true);
        this.Ani_Swap_A.GetComponent<Animator>().enabled = true;
        this.Ani_Swap_B.GetComponent<Animator>().enabled = true;
        this.Ani_Swap_A.GetComponent<Animator>().Play("ani_swap");
        this.Ani_Swap_B.GetComponent<Animator>().Play("ani_swap");
        // The swap effect is hidden after 0.3 seconds and runs beside SwapMove rather than before
        // it.
        yield return new WaitForSeconds(0.3f);
        this.Ani_Swap_A.SetActive(false);
        this.Ani_Swap_B.SetActive(false);
    }

    private IEnumerator RunSwap_Coroutine()
    {
        MonoBehaviour.print("RunSwap_Coroutine()");
        // The effect starts after a 0.1 second wait and is not awaited. SwapMove is awaited, so
        // touches stay locked until the board has been handed back.
        yield return new WaitForSeconds(0.1f);
        base.StartCoroutine("RunSwapEffect");
        this.Item_Select_A.SetActive(false);
        this.Item_Select_B.SetActive(false);
        yield return base.StartCoroutine("SwapMove");
        this.isTouchPudding = false;
    }

    private IEnumerator SwapMove()
    {
        PP_SoundManager.PlaySound_Swap_Change();
        PP_Data_Pudding swapPudding_1 = PP_GamePlayDatas.PuddingTile[(int)this.startSelectPos.x, (int)this.startSelectPos.y];
        PP_Data_Pudding swapPudding_2 = PP_GamePlayDatas.PuddingTile[(int)this.endSelectPos.x, (int)this.endSelectPos.y];
        // The two grid entries trade places. Each entry's PosX/PosY and its PuddingClass position
        // are then rewritten to match its new cell.
        PP_GamePlayDatas.PuddingTile[(int)this.startSelectPos.x, (int)this.startSelectPos.y] = swapPudding_2;
        PP_GamePlayDatas.PuddingTile[(int)this.endSelectPos.x, (int)this.endSelectPos.y] = swapPudding_1;
        PP_GamePlayDatas.PuddingTile[(int)this.startSelectPos.x, (int)this.startSelectPos.y].PosX = (int)this.startSelectPos.x;
        PP_GamePlayDatas.PuddingTile[(int)this.startSelectPos.x, (int)this.startSelectPos.y].PosY = (int)this.startSelectPos.y;
        PP_GamePlayDatas.PuddingTile[(int)this.startSelectPos.x, (int)this.startSelectPos.y].PuddingClass.PosX = (int)this.startSelectPos.x;
        PP_GamePlayDatas.PuddingTile[(int)this.startSelectPos.x, (int)this.startSelectPos.y].PuddingClass.PosY = (int)this.startSelectPos.y;
        // Each pudding object is first put at its old cell, then tweened over 0.2 seconds to its
        // new cell. With start (2,3) and end (2,4), the pudding now stored at (2,3) starts at
        // (2,4) and slides to the position of (2,3).
        this.mPP_GamePuddingSetter.SetPuddingPos(PP_GamePlayDatas.PuddingTile[(int)this.startSelectPos.x, (int)this.startSelectPos.y].PuddingGameObject, (int)this.endSelectPos.x, (int)this.endSelectPos.y);
        PP_GamePlayDatas.PuddingTile[(int)this.endSelectPos.x, (int)this.endSelectPos.y].PosX = (int)this.endSelectPos.x;
        PP_GamePlayDatas.PuddingTile[(int)this.endSelectPos.x, (int)this.endSelectPos.y].PosY = (int)this.endSelectPos.y;
        PP_GamePlayDatas.PuddingTile[(int)this.endSelectPos.x, (int)this.endSelectPos.y].PuddingClass.PosX = (int)this.endSelectPos.x;
        PP_GamePlayDatas.PuddingTile[(int)this.endSelectPos.x, (int)this.endSelectPos.y].PuddingClass.PosY = (int)this.endSelectPos.y;
        this.mPP_GamePuddingSetter.SetPuddingPos(PP_GamePlayDatas.PuddingTile[(int)this.endSelectPos.x, (int)this.endSelectPos.y].PuddingGameObject, (int)this.startSelectPos.x, (int)this.startSelectPos.y);
        HOTween.To(PP_GamePlayDatas.PuddingTile[(int)this.startSelectPos.x, (int)this.startSelectPos.y].PuddingGameObject.transform, 0.2f, new TweenParms().Prop("localPosition", PP_Utils.GetPos((int)this.startSelectPos.x, (int)this.startSelectPos.y)).Ease(EaseType.Linear));
        HOTween.To(PP_GamePlayDatas.PuddingTile[(int)this.endSelectPos.x, (int)this.endSelectPos.y].PuddingGameObject.transform, 0.2f, new TweenParms().Prop("localPosition", PP_Utils.GetPos((int)this.endSelectPos.x, (int)this.endSelectPos.y)).Ease(EaseType.Linear));
        // The wait matches the tween time so the mover only resolves the board once both puddings
        // have arrived.
        yield return new WaitForSeconds(0.2f);
        // Items are allowed again, and the mover is told this move came from an active item before
        // it processes the board and restarts the idle hint.
        this.mPP_Pudding_Mover.AllowUseItem = true;
        this.mPP_Pudding_Mover.IsItemUseForActiveItem = true;
        this.mPP_Pudding_Mover.MovePudding();
        this.mPP_PuddingDragManager.StartHintIfNoAction();
    }

    private void UseItem()
    {
        // Stage 1 waits for the first tile, and the mask and black screens show that item mode is
        // on.
        this.processType = 1;
        this.isActive = true;
        this.Mask.SetActive(true);
        this.Wand_Blackscreens.SetActive(true);
        this.ItemUse02.SetActive(true);
        DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_GamePlay, null, DorteRiaAnalytics.EventButton_UseSwap);
    }

    public void ResetIdentity()
    {
    }

    public void BroadcastMessage_ChangeOrientation()
    {
        // Both the portrait and landscape branches set the same local origin; other orientations
        // leave the position unchanged.
        if (OrientationManager.currentOrientation == ScreenOrientation.Portrait)
        {
            base.transform.localPosition = new Vector3(0f, 0f, 0f);
        }
        else if (OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight || OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft)
        {
            base.transform.localPosition = new Vector3(0f, 0f, 0f);
        }
    }
}
