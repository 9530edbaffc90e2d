/*
 * Sells jewel packs for real money in a popup that slides in from the left. Both show methods
 * start the slide, block re-entry with isTween until TweenComp, and log analytics only in the
 * WorldMap and GamePlay scenes. ClosePopUp hides the popup at once and releases its touch
 * registration. On Android, ClickItem_n hands this instance to UnibillInappManager and starts a
 * store purchase with product index 4 to 7. In the macOS editor, ClickItem_n sends the server
 * request directly. BuyItem_1 to BuyItem_4 send pack id "5" to "8" with the receipt fields for the
 * current platform. Protocol_Buy_Jewel is used for Facebook state and Protocol_Buy_Jewel_NF for
 * guest state. The reply's jewel count replaces the local balance, refreshes the gem counters that
 * are assigned, saves guest data and hides the loading screen.
 */
using UnityEngine;
using Holoville.HOTween;

public class Popup_Halloween_jewelShop : MonoBehaviour {

    public GameObject Switch;//껐다 켰다
    public GameObject Main;//View
    public PP_UI_Ruby mUI_Ruby;
    /// <summary>
    /// Deactivated each time the popup opens.
    /// </summary>
    public GameObject btn_restorePuchase;

    public EasyFontTextMesh Label_ItemDesciption_1;
    public EasyFontTextMesh Label_ItemDesciption_2;
    public EasyFontTextMesh Label_ItemDesciption_3;
    public EasyFontTextMesh Label_ItemDesciption_4;

    public PopUp_Ruby mPopUp_Ruby;

    /// <summary>
    /// Gem counters on other screens, refreshed after a purchase only when assigned; any of them
    /// may be left null.
    /// </summary>
    public PP_UI_Ruby BuyBooster_GemBox;
    public PP_UI_Ruby NoMoreMoves_GemBox;
    public PP_UI_Ruby Slide_BombExplode_GemBox;

    private int jewelType;
    //receipt
    public string signature;//서명
    public string purchaseData;//purchaseData
    public string ios_iap_item;
    public string ios_receipt;
    public string receipt;
    //Value
    private bool isTween;

    /// <summary>
    /// Pack id, 5 to 8, of the most recent BuyItem_n call.
    /// </summary>
    private int BuyItemID = 0;

