/*
 * Drives the lobby's Facebook button, which shows its image only while the device is online and
 * not logged in; this is checked on start and again whenever the app resumes. Click_Button walks
 * the Facebook steps in order: it initializes first, then requests game info once logged in, or
 * else starts a login behind the loading overlay. Click_LoginLogout toggles the session instead.
 * SetType hands the refresh to the setting popup loader.
 */
using UnityEngine;

public class BT_Facebook : MonoBehaviour
{
	public enum FBConnectType
	{
		Login,
		Not_Login,
	}
	
	/// <summary>
	/// Static, so every instance shares it; it is reset in Start and set only when Click_Button
	/// runs while online.
	/// </summary>
	public static bool IsButtonClick = false;
	
	public GameObject Img;
	
	public tk2dTextMesh	Label;
	public string Str_Logout;
	public string Str_Login_2;
	
	public PP_Popup_Setting_Loader mPP_Popup_Setting_Loader;
	
	public void Start()
	{
		IsButtonClick = false;
		
		CheckNotConnect();
	}
	
	void CheckNotConnect()
	{
		if(GameUtility.IsInternetReachable())
		{
			if(GameObject.Find("FacebookManager").GetComponent<FacebookManager>().isLogin == true)
			{
				SetVisible(false);
			}
			else
			{
				SetVisible(true);
			}
		}
		else
		{
			SetVisible(false);
		}
	}
	
	/// <summary>
	/// Unity passes false when the app resumes, and only then is the button visibility recomputed.
	/// </summary>
	public void OnApplicationPause(bool pauseStatus)
	{
		Debug.Log("pauseStatus = " + pauseStatus);
		if(pauseStatus == false)
		{
			CheckNotConnect();
		}
	}

	public void Click_LoginLogout()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		
		if(GameUtility.IsInternetReachable())
		{
			if(GameObject.Find("FacebookManager").GetComponent<FacebookManager>().isLogin == true)
			{
				GameObject.Find("FacebookManager").GetComponent<FacebookManager>().CallFBLogout();
			}
			else
			{
				GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().ShowLoading(false);
				GameObject.Find("FacebookManager").GetComponent<FacebookManager>().CallFBLogin();
			}
		}
	}
	
	public void Click_Button()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		
		if(GameUtility.IsInternetReachable())
		{
			IsButtonClick = true;
			
			if(GameObject.Find("FacebookManager").GetComponent<FacebookManager>().isInit == false)
			{
				GameObject.Find("FacebookManager").GetComponent<FacebookManager>().CallFBInit();
			}
			else
			if(GameObject.Find("FacebookManager").GetComponent<FacebookManager>().isLogin == true)
			{
				PP_Protocol_GameInfo.Request();
			}
			else
			{
				GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().ShowLoading(false);
				GameObject.Find("FacebookManager").GetComponent<FacebookManager>().CallFBLogin();
			}
		}
		
		// Logged whether or not the device is online.
		DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_Loader, null, DorteRiaAnalytics.EventButton_Play );//이벤트 처리[Normal]
	}
	
	public void SetVisible(bool isView)
	{
		Img.SetActive(isView);
	}
	
	public void SetType(FBConnectType type)
	{
		mPP_Popup_Setting_Loader.SetFacebookType();
	}
}
