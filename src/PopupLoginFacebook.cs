/*
 * Login prompt that passes null to the base, so closing runs no callback. The caller's callback is
 * kept as YesCallback and runs only from the login button.
 */
using UnityEngine;


public class PopupLoginFacebook : PopupBase 
{
	public PP_CallBackDelegate YesCallback;
	
	public PopupLoginFacebook()
	{
	}

	
	public override void ShowPopup(PP_CallBackDelegate yesCallback)
	{
		base.ShowPopup(null);
		
		YesCallback = yesCallback;
	}
	
	public void ClickLaterButton()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		ClosePopup();
	}
	
	/// <summary>
	/// Runs YesCallback without closing the popup.
	/// </summary>
	public void ClickLoginButton()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		
		if(YesCallback != null)
			YesCallback();
	}
}