    //iPad popup
    public void BroadcastMessage_ChangeOrientation() {
        // Full scale in portrait and 0.8 in either landscape; any other orientation leaves the
        // current scale unchanged.
        if (OrientationManager.currentOrientation == ScreenOrientation.Portrait) {
            gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else if (OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft ||
                 OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight) {
            gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

        }
    }

    /// <summary>
    /// Same as ShowPopUp without the button-click sound.
    /// </summary>
    public void ShowPopUp_NoClickSound() {
        if( isTween ) { return; }
        PP_ChapterMover.AddTouch(gameObject.name);

        PP_SoundManager.PlaySound_PopUpOpenClose();

        if (UnityEngine.Application.platform.Equals(RuntimePlatform.IPhonePlayer)) {
            btn_restorePuchase.SetActive(false);
        }
        else {
            btn_restorePuchase.SetActive(false);
        }


        // Starts 900 units left so the tween slides the view to centre; isTween blocks Show and
        // Close until TweenComp.
        Main.transform.localPosition = new Vector3(-900, 0, 0);
        Switch.SetActive(true);

        isTween = true;
        HOTween.To(Main.transform, StaticSet.PopUpOpenTime, new TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).Ease(EaseType.EaseOutBack).OnComplete(TweenComp));
        PP_GamePlay.RefreshAllSceneText(gameObject);//EasyFontTextMesh SetText
        SetRubyCount();

        // Logs by scene name; any scene other than "WorldMap" or "GamePlay" logs no show event.
        if (PP_SceneManager.CurrentSceneName.Equals("WorldMap")) {
            DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_BuyJewels);
        }
        else if (PP_SceneManager.CurrentSceneName.Equals("GamePlay")) {
            DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventPopUp_BuyJewels);
        }
    }

    public void ShowPopUp() {
        if (isTween) { return; }

        // The matching RemoveTouch happens in CloseTweenComplete, which ClosePopUp calls.
        PP_ChapterMover.AddTouch(gameObject.name);

        //사운드
        PP_SoundManager.PlaySound_ButtonClick();
        PP_SoundManager.PlaySound_PopUpOpenClose();

        Main.transform.localPosition = new Vector3(-900, 0, 0);
        Switch.SetActive(true);

        isTween = true;
        HOTween.To(Main.transform, StaticSet.PopUpOpenTime, new TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).Ease(EaseType.EaseOutBack).OnComplete(TweenComp));
        PP_GamePlay.RefreshAllSceneText(gameObject);//EasyFontTextMesh SetText
        SetRubyCount();

        if (PP_SceneManager.CurrentSceneName.Equals("WorldMap")) {
            DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_BuyJewels);
        }
        else if (PP_SceneManager.CurrentSceneName.Equals("GamePlay")) {
            DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventPopUp_BuyJewels);
        }
    }

    public void SetRubyCount() {
    }

    public void TweenComp() {
        isTween = false;
    }

    public void ClosePopUp() {
        if( isTween ) { return; }

        //사운드
        PP_SoundManager.PlaySound_ButtonClick();
        PP_SoundManager.PlaySound_PopUpOpenClose();

        // No close tween: the view jumps to x 900 and CloseTweenComplete runs in the same call,
        // clearing isTween again before returning.
        Main.transform.localPosition = new Vector3(0, 0, 0);
        isTween = true;

        Main.transform.localPosition = new Vector3(900, 0, 0);
        CloseTweenComplete();

        // The close event is logged after the popup is already hidden, with the same scene rule as
        // the show methods.
        if (PP_SceneManager.CurrentSceneName.Equals("WorldMap")) {
            DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Close(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_BuyJewels);
        }
        else if (PP_SceneManager.CurrentSceneName.Equals("GamePlay")) {
            DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Close(DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventPopUp_BuyJewels);
        }
    }

    public void Click_RestorePurchase() {
        PP_SoundManager.PlaySound_ButtonClick();
    }

    void CloseTweenComplete() {
        isTween = false;
        // Deactivates the popup and releases the touch name registered by either show method.
        Switch.SetActive(false);
        PP_ChapterMover.RemoveTouch(gameObject.name);
    }

    public void BuyItem_1() {
        print("BuyItem_1()");
        // Pack id "5" is used both here and in the request.
        BuyItemID = 5;
        // Facebook state uses Protocol_Buy_Jewel and guest state uses Protocol_Buy_Jewel_NF. Any
        // other state, or any platform other than Android, iPhone or the macOS editor, sends
        // nothing.
        if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook) {
            if (UnityEngine.Application.platform.Equals(RuntimePlatform.Android)) {
                // Android fills the fourth to sixth arguments with signature, purchaseData and
                // receipt and leaves the iOS slots empty. The last two arguments name this object
                // and the reply method.
                Protocol_Buy_Jewel.Request("5", string.Empty, string.Empty, signature, purchaseData, receipt, gameObject.name, "Response_Protocol_Buy_Jewel");

            } else if (UnityEngine.Application.platform.Equals(RuntimePlatform.IPhonePlayer)) {
                // iPhone fills the second and third arguments with ios_iap_item and ios_receipt
                // and leaves the Android slots empty.
                Protocol_Buy_Jewel.Request("5", ios_iap_item, ios_receipt, string.Empty, string.Empty, string.Empty, gameObject.name, "Response_Protocol_Buy_Jewel");
            } else if (UnityEngine.Application.platform.Equals(RuntimePlatform.OSXEditor)) {
                // In the macOS editor, every receipt slot is empty.
                Protocol_Buy_Jewel.Request("5", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, gameObject.name, "Response_Protocol_Buy_Jewel");
            }
        } else if( SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest ) {
            if (UnityEngine.Application.platform.Equals(RuntimePlatform.Android)) {
                Protocol_Buy_Jewel_NF.Request("5", string.Empty, string.Empty, signature, purchaseData, receipt, gameObject.name, "Response_Protocol_Buy_Jewel");
            } else if (UnityEngine.Application.platform.Equals(RuntimePlatform.IPhonePlayer)) {
                Protocol_Buy_Jewel_NF.Request("5", ios_iap_item, ios_receipt, string.Empty, string.Empty, string.Empty, gameObject.name, "Response_Protocol_Buy_Jewel");
            } else if (UnityEngine.Application.platform.Equals(RuntimePlatform.OSXEditor)) {
                Protocol_Buy_Jewel_NF.Request("5", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, gameObject.name, "Response_Protocol_Buy_Jewel");
            }
        }
    }
    public void BuyItem_2() {
        // Same branching as BuyItem_1 with pack id "6".
        BuyItemID = 6;
        if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook) {
            if (UnityEngine.Application.platform.Equals(RuntimePlatform.Android)) {
                Protocol_Buy_Jewel.Request("6", string.Empty, string.Empty, signature, purchaseData, receipt, gameObject.name, "Response_Protocol_Buy_Jewel");
            }
            else if (UnityEngine.Application.platform.Equals(RuntimePlatform.IPhonePlayer)) {
                Protocol_Buy_Jewel.Request("6", ios_iap_item, ios_receipt, string.Empty, string.Empty, string.Empty, gameObject.name, "Response_Protocol_Buy_Jewel");
            }
            else if (UnityEngine.Application.platform.Equals(RuntimePlatform.OSXEditor)) {
                Protocol_Buy_Jewel.Request("6", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, gameObject.name, "Response_Protocol_Buy_Jewel");
            }
        }  else if( SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest ) {
            if (UnityEngine.Application.platform.Equals(RuntimePlatform.Android)) {
                Protocol_Buy_Jewel_NF.Request("6", string.Empty, string.Empty, signature, purchaseData, receipt, gameObject.name, "Response_Protocol_Buy_Jewel");
            }
            else if (UnityEngine.Application.platform.Equals(RuntimePlatform.IPhonePlayer)) {
                Protocol_Buy_Jewel_NF.Request("6", ios_iap_item, ios_receipt, string.Empty, string.Empty, string.Empty, gameObject.name, "Response_Protocol_Buy_Jewel");
            }
            else if (UnityEngine.Application.platform.Equals(RuntimePlatform.OSXEditor)) {
                Protocol_Buy_Jewel_NF.Request("6", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, gameObject.name, "Response_Protocol_Buy_Jewel");
            }
        }
    }
    public void BuyItem_3() {
        // Same branching as BuyItem_1 with pack id "7".
        BuyItemID = 7;
        if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook) {
            if (UnityEngine.Application.platform.Equals(RuntimePlatform.Android)) {
                Protocol_Buy_Jewel.Request("7", string.Empty, string.Empty, signature, purchaseData, receipt, gameObject.name, "Response_Protocol_Buy_Jewel");
                    
            }
            else if (UnityEngine.Application.platform.Equals(RuntimePlatform.IPhonePlayer)) {
                Protocol_Buy_Jewel.Request("7", ios_iap_item, ios_receipt, string.Empty, string.Empty, string.Empty, gameObject.name, "Response_Protocol_Buy_Jewel");
            }
            else if (UnityEngine.Application.platform.Equals(RuntimePlatform.OSXEditor)) {
                Protocol_Buy_Jewel.Request("7", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, gameObject.name, "Response_Protocol_Buy_Jewel");
            }
        }  else if( SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest ) {
            if (UnityEngine.Application.platform.Equals(RuntimePlatform.Android)) {
                Protocol_Buy_Jewel_NF.Request("7", string.Empty, string.Empty, signature, purchaseData, receipt, gameObject.name, "Response_Protocol_Buy_Jewel");

            }
            else if (UnityEngine.Application.platform.Equals(RuntimePlatform.IPhonePlayer)) {
                Protocol_Buy_Jewel_NF.Request("7", ios_iap_item, ios_receipt, string.Empty, string.Empty, string.Empty, gameObject.name, "Response_Protocol_Buy_Jewel");
            }
            else if (UnityEngine.Application.platform.Equals(RuntimePlatform.OSXEditor)) {
                Protocol_Buy_Jewel_NF.Request("7", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, gameObject.name, "Response_Protocol_Buy_Jewel");
            }
        }
    }
    public void BuyItem_4() {
        // Same branching as BuyItem_1 with pack id "8".
        BuyItemID = 8;
        if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook) {
            if (UnityEngine.Application.platform.Equals(RuntimePlatform.Android)) {
                Protocol_Buy_Jewel.Request("8", string.Empty, string.Empty, signature, purchaseData, receipt, gameObject.name, "Response_Protocol_Buy_Jewel");
            }
            else if (UnityEngine.Application.platform.Equals(RuntimePlatform.IPhonePlayer)) {
                Protocol_Buy_Jewel.Request("8", ios_iap_item, ios_receipt, string.Empty, string.Empty, string.Empty, gameObject.name, "Response_Protocol_Buy_Jewel");
            }
            else if (UnityEngine.Application.platform.Equals(RuntimePlatform.OSXEditor)) {
                Protocol_Buy_Jewel.Request("8", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, gameObject.name, "Response_Protocol_Buy_Jewel");
            }
        }  else if( SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest ) {
            if (UnityEngine.Application.platform.Equals(RuntimePlatform.Android)) {
                Protocol_Buy_Jewel_NF.Request("8", string.Empty, string.Empty, signature, purchaseData, receipt, gameObject.name, "Response_Protocol_Buy_Jewel");
            }
            else if (UnityEngine.Application.platform.Equals(RuntimePlatform.IPhonePlayer)) {
                Protocol_Buy_Jewel_NF.Request("8", ios_iap_item, ios_receipt, string.Empty, string.Empty, string.Empty, gameObject.name, "Response_Protocol_Buy_Jewel");
            }
            else if (UnityEngine.Application.platform.Equals(RuntimePlatform.OSXEditor)) {
                Protocol_Buy_Jewel_NF.Request("8", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, gameObject.name, "Response_Protocol_Buy_Jewel");
            }
        }
    }

    public void ClickItem_1() {
        PP_SoundManager.PlaySound_ButtonClick();
        // Records the server pack id for this button, 5.
        jewelType = 5;
        if (UnityEngine.Application.platform.Equals(RuntimePlatform.Android)) {
            // Clears the manager's mPopUp_Ruby link and points it at this popup, so the manager
            // holds this shop as its popup for the purchase. The store product index is one lower
            // than the server pack id: 4 here against "5", then 5/"6", 6/"7" and 7/"8".
            UnibillInappManager.GetInstance().mPopUp_Ruby = null;
            UnibillInappManager.GetInstance().mPopup_Halloween_jewelShop = this;
            UnibillInappManager.GetInstance().PurchaseItem(4);

            //판매기록(UX)
            //안드로이드 jewel 50
            DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventPopUp_BuyJewels, DorteRiaAnalytics.EventButton_Android_Jewel50);

        }
        else if (UnityEngine.Application.platform.Equals(RuntimePlatform.IPhonePlayer)) {
        }
        else if (UnityEngine.Application.platform.Equals(RuntimePlatform.OSXEditor)) {
            // The editor skips the store and always uses Protocol_Buy_Jewel, whatever the Facebook
            // or guest state.
            Protocol_Buy_Jewel.Request("5", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, gameObject.name, "Response_Protocol_Buy_Jewel");
        }
    }

    public void ClickItem_2() {
        PP_SoundManager.PlaySound_ButtonClick();
        // Pack 6, store product index 5.
        jewelType = 6;
        if (UnityEngine.Application.platform.Equals(RuntimePlatform.Android)) {
            UnibillInappManager.GetInstance().mPopUp_Ruby = null;
            UnibillInappManager.GetInstance().mPopup_Halloween_jewelShop = this;
            UnibillInappManager.GetInstance().PurchaseItem(5);

            //판매기록(UX)
            //안드로이드 jewel 110
            DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventPopUp_BuyJewels, DorteRiaAnalytics.EventButton_Android_Jewel110);

        }
        else if (UnityEngine.Application.platform.Equals(RuntimePlatform.IPhonePlayer)) {
        }
        else if (UnityEngine.Application.platform.Equals(RuntimePlatform.OSXEditor)) {
            Protocol_Buy_Jewel.Request("6", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, gameObject.name, "Response_Protocol_Buy_Jewel");
        }
    }

    public void ClickItem_3() {
        PP_SoundManager.PlaySound_ButtonClick();
        // Pack 7, store product index 6.
        jewelType = 7;
        if (UnityEngine.Application.platform.Equals(RuntimePlatform.Android)) {
            UnibillInappManager.GetInstance().mPopUp_Ruby = null;
            UnibillInappManager.GetInstance().mPopup_Halloween_jewelShop = this;
            UnibillInappManager.GetInstance().PurchaseItem(6);

            //판매기록(UX)
            //안드로이드 jewel 235
            DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventPopUp_BuyJewels, DorteRiaAnalytics.EventButton_Android_Jewel235);

        }
        else if (UnityEngine.Application.platform.Equals(RuntimePlatform.IPhonePlayer)) {
        }
        else if (UnityEngine.Application.platform.Equals(RuntimePlatform.OSXEditor)) {
            Protocol_Buy_Jewel.Request("7", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, gameObject.name, "Response_Protocol_Buy_Jewel");
        }
    }

    public void ClickItem_4() {
        PP_SoundManager.PlaySound_ButtonClick();
        // Pack 8, store product index 7.
        jewelType = 8;
        if (UnityEngine.Application.platform.Equals(RuntimePlatform.Android)) {
            UnibillInappManager.GetInstance().mPopUp_Ruby = null;
            UnibillInappManager.GetInstance().mPopup_Halloween_jewelShop = this;
            UnibillInappManager.GetInstance().PurchaseItem(7);

            //판매기록(UX)
            //안드로이드 jewel 1450
            DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventPopUp_BuyJewels, DorteRiaAnalytics.EventButton_Android_Jewel1450);

        }
        else if (UnityEngine.Application.platform.Equals(RuntimePlatform.IPhonePlayer)) {
        }
        else if (UnityEngine.Application.platform.Equals(RuntimePlatform.OSXEditor)) {
            Protocol_Buy_Jewel.Request("8", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, gameObject.name, "Response_Protocol_Buy_Jewel");
        }
    }

    void OnEnable() {
        if (UnityEngine.Application.platform.Equals(RuntimePlatform.Android)) {
        }
    }
    void OnDisable() {
        if (UnityEngine.Application.platform.Equals(RuntimePlatform.Android)) {
        }
    }

    //-proto
    public void Response_Protocol_Buy_Jewel(SOLITAIRE_Buy_Jewel xmlSOLITAIRE_Buy_Jewel) {
        UnityEngine.Debug.Log("Response_Protocol_Buy_Jewel() = " + xmlSOLITAIRE_Buy_Jewel.jewel);
        // Only the jewel balance comes from the reply; coins are left unchanged.
        PP_GamePlayDatas.GAMEINFOs.jewel = xmlSOLITAIRE_Buy_Jewel.jewel;


        // The null checks let this popup run in scenes where some counters are not assigned.
        if (mUI_Ruby != null) {
            mUI_Ruby.ResetCount();
        }

        PP_SoundManager.PlaySound_GetRuby();
        if (BuyBooster_GemBox != null) {
            BuyBooster_GemBox.ResetCount();
        }
        if (NoMoreMoves_GemBox != null) {
            NoMoreMoves_GemBox.ResetCount();
        }
        if (Slide_BombExplode_GemBox != null) {
            Slide_BombExplode_GemBox.ResetCount();
        }

        // Only guest play saves the new balance to the device here.
        if( SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest ) {
            SyncManager.SaveDeviceGameData();
        }


        // Finds the manager by object name on every reply, so an object named "PP_SceneManager"
        // with that component must exist. If it is missing, Find returns null and the GetComponent
        // call throws.
        GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
    }

}
