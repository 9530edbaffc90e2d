/*
 * Shows a popup announcing a newly unlocked booster, sliding its Main panel in from the left and
 * registering with the chapter mover while it is open. A checkbox toggles between sharing and
 * plain continuing; on close, a share feed is posted only when Continue was pressed, the player is
 * on Facebook, the box is checked and the device is Android or iPhone. Any callback stored by
 * ShowPopup runs after the popup has been hidden.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class Popup_NewBoostUnlock : MonoBehaviour
{
    public delegate void PP_CallBackDelegate();

    public PP_CallBackDelegate mPP_CallBackDelegate;

    public GameObject Switch;
    public GameObject Main;

    public tk2dSprite Img_item; //BoosterType
    public EasyFontTextMesh Label_coinNum;
    public EasyFontTextMesh Label_ItemDesciption;

    public GameObject Check_1;
    public tk2dTextMesh btn_OKText;

    /// <summary>
    /// Set by Click_Continue and cleared by Click_Close before ClosePopup runs, so
    /// CloseTweenComplete can tell which button closed the popup.
    /// </summary>
    private bool isFacebookAPI = false;

    // Use this for initialization
    private void Start()
    {

    }

    // Update is called once per frame
    private void Update()
    {

    }

    /// <summary>
    /// Ids "1", "2" and "3" each pick a sprite and description; any other id leaves whatever the
    /// popup showed before.
    /// </summary>
    public void SetViews(string iId)
    {
        if (iId.Equals("1"))
        {
            Img_item.SetSprite("boost_magicpudding");
            Label_ItemDesciption.Text = "Gives you 2 extra magic puddings\nat the start of the level!";
        }
        else if (iId.Equals("2"))
        {
            Img_item.SetSprite("boost_5moves");
            Label_ItemDesciption.Text = "Gives you 5 extra moves\nat the start of the level!";
        }
        else if (iId.Equals("3"))
        {
            Img_item.SetSprite("boost_multiplier");
            Label_ItemDesciption.Text = "Double the points of each pudding.";
        }
    }

    public void Click_Check()
    {
        PP_SoundManager.PlaySound_ButtonClick();
        // Keeps the button label in step with the checkbox: checked reads SHARE, unchecked reads
        // CONTINUE.
        if (Check_1.activeSelf)
        {
            btn_OKText.text = "CONTINUE";
            Check_1.SetActive(false);
        }
        else if (!Check_1.activeSelf)
        {
            btn_OKText.text = "SHARE";
            Check_1.SetActive(true);
        }
    }

    public void ShowPopup(PP_CallBackDelegate _mPP_CallBackDelegate)
    {
        DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_NewBoostUnlock);

        // Registers this popup by name with the chapter mover; ClosePopup removes the same name,
        // so each show is meant to be paired with a close.
        PP_ChapterMover.AddTouch(gameObject.name);

        // Guests never reach the share path, so their button reads CONTINUE; the checkbox itself
        // is left as it was.
        if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest)
        {
            btn_OKText.text = "CONTINUE";
        }

        mPP_CallBackDelegate = _mPP_CallBackDelegate;

        Main.transform.localPosition = new Vector3(-900, 0, 0);
        Switch.SetActive(true);
        PP_GamePlay.RefreshAllSceneText(gameObject);
        HOTween.To(Main.transform, StaticSet.PopUpOpenTime, new TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).Ease(EaseType.EaseOutBack).OnComplete(ShowTweenComplete));
    }

    /// <summary>
    /// Same steps as the callback overload, but clears any earlier callback so nothing runs on
    /// close.
    /// </summary>
    public void ShowPopup()
    {
        DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_NewBoostUnlock);

        PP_ChapterMover.AddTouch(gameObject.name);

        if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest)
        {
            btn_OKText.text = "CONTINUE";
        }

        mPP_CallBackDelegate = null;

        Main.transform.localPosition = new Vector3(-900, 0, 0);
        Switch.SetActive(true);
        PP_GamePlay.RefreshAllSceneText(gameObject);
        HOTween.To(Main.transform, StaticSet.PopUpOpenTime, new TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).Ease(EaseType.EaseOutBack).OnComplete(ShowTweenComplete));
    }

    private void ShowTweenComplete()
    {

    }

    public void ClosePopup()
    {
        DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Close(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_NewBoostUnlock);

        PP_ChapterMover.RemoveTouch(gameObject.name);

        Main.transform.localPosition = new Vector3(900, 0, 0);
        // The closing position is set without a tween, and CloseTweenComplete runs synchronously
        // within this call.
        CloseTweenComplete();
    }

    private void CloseTweenComplete()
    {
        Switch.SetActive(false);

        if (isFacebookAPI == true && SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook && Check_1.activeSelf)
        {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                GameObject.Find("FacebookManager").GetComponent<FacebookManager>().Feed_FreeCoin_OpenBoost();
            }
        }

        // The callback runs after the share call, so the caller's code sees the popup already
        // hidden.
        if (mPP_CallBackDelegate != null)
        {
            mPP_CallBackDelegate();
        }
    }

    public void Click_Close()
    {
        PP_SoundManager.PlaySound_ButtonClick();
        isFacebookAPI = false;
        ClosePopup();
    }

    public void Click_Continue()
    {
        isFacebookAPI = true;
        PP_SoundManager.PlaySound_ButtonClick();
        ClosePopup();
    }
}
