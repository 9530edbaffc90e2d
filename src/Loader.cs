/*
 * Sets up the lobby scene: on start it plays lobby music and lays out the widgets for the current
 * orientation. When online it asks the server about the game version; otherwise it only drops the
 * loading overlay. The version response may raise an update popup and then starts Facebook
 * initialization. CheckFacebookLogin swaps which lobby buttons are shown by login state, and
 * BroadcastMessage_ChangeOrientation repositions title, background and buttons for portrait or
 * landscape.
 */
using UnityEngine;

public class Loader : MonoBehaviour
{
	public enum CheckFacebookLoginType
	{
		Init,
		Login,
		LogOut,
	}

	public GameObject		mCamera;
	public BT_Facebook		mBT_Facebook;
	public GameObject		mBT_Play;
	public GameObject		mBT_Guest;
	public BT_Setting		mBT_Setting;
	public GameObject		BT_Login;
	public GameObject		BT_LogOut;
	public SettingPopUp		mSettingPopUp;
	public GameObject		FacebookLogin_Success_PopUp;
	public GameObject		FacebookLogin_Fail_PopUp;

	public Popup_UpdateNotice_android mPopup_UpdateNotice_android;
	public PopupRestrictedUpdate PopupRestrictedUpdateScript;
	public Popup_QuitGame mPopup_QuitGame;
	
	public GameObject loading_bg_m;
	public tk2dCameraAnchor img_title_0_Anchor;
	public GameObject btn_connect;
	public tk2dCameraAnchor CLogo_Anchor;
	
	Uniject.Impl.UnityLogger logger = new Uniject.Impl.UnityLogger();
	
	void Start ()
	{
		PP_SoundManager.PlaySound_BGMLobby();
		
		BroadcastMessage_ChangeOrientation();

		if(GameUtility.IsInternetReachable())
		{
			CheckGameVersion();
		}
		else
		{
			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
		}
	}

	public void CheckGameVersion(Protocol_Version.ResponseDelegate resDelegate = null)
	{
		// Any platform other than iOS, including the editor, reports itself as "android".
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// The two name strings match this class and its response method below.
			Protocol_Version.Request("ios", StaticSet.GAMEVER, "Loader", "Protocol_Version_Response", resDelegate);
		}
		else
		if(Application.platform == RuntimePlatform.Android)
		{
			Protocol_Version.Request("android", StaticSet.GAMEVER, "Loader", "Protocol_Version_Response", resDelegate);
		}
		else
			Protocol_Version.Request("android", StaticSet.GAMEVER, "Loader", "Protocol_Version_Response", resDelegate);
		
		// If given, resDelegate runs here as soon as the request has been issued, without waiting
		// for the response; it is also passed into the request.
		if(resDelegate != null) resDelegate();


	}

	public void Protocol_Version_Response(SOLITAIRE_Version xmlSOLITAIRE_Version)
	{
		// Only a version_check of "0" can show a popup, picked by force_update "0" or "1"; any
		// other values show nothing.
		if(xmlSOLITAIRE_Version.version_check.Equals("1"))
		{
			
		}
		else
		if(xmlSOLITAIRE_Version.version_check.Equals("0"))
		{
			if(xmlSOLITAIRE_Version.force_update.Equals("0"))
			{ 
				mPopup_UpdateNotice_android.ShowPopup();
			}
			else
			if(xmlSOLITAIRE_Version.force_update.Equals("1"))
			{
				PopupRestrictedUpdateScript.ShowPopup();
			}
		}
		
		// Reached on every response path, so Facebook setup follows the version check whether or
		// not a popup is up.
		GameObject.Find("FacebookManager").GetComponent<FacebookManager>().CallFBInit();
	}

	/// <summary>
	/// Logged in hides the guest and Facebook buttons and shows play; logged out does the reverse;
	/// the settings button is shown in both cases.
	/// </summary>
	public void CheckFacebookLogin(CheckFacebookLoginType _checkFacebookLoginType)
	{
		if(GameObject.Find("FacebookManager").GetComponent<FacebookManager>().isLogin == true)
		{
			mBT_Guest.SetActive(false);
			mBT_Setting.SetVisible(true);
			
			mBT_Facebook.SetVisible(false);
			
			mBT_Play.SetActive(true);
			
			mBT_Facebook.SetType(BT_Facebook.FBConnectType.Login);
		}
		else
		{
			mBT_Guest.SetActive(true);
			mBT_Setting.SetVisible(true);
			
			mBT_Facebook.SetVisible(true);
			
			mBT_Play.SetActive(false);
			
			mBT_Facebook.SetType(BT_Facebook.FBConnectType.Not_Login);
		}
	}
	
	public void BroadcastMessage_ChangeOrientation()
	{
		// Only portrait and the two landscape orientations are handled; any other orientation
		// leaves the current layout untouched.
		if(OrientationManager.currentOrientation == ScreenOrientation.Portrait)
		{
			loading_bg_m.transform.localScale = new Vector3(0.55f, 0.55f, 1.0f);
			loading_bg_m.transform.localPosition = new Vector3(0.0f, 47.9f, 0.0f);
			
			img_title_0_Anchor.AnchorOffsetPixels = new Vector2(0f, 320f);
			img_title_0_Anchor.gameObject.transform.localScale = new Vector3(1.111328f, 0.4003906f, 1.0f);

			btn_connect.transform.localPosition = new Vector3(0.0f, 53.65632f, -1.0f);

			mBT_Facebook.gameObject.transform.localPosition = new Vector3(0.0f, -280, 0.0f);
			mBT_Guest.transform.localPosition = new Vector3(0.0f, -325.0f, 0.0f);
			mBT_Play.transform.localPosition = new Vector3(0.0f, -242.4085f, 0.0f);
			
			CLogo_Anchor.AnchorOffsetPixels = new Vector3(0.0f, 40.0f, 0.0f);
		}
		else
		if(OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft ||
			OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight)
		{
			loading_bg_m.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
			loading_bg_m.transform.localPosition = new Vector3(0.0f, 64.2f, 0.0f);

			img_title_0_Anchor.AnchorOffsetPixels = new Vector2(0f, 235f);
			img_title_0_Anchor.gameObject.transform.localScale = new Vector3(0.9066402f, 0.31f, 1.0f);

			btn_connect.transform.localPosition = new Vector3(0.0f, 10.0f, -1.0f);

			mBT_Facebook.gameObject.transform.localPosition = new Vector3(0.0f, -140, 0.0f);
			mBT_Guest.transform.localPosition = new Vector3(0.0f, -215.0f, 0.0f);
			mBT_Play.transform.localPosition = new Vector3(0.0f, -150.0f, 0.0f);
			
			CLogo_Anchor.AnchorOffsetPixels = new Vector3(0.0f, 30.0f, 0.0f);
		}
	}
}
