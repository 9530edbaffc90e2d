/*
 * Runs a popup with two panels: a daily reward list of up to five days, filled from the shared
 * game info, and a "lucky pudding" board where the player picks one of five slots, either free or
 * for a jewel price. A Set... method first chooses the panel and mode. A ShowPopup overload then
 * slides the panel in, and when that slide ends the pudding show animation and smoke play. An
 * accepted pudding click locks touches through allowTouch and sends a daily card request for the
 * chosen slot. The reply handler reveals and ranks all five rewards, copies coin and jewel totals
 * from the reply, and then either closes the popup (free mode) or rebuilds the board for another
 * paid pick.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Holoville.HOTween;

public class Popup_LuckyPudding_A : MonoBehaviour {

    /// <summary>
    /// Called by CloseTweenComplete once the popup has closed. The one-argument ShowPopup stores
    /// it, and the parameterless ShowPopup clears it to null.
    /// </summary>
    public delegate void PP_CallBackDelegate();
    public PP_CallBackDelegate mPP_CallBackDelegate;

    /// <summary>
    /// Board mode. Clicks use it to choose a free or paid request. ResetLuckyPudding uses it to
    /// decide between closing the popup and rebuilding the board after a reveal.
    /// </summary>
    private enum DefLuckyPuddingType
    {
        Free = 0,
        CostAtStart = 1,
        CostWorlMap = 2,
    }

    public GameObject DailyReward;
    public GameObject LuckyPudding;
    public Animator LuckyPudding_Animator;

    public GameObject Main;
    public GameObject Switch;

    public GameObject btn_Continue;
    public GameObject btn_Close;

    public GameObject img_gem_01;
    public GameObject img_gem_02;
    public GameObject img_gem_03;
    public GameObject img_gem_04;
    public GameObject img_gem_05;

    public EasyFontTextMesh Label_price001;
    public EasyFontTextMesh Label_price002;
    public EasyFontTextMesh Label_price003;
    public EasyFontTextMesh Label_price004;
    public EasyFontTextMesh Label_price005;

    public GameObject img_light_01;
    public GameObject img_light_02;
    public GameObject img_light_03;
    public GameObject img_light_04;
    public GameObject img_light_05;

    /// <summary>
    /// Per-slot reward display. Each Set... method except the free one resets these with
    /// SetReward(0), and StartAction_Reward later sets them to a rank from 1 to 5.
    /// </summary>
    public LuckyPudding_Reward mLuckyPudding_Reward_01;
    public LuckyPudding_Reward mLuckyPudding_Reward_02;
    public LuckyPudding_Reward mLuckyPudding_Reward_03;
    public LuckyPudding_Reward mLuckyPudding_Reward_04;
    public LuckyPudding_Reward mLuckyPudding_Reward_05;

    public GameObject Pudding_01;
    public GameObject Pudding_02;
    public GameObject Pudding_03;
    public GameObject Pudding_04;
    public GameObject Pudding_05;

    public PopUp_Ruby mPopUp_Ruby;

    public PP_UI_Coin mUI_Coin;
    public PP_UI_Ruby mUI_Ruby;

    public GameObject btn_Pudding001;
    public GameObject btn_Pudding002;
    public GameObject btn_Pudding003;
    public GameObject btn_Pudding004;
    public GameObject btn_Pudding005;

    public GameObject ef_luckyPuddingSmoke001;
    public GameObject ef_luckyPuddingSmoke002;
    public GameObject ef_luckyPuddingSmoke003;
    public GameObject ef_luckyPuddingSmoke004;
    public GameObject ef_luckyPuddingSmoke005;

    public EasyFontTextMesh Label_RewardValue001;
    public EasyFontTextMesh Label_RewardValue002;
    public EasyFontTextMesh Label_RewardValue003;
    public EasyFontTextMesh Label_RewardValue004;
    public EasyFontTextMesh Label_RewardValue005;

    public GameObject mEffect_Pudding_Explosion;

    private bool isLoading = false;
    /// <summary>
    /// Written by each Set... method and read by the click handlers and ResetLuckyPudding, so a
    /// Set... method must run before the first pudding click.
    /// </summary>
    private DefLuckyPuddingType currentLuckyPuddingType;

    public EasyFontTextMesh Label_DailyBonus;
    public EasyFontTextMesh Label_BonusValue001;
    public EasyFontTextMesh Label_BonusValue002;
    public EasyFontTextMesh Label_BonusValue003;
    public EasyFontTextMesh Label_BonusValue004;
    public EasyFontTextMesh Label_BonusValue005;

    public GameObject img_check_01;
    public GameObject img_check_02;
    public GameObject img_check_03;
    public GameObject img_check_04;
    public GameObject img_check_05;

    public EasyFontTextMesh Label_Day001;
    public EasyFontTextMesh Label_Day002;
    public EasyFontTextMesh Label_Day003;
    public EasyFontTextMesh Label_Day004;
    public EasyFontTextMesh Label_Day005;

    /// <summary>
    /// Touch lock. The first accepted pudding click clears it, so further clicks and press
    /// highlights are ignored. It is set back to true by a Set... method, including the rebuild in
    /// ResetLuckyPudding, or by the not-enough-jewels branch of a click.
    /// </summary>
    private bool allowTouch = true;
    private void Start()
    {

    }

    private void Update()
    {

    }

    /// <summary>
    /// Shows the daily panel and hides the pudding board. Cards are taken in list order into label
    /// slots 1 to 5 by position. Any card after the fifth is ignored, and if there are fewer than
    /// five cards the unused slots keep their earlier text.
    /// </summary>
    public void SetDailyPopUp()
    {
        // Parsed to an integer only for the check-mark comparison below. The bonus-label match
        // further down compares the raw days value with each card's day instead.
        int currentKitCount = Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.days);

        // All checks are cleared first, so marks from an earlier opening don't remain on slots
        // whose day is now past the current count.
        img_check_01.SetActive(false);
        img_check_02.SetActive(false);
        img_check_03.SetActive(false);
        img_check_04.SetActive(false);
        img_check_05.SetActive(false);

        btn_Close.SetActive(true);

        DailyReward.SetActive(true);
        LuckyPudding.SetActive(false);

        int i = 0;
        foreach (PP_DAILYCARD DAILYCARD in PP_GamePlayDatas.GAMEINFOs.DAILYCARDINFO.DAILYCARDs)
        {
            // i is the 1-based position of the card in the list and selects which label set is
            // filled. The card's day value plays no part in choosing the slot.
            i++;
            if (i == 1)
            {
                Label_Day001.Text = "DAY " + DAILYCARD.day;
                Label_BonusValue001.Text = DAILYCARD.coin;

                // The bonus label takes the coin of the card whose day equals the current days
                // value exactly. If no card matches, Label_DailyBonus keeps its previous text.
                if (PP_GamePlayDatas.GAMEINFOs.days.Equals(DAILYCARD.day))
                {
                    Label_DailyBonus.Text = DAILYCARD.coin;
                }

                // A slot is checked when its day is at most the current count. For example, with
                // days "3", cards for days 1, 2 and 3 are checked and days 4 and 5 are not.
                if (Convert.ToInt32(DAILYCARD.day) <= currentKitCount)
                {
                    img_check_01.SetActive(true);
                }
            }
            else if(i == 2)
            {
                Label_Day002.Text = "DAY " + DAILYCARD.day;
                Label_BonusValue002.Text = DAILYCARD.coin;

                if (PP_GamePlayDatas.GAMEINFOs.days.Equals(DAILYCARD.day))
                {
                    Label_DailyBonus.Text = DAILYCARD.coin;
                }

                if (Convert.ToInt32(DAILYCARD.day) <= currentKitCount)
                {
                    img_check_02.SetActive(true);
                }
            }
            else if (i == 3)
            {
                Label_Day003.Text = "DAY " + DAILYCARD.day;
                Label_BonusValue003.Text = DAILYCARD.coin;

                if (PP_GamePlayDatas.GAMEINFOs.days.Equals(DAILYCARD.day))
                {
                    Label_DailyBonus.Text = DAILYCARD.coin;
                }

                if (Convert.ToInt32(DAILYCARD.day) <= currentKitCount)
                {
                    img_check_03.SetActive(true);
                }
            }
            else if (i == 4)
            {
                Label_Day004.Text = "DAY " + DAILYCARD.day;
                Label_BonusValue004.Text = DAILYCARD.coin;

                if (PP_GamePlayDatas.GAMEINFOs.days.Equals(DAILYCARD.day))
                {
                    Label_DailyBonus.Text = DAILYCARD.coin;
                }

                if (Convert.ToInt32(DAILYCARD.day) <= currentKitCount)
                {
                    img_check_04.SetActive(true);
                }
            }
            else if (i == 5)
            {
                Label_Day005.Text = "DAY " + DAILYCARD.day;
                Label_BonusValue005.Text = DAILYCARD.coin;

                if (PP_GamePlayDatas.GAMEINFOs.days.Equals(DAILYCARD.day))
                {
                    Label_DailyBonus.Text = DAILYCARD.coin;
                }

                if (Convert.ToInt32(DAILYCARD.day) <= currentKitCount)
                {
                    img_check_05.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Sets up the paid board used at game start: the Continue button is shown and Close is hidden.
    /// Rewards are cleared, the price is read, gems and price labels are shown, and buttons, their
    /// tween items and the pudding objects are made active again.
    /// </summary>
    public void SetLuckyPudding_AtGameStart()
    {
        currentLuckyPuddingType = DefLuckyPuddingType.CostAtStart;
        allowTouch = true;

        DailyReward.SetActive(false);
        LuckyPudding.SetActive(true);

        // Clears the ranks shown by the previous round's reveal, so the new board starts blank.
        mLuckyPudding_Reward_01.SetReward(0);
        mLuckyPudding_Reward_02.SetReward(0);
        mLuckyPudding_Reward_03.SetReward(0);
        mLuckyPudding_Reward_04.SetReward(0);
        mLuckyPudding_Reward_05.SetReward(0);

        // The price comes from the first option named DAILYSPIN_PRICE. If no such option exists,
        // cost stays 0 and every label reads "0". CheckCost performs the same lookup to decide
        // whether a pick is affordable.
        int cost = 0;
        foreach (PP_OPTION OPTION in PP_GamePlayDatas.GAMEINFOs.GAMEOPTION.OPTIONs)
        {
            if (OPTION.option.Equals("DAILYSPIN_PRICE"))
            {
                cost = Convert.ToInt32(OPTION.value);
                break;
            }
        }

        img_gem_01.SetActive(true);
        img_gem_02.SetActive(true);
        img_gem_03.SetActive(true);
        img_gem_04.SetActive(true);
        img_gem_05.SetActive(true);

        Label_price001.Text = cost.ToString();
        Label_price002.Text = cost.ToString();
        Label_price003.Text = cost.ToString();
        Label_price004.Text = cost.ToString();
        Label_price005.Text = cost.ToString();

        btn_Pudding001.SetActive(true);
        btn_Pudding002.SetActive(true);
        btn_Pudding003.SetActive(true);
        btn_Pudding004.SetActive(true);
        btn_Pudding005.SetActive(true);

        // Protocol_Daily_Card_Complete disables these components when a reply arrives, so they
        // must be turned back on for the new round.
        btn_Pudding001.GetComponent<tk2dUITweenItem>().enabled = true;
        btn_Pudding002.GetComponent<tk2dUITweenItem>().enabled = true;
        btn_Pudding003.GetComponent<tk2dUITweenItem>().enabled = true;
        btn_Pudding004.GetComponent<tk2dUITweenItem>().enabled = true;
        btn_Pudding005.GetComponent<tk2dUITweenItem>().enabled = true;

        // PlayExplotion hides the pudding and its button for each revealed slot, so both are
        // reactivated here.
        Pudding_01.SetActive(true);
        Pudding_02.SetActive(true);
        Pudding_03.SetActive(true);
        Pudding_04.SetActive(true);
        Pudding_05.SetActive(true);

        // At game start the player leaves through Continue, not Close.
        btn_Close.SetActive(false);
        btn_Continue.SetActive(true);
    }

    /// <summary>
    /// Same setup as SetLuckyPudding_AtGameStart except the mode is CostWorlMap, Close is shown and
    /// Continue is hidden.
    /// </summary>
    public void SetLuckyPudding_AtWorldMap()
    {
        currentLuckyPuddingType = DefLuckyPuddingType.CostWorlMap;
        allowTouch = true;

        DailyReward.SetActive(false);
        LuckyPudding.SetActive(true);

        mLuckyPudding_Reward_01.SetReward(0);
        mLuckyPudding_Reward_02.SetReward(0);
        mLuckyPudding_Reward_03.SetReward(0);
        mLuckyPudding_Reward_04.SetReward(0);
        mLuckyPudding_Reward_05.SetReward(0);

        int cost = 0;
        foreach (PP_OPTION OPTION in PP_GamePlayDatas.GAMEINFOs.GAMEOPTION.OPTIONs)
        {
            if (OPTION.option.Equals("DAILYSPIN_PRICE"))
            {
                cost = Convert.ToInt32(OPTION.value);
                break;
            }
        }

        img_gem_01.SetActive(true);
        img_gem_02.SetActive(true);
        img_gem_03.SetActive(true);
        img_gem_04.SetActive(true);
        img_gem_05.SetActive(true);

        Label_price001.Text = cost.ToString();
        Label_price002.Text = cost.ToString();
        Label_price003.Text = cost.ToString();
        Label_price004.Text = cost.ToString();
        Label_price005.Text = cost.ToString();

        btn_Pudding001.SetActive(true);
        btn_Pudding002.SetActive(true);
        btn_Pudding003.SetActive(true);
        btn_Pudding004.SetActive(true);
        btn_Pudding005.SetActive(true);

        btn_Pudding001.GetComponent<tk2dUITweenItem>().enabled = true;
        btn_Pudding002.GetComponent<tk2dUITweenItem>().enabled = true;
        btn_Pudding003.GetComponent<tk2dUITweenItem>().enabled = true;
        btn_Pudding004.GetComponent<tk2dUITweenItem>().enabled = true;
        btn_Pudding005.GetComponent<tk2dUITweenItem>().enabled = true;

        Pudding_01.SetActive(true);
        Pudding_02.SetActive(true);
        Pudding_03.SetActive(true);
        Pudding_04.SetActive(true);
        Pudding_05.SetActive(true);

        btn_Close.SetActive(true);
        btn_Continue.SetActive(false);
    }

    /// <summary>
    /// Sets up the free board. Gems are hidden, the price labels read "Free" and neither Close nor
    /// Continue is shown. In this mode ResetLuckyPudding closes the popup after the single pick.
    /// Reward displays are not reset here, unlike in the paid setups.
    /// </summary>
    public void SetLuckyPudding_Free_AtGameStart()
    {
        currentLuckyPuddingType = DefLuckyPuddingType.Free;
        allowTouch = true;

        DailyReward.SetActive(false);
        LuckyPudding.SetActive(true);

        btn_Continue.SetActive(false);
        btn_Close.SetActive(false);

        img_gem_01.SetActive(false);
        img_gem_02.SetActive(false);
        img_gem_03.SetActive(false);
        img_gem_04.SetActive(false);
        img_gem_05.SetActive(false);

        Label_price001.Text = "Free";
        Label_price002.Text = "Free";
        Label_price003.Text = "Free";
        Label_price004.Text = "Free";
        Label_price005.Text = "Free";

        btn_Pudding001.SetActive(true);
        btn_Pudding002.SetActive(true);
        btn_Pudding003.SetActive(true);
        btn_Pudding004.SetActive(true);
        btn_Pudding005.SetActive(true);

        btn_Pudding001.GetComponent<tk2dUITweenItem>().enabled = true;
        btn_Pudding002.GetComponent<tk2dUITweenItem>().enabled = true;
        btn_Pudding003.GetComponent<tk2dUITweenItem>().enabled = true;
        btn_Pudding004.GetComponent<tk2dUITweenItem>().enabled = true;
        btn_Pudding005.GetComponent<tk2dUITweenItem>().enabled = true;

        Pudding_01.SetActive(true);
        Pudding_02.SetActive(true);
        Pudding_03.SetActive(true);
        Pudding_04.SetActive(true);
        Pudding_05.SetActive(true);
    }

    /// <summary>
    /// Entry point from the world map. It sets up the paid world-map board, resets the animator,
    /// opens the popup with no close callback, and logs the button click.
    /// </summary>
    public void ShowPopup_Lucky()
    {
        PP_SoundManager.PlaySound_ButtonClick();

        SetLuckyPudding_AtWorldMap();

        // The animator rests in Idle during the slide-in. The pudding show animation starts only
        // when ShowTweenComplete runs.
        LuckyPudding_Animator.Play("Idle");

        ShowPopup();

        DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_WorldMap, null, DorteRiaAnalytics.EventButton_LuckyPudding);
    }

    /// <summary>
    /// Stores the close callback and registers a touch under this object's name with
    /// PP_ChapterMover (ClosePopup removes it). It then places the panel at x = -900 and activates
    /// Switch. Finally it tweens the panel to the origin with EaseOutBack over PopUpOpenTime and
    /// calls ShowTweenComplete when the tween ends.
    /// </summary>
    public void ShowPopup(PP_CallBackDelegate _mPP_CallBackDelegate)
    {
        PP_SoundManager.PlaySound_PopUpOpenClose();

        PP_ChapterMover.AddTouch(gameObject.name);
        mPP_CallBackDelegate = _mPP_CallBackDelegate;
        // Each opening starts from x = -900, even if the panel was left at x = 900 by ClosePopup,
        // so it always slides in from the same side.
        Main.transform.localPosition = new Vector3(-900, 0, 0);
        Switch.SetActive(true);
        HOTween.To(
          Main.transform,
          StaticSet.PopUpOpenTime,
          new TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).
          Ease(EaseType.EaseOutBack).
          OnComplete(ShowTweenComplete)
      );

        DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_LuckyPudding);
    }

    /// <summary>
    /// Same as the one-argument overload, except it clears the callback, so closing afterwards
    /// invokes nothing.
    /// </summary>
    public void ShowPopup()
    {
        PP_SoundManager.PlaySound_PopUpOpenClose();

        PP_ChapterMover.AddTouch(gameObject.name);
        mPP_CallBackDelegate = null;
        Main.transform.localPosition = new Vector3(-900, 0, 0);
        Switch.SetActive(true);
        HOTween.To(
          Main.transform,
          StaticSet.PopUpOpenTime,
          new TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).
          Ease(EaseType.EaseOutBack).
          OnComplete(ShowTweenComplete)
      );

        DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_LuckyPudding);
    }

    /// <summary>
    /// Tween completion handler for the slide-in. It plays the pudding show animation and starts
    /// the smoke by coroutine name.
    /// </summary>
    void ShowTweenComplete()
    {
        LuckyPudding_Animator.Play("LuckyPudding_ShowPudding");

        StartCoroutine("PlaySmoke");
    }

    /// <summary>
    /// Activates all five smoke objects and starts their animation. After a fixed 0.3 seconds it
    /// deactivates them again, whatever the length of the animation clip.
    /// </summary>
    IEnumerator PlaySmoke()
    {
        ef_luckyPuddingSmoke001.SetActive(true);
        ef_luckyPuddingSmoke002.SetActive(true);
        ef_luckyPuddingSmoke003.SetActive(true);
        ef_luckyPuddingSmoke004.SetActive(true);
        ef_luckyPuddingSmoke005.SetActive(true);

        ef_luckyPuddingSmoke001.GetComponent<Animator>().Play("LuckyPudding_Smoke");
        ef_luckyPuddingSmoke002.GetComponent<Animator>().Play("LuckyPudding_Smoke");
        ef_luckyPuddingSmoke003.GetComponent<Animator>().Play("LuckyPudding_Smoke");
        ef_luckyPuddingSmoke004.GetComponent<Animator>().Play("LuckyPudding_Smoke");
        ef_luckyPuddingSmoke005.GetComponent<Animator>().Play("LuckyPudding_Smoke");

        yield return new WaitForSeconds(0.3f);

        ef_luckyPuddingSmoke001.SetActive(false);
        ef_luckyPuddingSmoke002.SetActive(false);
        ef_luckyPuddingSmoke003.SetActive(false);
        ef_luckyPuddingSmoke004.SetActive(false);
        ef_luckyPuddingSmoke005.SetActive(false);
    }

    /// <summary>
    /// Plays the click and open/close sounds and releases the touch registered by ShowPopup. It
    /// then moves the panel to x = 900 and calls CloseTweenComplete directly. No tween runs here,
    /// so Switch is hidden and the callback fires within this call.
    /// </summary>
    public void ClosePopup()
    {
        PP_SoundManager.PlaySound_ButtonClick();
        PP_SoundManager.PlaySound_PopUpOpenClose();

        PP_ChapterMover.RemoveTouch(gameObject.name);
        Main.transform.localPosition = new Vector3(900, 0, 0);
        CloseTweenComplete();

        DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Close(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_LuckyPudding);
    }

    /// <summary>
    /// Hides the popup root and invokes the stored callback if there is one. The callback is not
    /// cleared, so a later close with no ShowPopup in between invokes it again.
    /// </summary>
    void CloseTweenComplete()
    {
        Switch.SetActive(false);
        if (mPP_CallBackDelegate != null)
        {
            mPP_CallBackDelegate();
        }
    }

    /// <summary>
    /// Compares the current days value with the day number saved in preferences, converted to text.
    /// When they differ it saves the current days and returns true, otherwise it returns false. For
    /// example, with days "4" and saved 3 it stores 4 and returns true, and a second call then
    /// returns false.
    /// </summary>
    private bool isViewDailyReward()
    {
        bool IsViewDailyReward = true;
        int preferences_days = PP_PreferenceManager.GetIsViewDailyReward();
        if (!PP_GamePlayDatas.GAMEINFOs.days.Equals(preferences_days.ToString()))
        {
            IsViewDailyReward = true;
            PP_PreferenceManager.SetIsViewDailyReward(Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.days));
        }
        else
        {
            IsViewDailyReward = false;
        }
        return IsViewDailyReward;
    }

    /// <summary>
    /// Local affordability test only; it deducts nothing. The jewel total is later replaced from
    /// the server reply in StartAction_Reward.
    /// </summary>
    private bool CheckCost()
    {
        bool HasEnoughMoney = false;
        int jewel = Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel);

        int cost = 0;
        foreach (PP_OPTION OPTION in PP_GamePlayDatas.GAMEINFOs.GAMEOPTION.OPTIONs)
        {
            if(OPTION.option.Equals("DAILYSPIN_PRICE"))
            {
                cost = Convert.ToInt32(OPTION.value);
                break;
            }
        }

        // An exactly equal balance is enough: with jewel 10 and price 10 this is true, and with
        // jewel 9 it is false. A missing price option gives cost 0, so the test passes whenever
        // the balance is not negative.
        if (cost <= jewel)
        {
            HasEnoughMoney = true;
        }

        return HasEnoughMoney;
    }
    
    /// <summary>
    /// Slot 1 click handler; the other four handlers follow the same pattern. The click sound plays
    /// even when the lock rejects the touch. The request's first argument is "1" in free mode and
    /// "0" in paid mode, and the second is the slot number. The reply goes to
    /// Protocol_Daily_Card_Complete on this object by name.
    /// </summary>
    public void Click_Pudding_1()
    {
        PP_SoundManager.PlaySound_ButtonClick();

        // Only one pick is accepted at a time: the lock is taken before the request, so taps made
        // while a reply is pending are dropped.
        if (allowTouch)
        {
            allowTouch = false;
        }
        else
        {
            return;
        }

        if (currentLuckyPuddingType == DefLuckyPuddingType.Free)
        {
            Protocol_Daily_Card.Request("1", "1", gameObject.name, "Protocol_Daily_Card_Complete");
        }
        else if(currentLuckyPuddingType == DefLuckyPuddingType.CostAtStart || currentLuckyPuddingType == DefLuckyPuddingType.CostWorlMap)
        {
            if (CheckCost())
            {
                Protocol_Daily_Card.Request("0", "1", gameObject.name, "Protocol_Daily_Card_Complete");
            }
            else
            {
                // No request was sent, so the lock is released before the jewel purchase popup
                // opens, letting the player pick again afterwards.
                allowTouch = true;
                mPopUp_Ruby.ShowPopUp();
            }
        }
    }

    /// <summary>
    /// Same as Click_Pudding_1 for slot 2, which sends "2" as the slot argument.
    /// </summary>
    public void Click_Pudding_2()
    {
        PP_SoundManager.PlaySound_ButtonClick();

        if (allowTouch)
        {
            allowTouch = false;
        }
        else
        {
            return;
        }

        if (currentLuckyPuddingType == DefLuckyPuddingType.Free)
        {
            Protocol_Daily_Card.Request("1", "2", gameObject.name, "Protocol_Daily_Card_Complete");
        }
        else if (currentLuckyPuddingType == DefLuckyPuddingType.CostAtStart || currentLuckyPuddingType == DefLuckyPuddingType.CostWorlMap)
        {
            if (CheckCost())
            {
                Protocol_Daily_Card.Request("0", "2", gameObject.name, "Protocol_Daily_Card_Complete");
            }
            else
            {
                allowTouch = true;
                mPopUp_Ruby.ShowPopUp();
            }
        }
    }

    /// <summary>
    /// Same as Click_Pudding_1 for slot 3, which sends "3" as the slot argument.
    /// </summary>
    public void Click_Pudding_3()
    {
        PP_SoundManager.PlaySound_ButtonClick();

        if (allowTouch)
        {
            allowTouch = false;
        }
        else
        {
            return;
        }

        if (currentLuckyPuddingType == DefLuckyPuddingType.Free)
        {
            Protocol_Daily_Card.Request("1", "3", gameObject.name, "Protocol_Daily_Card_Complete");
        }
        else if (currentLuckyPuddingType == DefLuckyPuddingType.CostAtStart || currentLuckyPuddingType == DefLuckyPuddingType.CostWorlMap)
        {
            if (CheckCost())
            {
                Protocol_Daily_Card.Request("0", "3", gameObject.name, "Protocol_Daily_Card_Complete");
            }
            else
            {
                allowTouch = true;
                mPopUp_Ruby.ShowPopUp();
            }
        }
    }

    /// <summary>
    /// Same as Click_Pudding_1 for slot 4, which sends "4" as the slot argument.
    /// </summary>
    public void Click_Pudding_4()
    {
        PP_SoundManager.PlaySound_ButtonClick();

        if (allowTouch)
        {
            allowTouch = false;
        }
        else
        {
            return;
        }

        if (currentLuckyPuddingType == DefLuckyPuddingType.Free)
        {
            Protocol_Daily_Card.Request("1", "4", gameObject.name, "Protocol_Daily_Card_Complete");
        }
        else if (currentLuckyPuddingType == DefLuckyPuddingType.CostAtStart || currentLuckyPuddingType == DefLuckyPuddingType.CostWorlMap)
        {
            if (CheckCost())
            {
                Protocol_Daily_Card.Request("0", "4", gameObject.name, "Protocol_Daily_Card_Complete");
            }
            else
            {
                allowTouch = true;
                mPopUp_Ruby.ShowPopUp();
            }
        }

    }

    /// <summary>
    /// Same as Click_Pudding_1 for slot 5, which sends "5" as the slot argument.
    /// </summary>
    public void Click_Pudding_5()
    {
        PP_SoundManager.PlaySound_ButtonClick();

        if (allowTouch)
        {
            allowTouch = false;
        }
        else
        {
            return;
        }

        if (currentLuckyPuddingType == DefLuckyPuddingType.Free)
        {
            Protocol_Daily_Card.Request("1", "5", gameObject.name, "Protocol_Daily_Card_Complete");
        }
        else if (currentLuckyPuddingType == DefLuckyPuddingType.CostAtStart || currentLuckyPuddingType == DefLuckyPuddingType.CostWorlMap)
        {
            if (CheckCost())
            {
                Protocol_Daily_Card.Request("0", "5", gameObject.name, "Protocol_Daily_Card_Complete");
            }
            else
            {
                allowTouch = true;
                mPopUp_Ruby.ShowPopUp();
            }
        }
    }

    /// <summary>
    /// Spawns an explosion effect for one slot. It hides that slot's button and pudding, places the
    /// effect 72.56122 units above the pudding with z reduced by 20, doubles its x and y scale, and
    /// plays a per-slot color state. The effect is destroyed after 0.5 seconds.
    /// </summary>
    IEnumerator PlayExplotion(string target_card)
    {
        // Created before the slot test, so a target outside "1" to "5" still spawns and later
        // destroys an effect, but plays no state and leaves it at the prefab's position.
        GameObject effectGO = (GameObject)Instantiate(mEffect_Pudding_Explosion);

        if (target_card.Equals("1"))
        {
            btn_Pudding001.SetActive(false);
            Pudding_01.SetActive(false);

            effectGO.transform.position = new Vector3(Pudding_01.transform.position.x, Pudding_01.transform.position.y + 72.56122f, Pudding_01.transform.position.z - 20);
            effectGO.transform.localScale = new Vector3(2, 2, 1);
            effectGO.GetComponent<Animator>().Play("Blue");
        }
        else if (target_card.Equals("2"))
        {
            btn_Pudding002.SetActive(false);
            Pudding_02.SetActive(false);

            effectGO.transform.position = new Vector3(Pudding_02.transform.position.x, Pudding_02.transform.position.y + 72.56122f, Pudding_02.transform.position.z - 20);
            effectGO.transform.localScale = new Vector3(2, 2, 1);
            effectGO.GetComponent<Animator>().Play("Green");
        }
        else if (target_card.Equals("3"))
        {
            btn_Pudding003.SetActive(false);
            Pudding_03.SetActive(false);

            effectGO.transform.position = new Vector3(Pudding_03.transform.position.x, Pudding_03.transform.position.y + 72.56122f, Pudding_03.transform.position.z - 20);
            effectGO.transform.localScale = new Vector3(2, 2, 1);
            effectGO.GetComponent<Animator>().Play("Orange");
        }
        else if (target_card.Equals("4"))
        {
            btn_Pudding004.SetActive(false);
            Pudding_04.SetActive(false);

            effectGO.transform.position = new Vector3(Pudding_04.transform.position.x, Pudding_04.transform.position.y + 72.56122f, Pudding_04.transform.position.z - 20);
            effectGO.transform.localScale = new Vector3(2, 2, 1);
            effectGO.GetComponent<Animator>().Play("Red");
        }
        else if (target_card.Equals("5"))
        {
            btn_Pudding005.SetActive(false);
            Pudding_05.SetActive(false);

            effectGO.transform.position = new Vector3(Pudding_05.transform.position.x, Pudding_05.transform.position.y + 72.56122f, Pudding_05.transform.position.z - 20);
            effectGO.transform.localScale = new Vector3(2, 2, 1);
            effectGO.GetComponent<Animator>().Play("Purple");
        }

        yield return new WaitForSeconds(0.5f);

        Destroy(effectGO);
    }

    /// <summary>
    /// Reply handler for the daily card request. It disables the tween items on all five buttons,
    /// which the next Set... method re-enables. It then starts the reward sequence by coroutine
    /// name, passing the reply.
    /// </summary>
    void Protocol_Daily_Card_Complete(SOLITAIRE_Daily_Card xmlSOLITAIRE_Daily_Card)
    {
        btn_Pudding001.GetComponent<tk2dUITweenItem>().enabled = false;
        btn_Pudding002.GetComponent<tk2dUITweenItem>().enabled = false;
        btn_Pudding003.GetComponent<tk2dUITweenItem>().enabled = false;
        btn_Pudding004.GetComponent<tk2dUITweenItem>().enabled = false;
        btn_Pudding005.GetComponent<tk2dUITweenItem>().enabled = false;
        StartCoroutine("StartAction_Reward", xmlSOLITAIRE_Daily_Card);
    }

    /// <summary>
    /// Reward sequence. The chosen slot explodes first. All five values are parsed, labelled and
    /// ranked, and the chosen slot shows its rank. After one second the other slots explode and
    /// show their ranks. Totals are then copied from the reply and the counters refreshed, and
    /// after two more seconds the board is reset.
    /// </summary>
    private IEnumerator StartAction_Reward(SOLITAIRE_Daily_Card xmlSOLITAIRE_Daily_Card)
    {
        StartCoroutine(PlayExplotion(xmlSOLITAIRE_Daily_Card.target_card));

        // Convert.ToInt32 throws on a value that isn't an integer string, which would stop this
        // coroutine before any ranks are shown.
        List<int> rewardCost = new List<int>();
        rewardCost.Add(Convert.ToInt32(xmlSOLITAIRE_Daily_Card.card_1));
        rewardCost.Add(Convert.ToInt32(xmlSOLITAIRE_Daily_Card.card_2));
        rewardCost.Add(Convert.ToInt32(xmlSOLITAIRE_Daily_Card.card_3));
        rewardCost.Add(Convert.ToInt32(xmlSOLITAIRE_Daily_Card.card_4));
        rewardCost.Add(Convert.ToInt32(xmlSOLITAIRE_Daily_Card.card_5));

        // The labels show the reply's raw text with commas added, not the parsed integers.
        Label_RewardValue001.Text = PP_Utils.AddComma(xmlSOLITAIRE_Daily_Card.card_1);
        Label_RewardValue002.Text = PP_Utils.AddComma(xmlSOLITAIRE_Daily_Card.card_2);
        Label_RewardValue003.Text = PP_Utils.AddComma(xmlSOLITAIRE_Daily_Card.card_3);
        Label_RewardValue004.Text = PP_Utils.AddComma(xmlSOLITAIRE_Daily_Card.card_4);
        Label_RewardValue005.Text = PP_Utils.AddComma(xmlSOLITAIRE_Daily_Card.card_5);

        // Each rank counts how many of the five values, including its own, are less than or equal
        // to it, so the largest value gets 5. For values 100, 500, 100, 1000, 300 the ranks are 2,
        // 4, 2, 5, 3: tied values share the higher rank, and no value is ranked 1 unless it is
        // strictly smallest.
        int CardRank_1 = 0;
        int CardRank_2 = 0;
        int CardRank_3 = 0;
        int CardRank_4 = 0;
        int CardRank_5 = 0;
        for(int k=0; k<rewardCost.Count; k++)
        {
            for(int j=0; j<rewardCost.Count; j++)
            {
                if(k == 0)
                {
                    if (rewardCost[k] >= rewardCost[j])
                    {
                        CardRank_1++;
                    }
                }
                else if(k == 1)
                {
                    if (rewardCost[k] >= rewardCost[j])
                    {
                        CardRank_2++;
                    }
                }
                else if (k == 2)
                {
                    if (rewardCost[k] >= rewardCost[j])
                    {
                        CardRank_3++;
                    }
                }
                else if (k == 3)
                {
                    if (rewardCost[k] >= rewardCost[j])
                    {
                        CardRank_4++;
                    }
                }
                else if (k == 4)
                {
                    if (rewardCost[k] >= rewardCost[j])
                    {
                        CardRank_5++;
                    }
                }
            }
        }

        // Only the chosen slot's rank is shown before the pause; the other slots stay blank until
        // after it.
        if(xmlSOLITAIRE_Daily_Card.target_card.Equals("1"))
        {
            mLuckyPudding_Reward_01.SetReward(CardRank_1);
        }
        else if(xmlSOLITAIRE_Daily_Card.target_card.Equals("2"))
        {
            mLuckyPudding_Reward_02.SetReward(CardRank_2);
        }
        else if (xmlSOLITAIRE_Daily_Card.target_card.Equals("3"))
        {
            mLuckyPudding_Reward_03.SetReward(CardRank_3);
        }
        else if (xmlSOLITAIRE_Daily_Card.target_card.Equals("4"))
        {
            mLuckyPudding_Reward_04.SetReward(CardRank_4);
        }
        else if(xmlSOLITAIRE_Daily_Card.target_card.Equals("5"))
        {
            mLuckyPudding_Reward_05.SetReward(CardRank_5);
        }

        yield return new WaitForSeconds(1.0f);

        // The loop skips the slot whose number equals the parsed target. Each remaining slot
        // starts its own explosion coroutine, so their effects overlap rather than playing in
        // sequence.
        for(int i=0; i<rewardCost.Count; i++)
        {
            if(i+1 != Convert.ToInt32(xmlSOLITAIRE_Daily_Card.target_card))
            {
                StartCoroutine(PlayExplotion((i+1).ToString()));

                if ((i + 1).ToString().Equals("1"))
                {
                    mLuckyPudding_Reward_01.SetReward(CardRank_1);
                }
                else if ((i + 1).ToString().Equals("2"))
                {
                    mLuckyPudding_Reward_02.SetReward(CardRank_2);
                }
                else if ((i + 1).ToString().Equals("3"))
                {
                    mLuckyPudding_Reward_03.SetReward(CardRank_3);
                }
                else if ((i + 1).ToString().Equals("4"))
                {
                    mLuckyPudding_Reward_04.SetReward(CardRank_4);
                }
                else if ((i + 1).ToString().Equals("5"))
                {
                    mLuckyPudding_Reward_05.SetReward(CardRank_5);
                }
            }
        }

        // Totals are replaced with the reply's values rather than adjusted locally, so any price
        // or reward applies only as the server reports it. The coin and jewel counters are then
        // refreshed from the new totals.
        PP_GamePlayDatas.GAMEINFOs.coin = xmlSOLITAIRE_Daily_Card.coin;
        PP_GamePlayDatas.GAMEINFOs.jewel = xmlSOLITAIRE_Daily_Card.jewel;
        mUI_Coin.ResetCount();
        mUI_Ruby.ResetCount();

        LuckyPudding_Animator.Play("Idle");

        yield return new WaitForSeconds(2.0f);

        ResetLuckyPudding();
    }

    /// <summary>
    /// In free mode this closes the popup, which also invokes any stored callback. In paid modes it
    /// rebuilds the board for the same mode through its Set... method, which releases the touch
    /// lock, and replays the show animation. The smoke coroutine starts in every mode, including
    /// after the popup has closed.
    /// </summary>
    private void ResetLuckyPudding()
    {
        if (currentLuckyPuddingType == DefLuckyPuddingType.Free)
        {
            ClosePopup();
        }
        else if (currentLuckyPuddingType == DefLuckyPuddingType.CostAtStart)
        {
            currentLuckyPuddingType = DefLuckyPuddingType.CostAtStart;
            SetLuckyPudding_AtGameStart();
            LuckyPudding_Animator.Play("LuckyPudding_ShowPudding");
        }
        else if (currentLuckyPuddingType == DefLuckyPuddingType.CostWorlMap)
        {
            currentLuckyPuddingType = DefLuckyPuddingType.CostWorlMap;
            SetLuckyPudding_AtWorldMap();
            LuckyPudding_Animator.Play("LuckyPudding_ShowPudding");
        }

        StartCoroutine("PlaySmoke");
    }

    /// <summary>
    /// Highlights only slot 1 while touch is allowed; the other PressDown methods do the same for
    /// their slot. No highlight appears while a pick is pending.
    /// </summary>
    public void PressDown_1()
    {
        if (allowTouch == false)
        {
            return;
        }

        img_light_01.SetActive(true);
        img_light_02.SetActive(false);
        img_light_03.SetActive(false);
        img_light_04.SetActive(false);
        img_light_05.SetActive(false);
    }

    public void PressDown_2()
    {
        if (allowTouch == false)
        {
            return;
        }

        img_light_01.SetActive(false);
        img_light_02.SetActive(true);
        img_light_03.SetActive(false);
        img_light_04.SetActive(false);
        img_light_05.SetActive(false);
    }

    public void PressDown_3()
    {
        if (allowTouch == false)
        {
            return;
        }

        img_light_01.SetActive(false);
        img_light_02.SetActive(false);
        img_light_03.SetActive(true);
        img_light_04.SetActive(false);
        img_light_05.SetActive(false);
    }

    public void PressDown_4()
    {
        if (allowTouch == false)
        {
            return;
        }

        img_light_01.SetActive(false);
        img_light_02.SetActive(false);
        img_light_03.SetActive(false);
        img_light_04.SetActive(true);
        img_light_05.SetActive(false);
    }

    public void PressDown_5()
    {
        if (allowTouch == false)
        {
            return;
        }

        img_light_01.SetActive(false);
        img_light_02.SetActive(false);
        img_light_03.SetActive(false);
        img_light_04.SetActive(false);
        img_light_05.SetActive(true);
    }

    /// <summary>
    /// Clears every highlight. Unlike PressDown, it runs even while touch is locked.
    /// </summary>
    public void PressUp()
    {
        img_light_01.SetActive(false);
        img_light_02.SetActive(false);
        img_light_03.SetActive(false);
        img_light_04.SetActive(false);
        img_light_05.SetActive(false);
    }

    /// <summary>
    /// Closes the popup through ClosePopup, with the same sounds, touch release and callback.
    /// </summary>
    public void Click_DailyShare()
    {
        ClosePopup();
    }
}
