/*
 * Drives a popup that opens a locked stage once all three keys on PP_LockedManager are shown.
 * ShowPopup picks Facebook or guest buttons, starts a countdown coroutine and refreshes faces and
 * the jewel price, then slides Main in with HOTween; ClosePopup hides Switch and runs the stored
 * callback. When the countdown reaches the unlock time from KeyboxManager, FreeOpenStage grants
 * the next key, counts it per zone, and either shows the open button or restarts the countdown.
 * Buying sends a jewel exchange request, and Response_Protocol_Exchange_Jewel marks all keys shown
 * and closes the popup. Friend pictures are fetched through PP_BufferManager and built into tk2d
 * sprites.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class PP_Popup_UnlockNextStage : MonoBehaviour {
    public delegate void PP_CallBackDelegate();
    /// <summary>
    /// Set by ShowPopup on every call and null by default; CloseTweenComplete invokes it after
    /// hiding Switch, so it also runs on closes from Click_BTOpen and from the jewel exchange
    /// reply.
    /// </summary>
    public PP_CallBackDelegate mPP_CallBackDelegate;

    /// <summary>
    /// Root object that ShowPopup activates and CloseTweenComplete deactivates; the whole popup is
    /// visible only while it is active.
    /// </summary>
    public GameObject Switch;
    /// <summary>
    /// The panel that moves: ShowPopup places it at x = -900 and tweens it to the origin, and
    /// ClosePopup snaps it to x = 900.
    /// </summary>
    public GameObject Main;

    /// <summary>
    /// Shows the price set in SetViewsContents, which must match the price Click_BuyKeys charges.
    /// </summary>
    public tk2dTextMesh Label_price;

    public PP_LockedManager mPP_LockedManager;
    public PP_Popup_InviteFriends mPP_Popup_InviteFriends;
    public PP_Popup_AskKeys mPP_Popup_AskKeys;
    public Popup_NeedMoreJewels mPopup_NeedMoreJewels;
    public PP_UI_Ruby mPP_UI_Ruby;
    public KeyboxManager mKeyboxManager;
    public Popup_NewStageUnlock mPopup_NewStageUnlock;

    /// <summary>
    /// Each key slot has a pair: the plain face is active while that key is missing and the _dis
    /// face while it is shown; SetViewsContents sets both from the key flags, and a loaded friend
    /// picture then hides the _dis face.
    /// </summary>
    public tk2dSprite Friend_face01;
    public tk2dSprite Friend_face02;
    public tk2dSprite Friend_face03;

    public tk2dSprite Friend_face01_dis;
    public tk2dSprite Friend_face02_dis;
    public tk2dSprite Friend_face03_dis;

    public tk2dTextMesh FreeTimeTimer;

    public GameObject Desciption_Facebook;
    public GameObject Desciption_Guest;

    public GameObject btn_Open;
    public GameObject btn_AskFriends;
    public GameObject btn_Buy;
    public GameObject btn_Login;

    public GameObject bgLeft;
    public GameObject bgRight;

    public PopUp_Ruby mPopUp_Ruby;

    /// <summary>
    /// Slot parents that receive the generated Img_MyFace sprites for senders 1, 2 and 3.
    /// </summary>
    public GameObject Friend01;
    public GameObject Friend02;
    public GameObject Friend03;

    public PP_WorldMap_StartPoint mPP_WorldMap_StartPoint;

    /// <summary>
    /// Cached in Start; SetMyFace needs it set.
    /// </summary>
    private PP_BufferManager mPP_BufferManager;

    /// <summary>
    /// Scratch values written and read only by ConvertHMS; each call overwrites all of them.
    /// </summary>
    private string ConvertHMS_Str = string.Empty;
    /// <summary>
    /// Loop flag for SetFreeTimeTimer_Coroutine: SetFreeTimeTimer sets it true before starting a
    /// run, and the coroutine clears it when the time is up.
    /// </summary>
    private bool isSetFreeTimeTimer = false;
    private long ConvertHMS_Time = 0;
    private long ConvertHMS_H = 0;
    private long ConvertHMS_M = 0;
    private long ConvertHMS_S = 0;

    //------------------------------------------
    // Use this for initialization
    //------------------------------------------
    void Start() {
        // GameObject.Find matches by name and returns only active objects, so an active object
        // named PP_BufferManager with that component must be in the scene.
        if (mPP_BufferManager == null) {
            mPP_BufferManager = GameObject.Find ("PP_BufferManager").GetComponent<PP_BufferManager>();
        }
    }

    /// <summary>
    /// The callback is optional; calling with no argument clears any callback left from an earlier
    /// show.
    /// </summary>
    public void ShowPopup(PP_CallBackDelegate _mPP_CallBackDelegate = null) {
        DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(
            DorteRiaAnalytics.EventScene_WorldMap,
            DorteRiaAnalytics.EventPopUp_UnlockNextStage
        );

        // Buttons, countdown, faces and price are all set before the panel moves in.
        Check_FacebookOrGuest();

        // Registers this popup by object name with PP_ChapterMover; ClosePopup removes the same
        // name, so show and close must stay paired.
        PP_ChapterMover.AddTouch(gameObject.name);

        mPP_CallBackDelegate = _mPP_CallBackDelegate;

        // The start position is reset each time, so the tween always runs from x = -900 to the
        // origin over StaticSet.PopUpOpenTime with an overshooting EaseOutBack.
        Main.transform.localPosition = new Vector3(-900,0,0);
        Switch.SetActive (true);

        HOTween.To(Main.transform, StaticSet.PopUpOpenTime, new TweenParms()
            .Prop("localPosition", new Vector3(0,0,0))
            .Ease(EaseType.EaseOutBack)
            .OnComplete(ShowTweenComplete)
        );
    }

    private void ShowTweenComplete() {

    }

    public void ClosePopup() {
        // Uses the KeyboxManager singleton, not the mKeyboxManager field. No close tween runs:
        // Main jumps to x = 900 and CloseTweenComplete runs before ClosePopup returns.
        Singleton<KeyboxManager>.Instance.SetLastKey();

        DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Close(
            DorteRiaAnalytics.EventScene_WorldMap,
            DorteRiaAnalytics.EventPopUp_UnlockNextStage
        );

        PP_ChapterMover.RemoveTouch(gameObject.name);
        Main.transform.localPosition = new Vector3(900,0,0);

        CloseTweenComplete();
    }

    private void CloseTweenComplete() {
        // Switch is hidden before the callback, so the callback sees the popup already inactive.
        Switch.SetActive (false);

        if (mPP_CallBackDelegate != null) {
            mPP_CallBackDelegate();
        }
    }

    /// <summary>
    /// Runs when the countdown reaches zero and grants one key in order: none shown gives key 1,
    /// key 1 only gives key 2, keys 1 and 2 give key 3; any other combination grants nothing but is
    /// still counted below. Each grant also registers a guest key sender, and for Facebook players
    /// sends Protocol_Check_Free_Key with this object's name and the
    /// Protocol_Check_Free_Key_Response method name.
    /// </summary>
    private void FreeOpenStage() {
        Debug.Log("FreeOpenStage()");

        if (mPP_LockedManager.isShowKey_1 && mPP_LockedManager.isShowKey_2 && !mPP_LockedManager.isShowKey_3) {
            Friend_face01.gameObject.SetActive(false);
            Friend_face02.gameObject.SetActive(false);
            Friend_face03.gameObject.SetActive(false);

            Friend_face01_dis.gameObject.SetActive(true);
            Friend_face02_dis.gameObject.SetActive(true);
            Friend_face03_dis.gameObject.SetActive(true);

            // SetKeyView(n, true) is the grant itself; the face toggles above are redone by
            // SetViewsContents at the end of this method.
            mPP_LockedManager.SetKeyView(3, true);

            SyncManager.AddKeySender_ForGuest();

            if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook) {
                Protocol_Check_Free_Key.Request(
                    gameObject.name,
                    "Protocol_Check_Free_Key_Response"
                );
            }

        } else if (mPP_LockedManager.isShowKey_1 && !mPP_LockedManager.isShowKey_2 && !mPP_LockedManager.isShowKey_3) {
            Friend_face01.gameObject.SetActive(false);
            Friend_face02.gameObject.SetActive(false);
            Friend_face03.gameObject.SetActive(true);

            Friend_face01_dis.gameObject.SetActive(true);
            Friend_face02_dis.gameObject.SetActive(true);
            Friend_face03_dis.gameObject.SetActive(false);

            mPP_LockedManager.SetKeyView(2, true);

            SyncManager.AddKeySender_ForGuest();

            if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook) {
                Protocol_Check_Free_Key.Request(
                    gameObject.name,
                    "Protocol_Check_Free_Key_Response"
                );
            }

        } else if (!mPP_LockedManager.isShowKey_1 && !mPP_LockedManager.isShowKey_2 && !mPP_LockedManager.isShowKey_3) {
            Friend_face01.gameObject.SetActive(false);
            Friend_face02.gameObject.SetActive(true);
            Friend_face03.gameObject.SetActive(true);

            Friend_face01_dis.gameObject.SetActive(true);
            Friend_face02_dis.gameObject.SetActive(false);
            Friend_face03_dis.gameObject.SetActive(false);

            mPP_LockedManager.SetKeyView(1, true);

            SyncManager.AddKeySender_ForGuest();

            if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook) {
                Protocol_Check_Free_Key.Request(
                    gameObject.name,
                    "Protocol_Check_Free_Key_Response"
                );
            }
        }

        // Zero-based zone index for the free-key counter: level_zone "4" gives 3. Convert.ToInt32
        // throws on a non-numeric string.
        int currentGameZone = System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.level_zone);
        currentGameZone = currentGameZone - 1;

        // Free keys are counted per zone and capped at 3: a stored 2 becomes 3, and a stored 3
        // stays 3.
        int tempGetTime = PP_PreferenceManager.GetGetFreeKey(currentGameZone);
        tempGetTime = tempGetTime + 1;
        if (tempGetTime > 3) {
            tempGetTime = 3;
        }
        PP_PreferenceManager.SetGetFreeKey(currentGameZone, tempGetTime);

        // The key flags are read again after SetKeyView: all three shown switches to the open
        // button, otherwise the countdown restarts for the next key. In neither state does
        // anything here change.
        if (mPP_LockedManager.isShowKey_1 && mPP_LockedManager.isShowKey_2 && mPP_LockedManager.isShowKey_3) {
            if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest) {
                SetButtonOpenStateGuest ();
            } else if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook) {
                SetButtonOpenStateFaceBook ();
            }

        } else {
            Debug.Log("Rotation Time!!");
            if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest) {
                long mFreeTime = Singleton<KeyboxManager>.Instance.GetUnlockTime();
                SetFreeTimeTimer();

            } else if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook) {
                long mFreeTime = Singleton<KeyboxManager>.Instance.GetUnlockTime();
                SetFreeTimeTimer();
            }
        }

        // Rebuilds faces and price from the current flags, replacing the face toggles made in the
        // branches above.
        SetViewsContents();
    }

    /// <summary>
    /// Sets the jewel price from the zone and the keys shown. Base price by zone index (level_zone
    /// - 1): up to 10 costs 3, 11 to 25 costs 6, above 25 costs 9; key 1 shown lowers it to 2/4/6,
    /// key 2 to 1/2/3, key 3 to 0. Later checks overwrite earlier ones, so the highest shown key
    /// decides: level_zone "13" gives index 12 and base 6, and with keys 1 and 2 shown the label
    /// reads 2.
    /// </summary>
    private void SetViewsContents() {
        Debug.Log("SetViewsContents()");

        int mPriceLevel = System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.level_zone) - 1;
        if (mPriceLevel <= 6) {
            Label_price.text = "3";
        } else if (mPriceLevel <= 10) {
            Label_price.text = "3";
        } else if (mPriceLevel <= 15) {
            Label_price.text = "6";
        } else if (mPriceLevel <= 25) {
            Label_price.text = "6";
        } else {
            Label_price.text = "9";
        }

        // Start from all keys missing, then flip each shown key's pair; CheckUserFace may add
        // friend pictures on top.
        Friend_face01.gameObject.SetActive(true);
        Friend_face02.gameObject.SetActive(true);
        Friend_face03.gameObject.SetActive(true);

        Friend_face01_dis.gameObject.SetActive(false);
        Friend_face02_dis.gameObject.SetActive(false);
        Friend_face03_dis.gameObject.SetActive(false);

        if (mPP_LockedManager.isShowKey_1) {
            Friend_face01.gameObject.SetActive(false);
            Friend_face01_dis.gameObject.SetActive(true);

            CheckUserFace(1);

            if (mPriceLevel <= 6) {
                Label_price.text = "2";
            } else if (mPriceLevel <= 10) {
                Label_price.text = "2";
            } else if (mPriceLevel <= 15) {
                Label_price.text = "4";
            } else if (mPriceLevel <= 25) {
                Label_price.text = "4";
            } else {
                Label_price.text = "6";
            }
        }

        if (mPP_LockedManager.isShowKey_2) {
            Friend_face02.gameObject.SetActive(false);
            Friend_face02_dis.gameObject.SetActive(true);

            CheckUserFace(2);

            if (mPriceLevel <= 6) {
                Label_price.text = "1";
            } else if (mPriceLevel <= 10) {
                Label_price.text = "1";
            } else if (mPriceLevel <= 15) {
                Label_price.text = "2";
            } else if (mPriceLevel <= 25) {
                Label_price.text = "2";
            } else {
                Label_price.text = "3";
            }
        }

        if (mPP_LockedManager.isShowKey_3) {
            Friend_face03.gameObject.SetActive(false);
            Friend_face03_dis.gameObject.SetActive(true);

            CheckUserFace(3);

            Label_price.text = "0";
        }
    }

    /// <summary>
    /// Only the Facebook and guest states update the view; in any other state buttons, timer, faces
    /// and price stay as last set.
    /// </summary>
    private void Check_FacebookOrGuest() {
        if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook) {
            SetViews_Facebook ();

        } else if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest) {
            SetViews_Guest ();
        }
    }

    /// <summary>
    /// The countdown restarts even when all keys are shown; the button layout uses the same
    /// three-key test as Click_BTOpen.
    /// </summary>
    private void SetViews_Facebook() {
        SetFreeTimeTimer();

        if (mPP_LockedManager.isShowKey_1 && mPP_LockedManager.isShowKey_2 && mPP_LockedManager.isShowKey_3) {
            SetButtonOpenStateFaceBook ();

        } else {
            SetButtonUnlockStateFaceBook ();
        }

        SetViewsContents();
    }

    /// <summary>
    /// Same steps as SetViews_Facebook, with the guest button layouts.
    /// </summary>
    private void SetViews_Guest() {
        SetFreeTimeTimer();

        if (mPP_LockedManager.isShowKey_1 && mPP_LockedManager.isShowKey_2 && mPP_LockedManager.isShowKey_3) {
            SetButtonOpenStateGuest ();

        } else {
            SetButtonUnlockStateGuest ();
        }

        SetViewsContents();
    }

    /// <summary>
    /// Open layout: only btn_Open is visible. The Facebook version sets the same objects.
    /// </summary>
    private void SetButtonOpenStateGuest() {
        btn_Open.SetActive(true);
        Desciption_Facebook.SetActive (false);
        btn_AskFriends.SetActive (false);
        Desciption_Guest.SetActive (false);
        btn_Login.SetActive (false);
        btn_Buy.SetActive (false);
        bgLeft.SetActive (false);
        bgRight.SetActive (false);
    }

    private void SetButtonOpenStateFaceBook() {
        btn_Open.SetActive(true);
        Desciption_Facebook.SetActive (false);
        btn_AskFriends.SetActive (false);
        Desciption_Guest.SetActive (false);
        btn_Login.SetActive (false);
        btn_Buy.SetActive (false);
        bgLeft.SetActive (false);
        bgRight.SetActive (false);
    }

    /// <summary>
    /// Guest unlock layout: guest text, login and buy buttons with both backgrounds, and no
    /// ask-friends button.
    /// </summary>
    private void SetButtonUnlockStateGuest() {
        btn_Open.SetActive(false);
        Desciption_Facebook.SetActive (false);
        btn_AskFriends.SetActive (false);
        Desciption_Guest.SetActive (true);
        btn_Login.SetActive (true);
        btn_Buy.SetActive (true);
        bgLeft.SetActive (true);
        bgRight.SetActive (true);
    }

    /// <summary>
    /// Facebook unlock layout: Facebook text, ask-friends and buy buttons with both backgrounds,
    /// and no login button.
    /// </summary>
    private void SetButtonUnlockStateFaceBook() {
        btn_Open.SetActive(false);
        Desciption_Facebook.SetActive (true);
        btn_AskFriends.SetActive (true);
        Desciption_Guest.SetActive (false);
        btn_Login.SetActive (false);
        btn_Buy.SetActive (true);
        bgLeft.SetActive (true);
        bgRight.SetActive (true);
    }

    /// <summary>
    /// Acts only when all three keys are shown. The static IsFreeOpen flag is set before OpenLocked
    /// and Managed_Start run, and ClosePopup then fires the stored callback. With fewer keys the
    /// click only logs.
    /// </summary>
    public void Click_BTOpen() {
        if (mPP_LockedManager.isShowKey_1 && mPP_LockedManager.isShowKey_2 && mPP_LockedManager.isShowKey_3) {
            PP_WorldMap_StartPoint.IsFreeOpen = true;
            mKeyboxManager.OpenLocked ();
            mPP_WorldMap_StartPoint.Managed_Start ();
            ClosePopup ();

        } else {
            Debug.Log("Rotation Time!!");
        }
    }

    /// <summary>
    /// Facebook players get the ask-keys popup. Guests get the login prompt, whose callback finds
    /// FacebookManager by object name and starts login. The click is logged in either state.
    /// </summary>
    public void Click_AskFriends() {
        if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook) {
            mPP_Popup_AskKeys.ShowPopup();
        } else if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest) {
            Singleton<PP_WorldMap>.Instance.PopupLoginFacebookScript.ShowPopup (delegate() {
                GameObject.Find ("FacebookManager").GetComponent<FacebookManager> ().CallFBLogin ();
            });
        }
        DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(
            DorteRiaAnalytics.EventScene_WorldMap,
            DorteRiaAnalytics.EventPopUp_UnlockNextStage,
            DorteRiaAnalytics.EventButton_AskFriends
        );
    }

    /// <summary>
    /// Recomputes the price with the same tiers as SetViewsContents, so both must change together.
    /// The jewel count is parsed from its string and an equal count is enough: 3 jewels cover a
    /// price of 3. The request carries "boxkey", PP_LockedManager's TID and the price as text. With
    /// too few jewels the ruby popup opens instead. The click is logged either way.
    /// </summary>
    public void Click_BuyKeys() {
        Debug.Log("Click_BuyKeys()");

        int mPrice = 0;
        int mPriceLevel = System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.level_zone) - 1;
        if (mPriceLevel <= 6) {
            mPrice = 3;
        } else if (mPriceLevel <= 10) {
            mPrice = 3;
        } else if (mPriceLevel <= 15) {
            mPrice = 6;
        } else if (mPriceLevel <= 25) {
            mPrice = 6;
        } else {
            mPrice = 9;
        }

        if (mPP_LockedManager.isShowKey_1) {
            if (mPriceLevel <= 6) {
                mPrice = 2;
            } else if (mPriceLevel <= 10) {
                mPrice = 2;
            } else if (mPriceLevel <= 15) {
                mPrice = 4;
            } else if (mPriceLevel <= 25) {
                mPrice = 4;
            } else {
                mPrice = 6;
            }
        }

        if (mPP_LockedManager.isShowKey_2) {
            if (mPriceLevel <= 6) {
                mPrice = 1;
            } else if (mPriceLevel <= 10) {
                mPrice = 1;
            } else if (mPriceLevel <= 15) {
                mPrice = 2;
            } else if (mPriceLevel <= 25) {
                mPrice = 2;
            } else {
                mPrice = 3;
            }
        }

        if (mPP_LockedManager.isShowKey_3) {
            mPrice = 0;
        }

        if (System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel) >= mPrice) {
            Protocol_Exchange_Jewel.Request("boxkey", mPP_LockedManager.TID, mPrice.ToString());
        } else {
            ShowNeedJewelPopup();
        }

        DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(
            DorteRiaAnalytics.EventScene_WorldMap,
            DorteRiaAnalytics.EventPopUp_UnlockNextStage,
            DorteRiaAnalytics.EventButton_BuyItem
        );
    }

    public void Click_CloseButton() {
        ClosePopup();
    }

    /// <summary>
    /// Same state split as Click_AskFriends, but it opens the invite popup and logs nothing.
    /// </summary>
    public void Click_InviteFriend() {
        if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook) {
            mPP_Popup_InviteFriends.ShowPopup();
        } else if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest) {
            Singleton<PP_WorldMap>.Instance.PopupLoginFacebookScript.ShowPopup (delegate() {
                GameObject.Find ("FacebookManager").GetComponent<FacebookManager> ().CallFBLogin ();
            });
        }
    }

    /// <summary>
    /// Formats a tick span as HH:MM:SS, with 10,000,000 ticks per second. Example: 37,230,000,000
    /// ticks is 3723 s, which gives 1 h with 123 s left, then 2 m and 3 s, so "01:02:03". Hours do
    /// not wrap at 24 and can run past two digits. The coroutine never passes a span of zero or
    /// less.
    /// </summary>
    private string ConvertHMS(long tick) {
        ConvertHMS_Time = tick/10000000L;

        ConvertHMS_H = (int) (ConvertHMS_Time/(3600));
        ConvertHMS_Time = ConvertHMS_Time - (ConvertHMS_H*3600);

        ConvertHMS_M = (int) (ConvertHMS_Time/(60));
        ConvertHMS_Time = ConvertHMS_Time - (ConvertHMS_M*60);

        ConvertHMS_S = (int) (ConvertHMS_Time);

        ConvertHMS_Str = string.Empty;

        // Single-digit parts get a leading zero.
        if (ConvertHMS_H < 10) {
            ConvertHMS_Str = ConvertHMS_Str + "0" + ConvertHMS_H;
        } else {
            ConvertHMS_Str = ConvertHMS_Str + ConvertHMS_H;
        }

        ConvertHMS_Str = ConvertHMS_Str + ":";

        if (ConvertHMS_M < 10) {
            ConvertHMS_Str = ConvertHMS_Str + "0" + ConvertHMS_M;
        } else {
            ConvertHMS_Str = ConvertHMS_Str + ConvertHMS_M;
        }

        ConvertHMS_Str = ConvertHMS_Str + ":";

        if (ConvertHMS_S < 10) {
            ConvertHMS_Str = ConvertHMS_Str + "0" + ConvertHMS_S;
        } else {
            ConvertHMS_Str = ConvertHMS_Str + ConvertHMS_S;
        }

        return ConvertHMS_Str;
    }

    /// <summary>
    /// The label is reset to 00:00:00 and any running countdown is stopped before a new one starts,
    /// so only one coroutine updates the label. Both calls use the name string, as StopCoroutine by
    /// string only stops coroutines started that way.
    /// </summary>
    private void SetFreeTimeTimer() {
        FreeTimeTimer.text = "00:00:00";
        isSetFreeTimeTimer = false;
        StopCoroutine("SetFreeTimeTimer_Coroutine");
        isSetFreeTimeTimer = true;
        StartCoroutine("SetFreeTimeTimer_Coroutine");
    }

    /// <summary>
    /// The unlock time is read once per run, in UTC ticks to match DateTime.UtcNow.Ticks, and the
    /// label is refreshed every 0.1 s.
    /// </summary>
    private IEnumerator SetFreeTimeTimer_Coroutine() {
        Debug.Log("PP_GamePlayDatas.GAMEINFOs.level_zone = " + PP_GamePlayDatas.GAMEINFOs.level_zone);

        long mFreeTime = Singleton<KeyboxManager>.Instance.GetUnlockTime();
        Debug.Log(mFreeTime);

        long mCalcTime = 0;
        while(isSetFreeTimeTimer) {
            mCalcTime = mFreeTime - System.DateTime.UtcNow.Ticks;

            // At or past the unlock time: clear the flag, then FreeOpenStage may start a fresh run
            // through SetFreeTimeTimer. The break ends this loop either way, so it never continues
            // with the old unlock time.
            if(mCalcTime <= 0) {
                isSetFreeTimeTimer = false;
                FreeOpenStage();
                break;
            }

            FreeTimeTimer.text = ConvertHMS (mCalcTime);

            yield return new WaitForSeconds (0.1f);
        }
    }

    /// <summary>
    /// picNum is the 1-based sender slot, and values other than 1 to 3 are ignored. The uid's
    /// Facebook profile picture is requested with the uid as key, and the slot's callback builds
    /// the sprite.
    /// </summary>
    public void SetMyFace(string uid, int picNum) {
        print("uid = " + uid);

        if (picNum == 1) {
            mPP_BufferManager.GetImg("https://graph.facebook.com/" + uid + "/picture", uid, SetImg_A);
        } else if (picNum == 2) {
            mPP_BufferManager.GetImg("https://graph.facebook.com/" + uid + "/picture", uid, SetImg_B);
        } else if (picNum == 3) {
            mPP_BufferManager.GetImg("https://graph.facebook.com/" + uid + "/picture", uid, SetImg_C);
        }
    }

    /// <summary>
    /// Replaces slot 1's picture. Earlier Img_MyFace children are destroyed; Destroy takes effect
    /// at the end of the frame, so the child loop's indices do not shift. A sprite is then built
    /// from the whole texture, anchored at its centre, and parented, scaled and placed in the slot.
    /// A null texture changes nothing.
    /// </summary>
    private void SetImg_A(Texture2D img2D) {
        if (img2D != null) {
            for (int i = 0; i < Friend01.transform.childCount; i++) {
                if (Friend01.transform.GetChild (i).gameObject.name.Equals ("Img_MyFace")) {
                    Destroy (Friend01.transform.GetChild (i).gameObject);
                }
            }

            img2D.anisoLevel = 0;
            img2D.wrapMode = TextureWrapMode.Clamp;
            tk2dSpriteCollectionSize size = tk2dSpriteCollectionSize.PixelsPerMeter(1);
            Rect textureRect = new Rect(0, 0, img2D.width, img2D.height);
            Vector2 anchor = new Vector2(textureRect.width / 2f, textureRect.height / 2f);
            GameObject obj = tk2dSprite.CreateFromTexture(img2D, size, textureRect, anchor);
            // The generated sprite collection is parented to this popup.
            obj.GetComponent<tk2dSprite>().Collection.transform.parent = gameObject.transform;
            obj.transform.parent = Friend01.transform;
            obj.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
            obj.transform.localPosition = new Vector3(-1f, 0.6f, 1f);
            // The cleanup loop matches this name when the next picture arrives.
            obj.name = "Img_MyFace";
            obj.layer = LayerMask.NameToLayer("UI");

            // A loaded picture hides the dimmed face for this slot.
            Friend_face01_dis.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same steps as SetImg_A for slot 2.
    /// </summary>
    private void SetImg_B(Texture2D img2D) {
        if (img2D != null) {
            for (int i = 0; i < Friend02.transform.childCount; i++) {
                if (Friend02.transform.GetChild (i).gameObject.name.Equals ("Img_MyFace")) {
                    Destroy (Friend02.transform.GetChild (i).gameObject);
                }
            }

            img2D.anisoLevel = 0;
            img2D.wrapMode = TextureWrapMode.Clamp;
            tk2dSpriteCollectionSize size = tk2dSpriteCollectionSize.PixelsPerMeter(1);
            Rect textureRect = new Rect(0, 0, img2D.width, img2D.height);
            Vector2 anchor = new Vector2(textureRect.width / 2f, textureRect.height / 2f);
            GameObject obj = tk2dSprite.CreateFromTexture(img2D, size, textureRect, anchor);
            obj.GetComponent<tk2dSprite>().Collection.transform.parent = gameObject.transform;
            obj.transform.parent = Friend02.transform;
            obj.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
            obj.transform.localPosition = new Vector3(-1f, 0.6f, 1f);
            obj.name = "Img_MyFace";
            obj.layer = LayerMask.NameToLayer("UI");

            Friend_face02_dis.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same steps as SetImg_A for slot 3.
    /// </summary>
    private void SetImg_C(Texture2D img2D) {
        if (img2D != null) {
            for (int i = 0; i < Friend03.transform.childCount; i++) {
                if (Friend03.transform.GetChild (i).gameObject.name.Equals ("Img_MyFace")) {
                    Destroy (Friend03.transform.GetChild (i).gameObject);
                }
            }

            img2D.anisoLevel = 0;
            img2D.wrapMode = TextureWrapMode.Clamp;
            tk2dSpriteCollectionSize size = tk2dSpriteCollectionSize.PixelsPerMeter(1);
            Rect textureRect = new Rect(0, 0, img2D.width, img2D.height);
            Vector2 anchor = new Vector2(textureRect.width / 2f, textureRect.height / 2f);
            GameObject obj = tk2dSprite.CreateFromTexture(img2D, size, textureRect, anchor);
            obj.GetComponent<tk2dSprite>().Collection.transform.parent = gameObject.transform;
            obj.transform.parent = Friend03.transform;
            obj.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
            obj.transform.localPosition = new Vector3(-1f, 0.6f, 1f);
            obj.name = "Img_MyFace";
            obj.layer = LayerMask.NameToLayer("UI");

            Friend_face03_dis.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Facebook only. Takes the first box whose opened string is "false" and requests a picture for
    /// each key sender by 1-based position. A sender whose uid is not above zero is skipped but
    /// still uses up its position. The search stops after that first box even when it has no
    /// senders, and SetMyFace ignores positions past 3.
    /// </summary>
    private void CheckUserFace(int num) {
        if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook) {
            foreach (PP_TBOX mPP_TBOX in PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs) {
                if (mPP_TBOX.opened.Equals("false")) {

                    if (mPP_TBOX.KEYSENDERs != null && mPP_TBOX.KEYSENDERs.SENDERs != null) {
                        int mPlus = 0;
                        foreach (PP_SENDER mPP_SENDER in mPP_TBOX.KEYSENDERs.SENDERs) {
                            mPlus++;
                            // Convert.ToInt64 throws on a non-numeric uid.
                            if ((System.Convert.ToInt64(mPP_SENDER.uid)) > 0) {
                                SetMyFace (mPP_SENDER.uid, mPlus);
                            }
                        }
                    }
                    break;
                }
            }
        }
    }

    private void Protocol_Check_Free_Key_Response() {

    }

    private void ShowNeedJewelPopup() {
        mPopUp_Ruby.ShowPopUp();
    }

    /// <summary>
    /// Applies the exchange reply. ITEMINFO is replaced only when present and the jewel count
    /// always is. It then refreshes the ruby counter, marks all three keys shown, shows the
    /// new-stage popup, saves device data for guests, and closes, which runs the stored callback.
    /// </summary>
    public void Response_Protocol_Exchange_Jewel(SOLITAIRE_Exchange_Jewel xmlSOLITAIRE_Exchange_Jewel) {
        print("Response_Protocol_Exchange_Jewel ()");

        if (xmlSOLITAIRE_Exchange_Jewel.ITEMINFO != null) {
            PP_GamePlayDatas.GAMEINFOs.ITEMINFO = xmlSOLITAIRE_Exchange_Jewel.ITEMINFO;
        }

        PP_GamePlayDatas.GAMEINFOs.jewel = xmlSOLITAIRE_Exchange_Jewel.jewel;
        mPP_UI_Ruby.ResetCount();

        mPP_LockedManager.SetKeyView(1, true);
        mPP_LockedManager.SetKeyView(2, true);
        mPP_LockedManager.SetKeyView(3, true);

        mPopup_NewStageUnlock.ShowPopup();

        if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest) {
            SyncManager.SaveDeviceGameData();
        }

        ClosePopup();
    }
}
