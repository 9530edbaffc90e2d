/*
 * Permission prompt built on PopupBase that keeps its yes-callback itself instead of handing it to
 * the base show.
 */
using UnityEngine;

public class Popup_Permission : PopupBase
{
    public PP_CallBackDelegate YesCallback;
    public PP_CallBackDelegate NoCallback;

    /// <summary>
    /// Show
    /// </summary>
    public override void ShowPopup(PP_CallBackDelegate yesCallback)
    {
        // Null is passed so the base holds no callback; the yes action lives only in YesCallback
        // and runs from ClickAddFriendsNowButton.
        base.ShowPopup(null);

        YesCallback = yesCallback;
    }

    /// <summary>
    /// Close
    /// </summary>
    public override void ClosePopup()
    {
        base.ClosePopup();
    }

    protected override void CloseTweenComplete()
    {
        base.CloseTweenComplete();
    }

    public void ClickLaterButton()
    {
        PP_SoundManager.PlaySound_ButtonClick();

        ClosePopup();
    }

    public void ClickAddFriendsNowButton()
    {
        PP_SoundManager.PlaySound_ButtonClick();

        // The popup stays open after the yes callback; only Later and Cancel close it.
        if (YesCallback != null)
        {
            YesCallback();
        }
    }

    public void ClickCancleButton()
    {
        PP_SoundManager.PlaySound_ButtonClick();

        ClosePopup();
    }
}
