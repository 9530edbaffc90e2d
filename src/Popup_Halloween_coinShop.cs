/*
 * Sells Halloween coins for jewels from a popup that slides in from the left and closes at once.
 * Each item click plays a sound and runs BuyItem_n, which finds the price row with lid "1" to "3"
 * and compares it with the jewel balance. If the player has enough jewels, it stores the pack in
 * coinType and sends an exchange request; otherwise it opens the jewel shop popup. The exchange
 * reply overwrites the coin and jewel balances and refreshes both counters. TweenMove then reads
 * coinType to clone the matching coin sprite, flies it to Img_coin, scales and fades it, and
 * destroys it.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Popup_Halloween_coinShop : MonoBehaviour {

    public GameObject Switch;//껐다 켰다
    public GameObject Main;//View
    public PP_UI_Coin mUI_Coin;
    public PP_UI_Ruby mUI_Ruby;

    public GameObject CoinShop001;
    public GameObject CoinShop002;
    public GameObject CoinShop003;
    public GameObject Img_coin;//날아가는 위치

    //Function
    public Popup_NeedMoreJewels mPopup_NeedMoreJewels;

    //coinShop
    public Popup_Halloween_jewelShop mPopUp_Ruby;

    /// <summary>
    /// Pack 1 to 3, written by BuyItem_n before the request and read by TweenMove after the reply,
    /// so a click between the two changes which sprite flies; any other value animates nothing.
    /// </summary>
    public int coinType = 1;
    //Value
    private bool isTween;

    public void ShowPopUp() {
        // isTween stays true from the start of the slide-in until TweenComp runs, so clicks during
        // the animation are ignored here and in ClosePopUp.
        if( isTween ) { return; }

        //팝업(UX)
        DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_BuyCoins);

        //사운드
        PP_SoundManager.PlaySound_ButtonClick();
        PP_SoundManager.PlaySound_PopUpOpenClose();

        // Registers this popup by object name with PP_ChapterMover; ClosePopUp removes the same
        // name, so the two calls must stay paired.
        PP_ChapterMover.AddTouch(gameObject.name);

        // Placed 900 units left of centre so the tween below slides it in to (0,0,0).
        Main.transform.localPosition = new Vector3(-900, 0, 0);
        Switch.SetActive(true);

        isTween = true;
        HOTween.To( Main.transform, StaticSet.PopUpOpenTime, new TweenParms().Prop("localPosition", new Vector3(0,0,0)).Ease(EaseType.EaseOutBack).OnComplete(TweenComp) );
        PP_GamePlay.RefreshAllSceneText(gameObject);//EasyFontTextMesh SetText
    }

    public void TweenComp() {
        isTween = false;
    }

    public void ClosePopUp() {
        if( isTween ) { return; }

        //팝업(UX)
        DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Close(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_BuyCoins);

        //사운드
        PP_SoundManager.PlaySound_ButtonClick();
        PP_SoundManager.PlaySound_PopUpOpenClose();

        PP_ChapterMover.RemoveTouch(gameObject.name);

        // No tween on close: the view jumps to x 900 and CloseTweenComplete runs in the same call,
        // so isTween is true only briefly here.
        Main.transform.localPosition = new Vector3(0, 0, 0);
        isTween = true;

        Main.transform.localPosition = new Vector3(900, 0, 0);
        CloseTweenComplete();
    }

    void CloseTweenComplete() {
        isTween = false;
        Switch.SetActive(false);
    }

    public void BuyItem_1() {
        // Stops at the first row whose lid is "1"; if no row matches, nothing happens, with no
        // request and no popup.
        foreach (PP_COINPRICE data in PP_GamePlayDatas.GAMEINFOs.COINPRICEINFO.COINPRICEs) {
            if( data.lid.Equals("1") ) {
                // Both strings are parsed with Convert.ToInt32, so a null string counts as 0 and
                // non-numeric text throws FormatException. For example, price "30" and jewel "25"
                // gives 30 <= 25, which is false, so the jewel shop opens.
                if( System.Convert.ToInt32(data.price) <= System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel) ) {//보석이 충분 할 때
                    coinType = 1;
                    // coinType is set first so the animation after the reply matches this pack.
                    Protocol_Exchange_Jewel.Request("halloweencoin", "1", null);
                }
                else {
                    ShowNeedJewelPopup();
                }
                break;
            }
        }
    }

    public void BuyItem_2() {
        // Same steps as BuyItem_1 for the row with lid "2".
        foreach (PP_COINPRICE data in PP_GamePlayDatas.GAMEINFOs.COINPRICEINFO.COINPRICEs) {
            if (data.lid.Equals("2")) {
                if (System.Convert.ToInt32(data.price) <= System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel)) {//보석이 충분 할 때
                    coinType = 2;
                    Protocol_Exchange_Jewel.Request("halloweencoin", "2", null);
                }
                else {
                    ShowNeedJewelPopup();
                }
                break;
            }
        }
    }

    public void BuyItem_3() {
        // Same steps as BuyItem_1 for the row with lid "3".
        foreach (PP_COINPRICE data in PP_GamePlayDatas.GAMEINFOs.COINPRICEINFO.COINPRICEs) {
            if (data.lid.Equals("3")) {
                if (System.Convert.ToInt32(data.price) <= System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel)) {//보석이 충분 할 때
                    coinType = 3;
                    Protocol_Exchange_Jewel.Request("halloweencoin", "3", null);
                }
                else {
                    ShowNeedJewelPopup();
                }
                break;
            }
        }
    }
    //protocol
    private void ShowNeedJewelPopup() {
        mPopUp_Ruby.ShowPopUp();
    }

    //coinShop
    public void ClickItem_1() {
        PP_SoundManager.PlaySound_ButtonClick();
        BuyItem_1();
    }

    public void ClickItem_2() {
        PP_SoundManager.PlaySound_ButtonClick();
        BuyItem_2();
    }

    public void ClickItem_3() {
        PP_SoundManager.PlaySound_ButtonClick();
        BuyItem_3();
    }

    public void Response_Protocol_Exchange_Jewel(SOLITAIRE_Exchange_Jewel xmlSOLITAIRE_Exchange_Jewel) {
        // Server values replace the local balances rather than adjusting them.
        PP_GamePlayDatas.GAMEINFOs.coin = xmlSOLITAIRE_Exchange_Jewel.coin;
        PP_GamePlayDatas.GAMEINFOs.jewel = xmlSOLITAIRE_Exchange_Jewel.jewel;

        mUI_Coin.ResetCount();
        mUI_Ruby.ResetCount();
        TweenMove();

        // Only guest play saves the changed balances to the device here.
        if( SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest ) {
            SyncManager.SaveDeviceGameData();
        }
    }

    public void TweenMove() {
        if (coinType == 1) {
            // The clone is parented to its template, so local (0,0,-1) places it on the template,
            // one unit nearer on z.
            GameObject tempCoin = Object.Instantiate(CoinShop001) as GameObject;
            tempCoin.transform.parent = CoinShop001.transform;
            tempCoin.transform.localPosition = new Vector3(0,0,-1);

            // Keeps the clone's own z and takes only x and y from Img_coin, so depth order holds
            // during the flight.
            Vector3 tempVec = new Vector3(Img_coin.transform.position.x, Img_coin.transform.position.y, tempCoin.transform.position.z);
            // The clone is passed as the OnComplete parameter so TweenMove_Complete can get it
            // back.
            HOTween.To(tempCoin.transform, 0.5f, new TweenParms().Prop("position", tempVec)
                          .Ease(EaseType.EaseInQuad).OnComplete(TweenMove_Complete, tempCoin) );

        }
        else if (coinType == 2) {
            GameObject tempCoin = Object.Instantiate(CoinShop002) as GameObject;
            tempCoin.transform.parent = CoinShop002.transform;
            tempCoin.transform.localPosition = new Vector3(0, 0, -1);

            Vector3 tempVec = new Vector3(Img_coin.transform.position.x, Img_coin.transform.position.y, tempCoin.transform.position.z);
            HOTween.To(tempCoin.transform, 0.5f, new TweenParms().Prop("position", tempVec)
                          .Ease(EaseType.EaseInQuad).OnComplete(TweenMove_Complete, tempCoin));

        }
        else if (coinType == 3) {
            GameObject tempCoin = Object.Instantiate(CoinShop003) as GameObject;
            tempCoin.transform.parent = CoinShop003.transform;
            tempCoin.transform.localPosition = new Vector3(0, 0, -1);

            Vector3 tempVec = new Vector3(Img_coin.transform.position.x, Img_coin.transform.position.y, tempCoin.transform.position.z);
            HOTween.To(tempCoin.transform, 0.5f, new TweenParms().Prop("position", tempVec)
                          .Ease(EaseType.EaseInQuad).OnComplete(TweenMove_Complete, tempCoin));

        }
    }

    void TweenMove_Complete(TweenEvent tweenEvent) {
        //충돌소리
        PP_SoundManager.PlaySound_GetCoin();

        // parms is an object array whose element 0 is the clone passed in TweenMove.
        GameObject tempCoin = (tweenEvent.parms as object[])[0] as GameObject;
        // Scale-up and fade run side by side for 0.5 s; only the scale tween's completion destroys
        // the clone.
        HOTween.To(tempCoin.transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(2f, 2f, 2f))
                      .Ease(EaseType.EaseOutBack).OnComplete(TweenScale_Complete, tempCoin));

        HOTween.To(tempCoin.GetComponent<tk2dSprite>(), 0.5f, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f))
                      .Ease(EaseType.EaseOutBack));

    }

    void TweenScale_Complete(TweenEvent tweenEvent) {
        // Destroys only the clone; the template stays in place for the next purchase.
        Object.Destroy((tweenEvent.parms as object[])[0] as GameObject);
    }
}
