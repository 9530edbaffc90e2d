/*
 * Quit confirmation popup: OK exits the application, and cancel only closes the popup.
 */
using UnityEngine;
using Holoville.HOTween;

public class Popup_QuitGame : PopupBase
{
	public void ClickOKButton()
	{
		Application.Quit();
	}
	
	public void ClickCancleButton()
	{
		ClosePopup();
	}
}
