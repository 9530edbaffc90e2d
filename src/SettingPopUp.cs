/*
 * Fills and opens the settings popup by activating its image, both sound toggles and the close
 * button. It sets the toggle labels from the StaticSet sound flags and shows exactly one of login
 * or logout, depending on isFacebookLogin; ClosePopUp only hides the image.
 */
using UnityEngine;

public class SettingPopUp : MonoBehaviour {

	public BT_Login mBT_Login;
	public BT_LogOut mBT_LogOut;
	
	public GameObject	Img;
	public GameObject	BT_SettingPopUpClose;
	public BT_EffectOnOff	mBT_EffectOnOff;
	public BT_SoundOnOff	mBT_SoundOnOff;
	
	public void ShowPopUp(bool isFacebookLogin)
	{
		Img.SetActive(true);
		
		mBT_SoundOnOff.gameObject.SetActive(true);
				
		mBT_EffectOnOff.gameObject.SetActive(true);
		
		if(StaticSet.IS_EFFECT_SOUND == true)
		{
			mBT_EffectOnOff.SetType(true);
		}
		else
		{
			mBT_EffectOnOff.SetType(false);
		}
		
		if(StaticSet.IS_MUSIC_SOUND == true)
		{
			mBT_SoundOnOff.SetType(true);
		}
		else
		{
			mBT_SoundOnOff.SetType(false);
		}
		
		BT_SettingPopUpClose.SetActive(true);
		
		if(isFacebookLogin == true)
		{
			mBT_Login.SetVisible(false);
			mBT_LogOut.SetVisible(true);
		}
		else
		{
			mBT_Login.SetVisible(true);
			mBT_LogOut.SetVisible(false);
		}
	}
	
	public void ClosePopUp()
	{
		Img.SetActive(false);
	}
}
