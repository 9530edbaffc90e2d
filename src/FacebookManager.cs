using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;

/// <summary>
/// The game's side of the Facebook SDK: init, login and logout, the friend list and names, app
/// requests to friends (each reported to the server by its protocol) and feed posts. A login makes
/// the game a Facebook game: the access token goes with every request and the player's game info
/// is loaded from the server.
/// </summary>
public class FacebookManager : MonoBehaviour
{
	public delegate void ResponseStringDelegate(int rank, string name);
	public delegate void CallBackDelegate();
	
	public bool isInit = false;
	public bool isLogin = false;
	
	private static readonly string[] mPermissions = { "public_profile", "user_friends" };
	
	private CallBackDelegate mInitCallBack;
	
	#region Init, login, logout
	public void CallFBInit(CallBackDelegate _callBack = null)
	{
		mInitCallBack = _callBack;
		FB.Init(OnInitComplete);
	}
	
	/// <summary>
	/// A login kept from an earlier run carries on. When the Facebook button asked for the init,
	/// its click goes on as the button would have.
	/// </summary>
	private void OnInitComplete()
	{
		isInit = true;
		
		if(FB.IsLoggedIn)
		{
			SetLogin();
		}
		
		CheckLoaderButtons(Loader.CheckFacebookLoginType.Init);
		
		if(mInitCallBack != null)
		{
			mInitCallBack();
			mInitCallBack = null;
		}
		
		if(BT_Facebook.IsButtonClick && PP_SceneManager.CurrentSceneName.Equals("Loader"))
		{
			if(isLogin)
			{
				PP_Protocol_GameInfo.Request();
			}
			else
			{
				CallFBLogin();
			}
		}
		else
		{
			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading();
		}
	}
	
	public void CallFBLogin()
	{
		FB.LogInWithReadPermissions(mPermissions, OnLoginComplete);
	}
	
	/// <summary>
	/// The player's game info is loaded next: on the title it leads to the map, on the map the map
	/// starts again as the Facebook player's (SyncManager).
	/// </summary>
	private void OnLoginComplete(ILoginResult result)
	{
		if(result.Error != null || result.Cancelled || !FB.IsLoggedIn)
		{
			Debug.Log("Facebook login failed: " + result.Error);
			GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
			return;
		}
		
		SetLogin();
		CheckLoaderButtons(Loader.CheckFacebookLoginType.Login);
		
		PP_Protocol_GameInfo.Request();
	}
	
	public void CallFBLogout()
	{
		FB.LogOut();
		
		isLogin = false;
		SyncManager.CurrentGameState = SyncManager.DefCurrentGameState.Guest;
		StaticSet.Access_Token = string.Empty;
		StaticSet.GetAllPermissions = false;
		
		CheckLoaderButtons(Loader.CheckFacebookLoginType.LogOut);
	}
	
	private void SetLogin()
	{
		isLogin = true;
		SyncManager.CurrentGameState = SyncManager.DefCurrentGameState.Facebook;
		StaticSet.Access_Token = AccessToken.CurrentAccessToken.TokenString;
		PP_GamePlayDatas.MyFBID = AccessToken.CurrentAccessToken.UserId;
		StaticSet.GetAllPermissions = mPermissions.All(p => AccessToken.CurrentAccessToken.Permissions.Contains(p));
	}
	
	private void CheckLoaderButtons(Loader.CheckFacebookLoginType type)
	{
		if(PP_SceneManager.CurrentSceneName.Equals("Loader"))
		{
			GameObject loader = GameObject.Find("Loader");
			if(loader != null)
			{
				loader.GetComponent<Loader>().CheckFacebookLogin(type);
			}
		}
	}
	
	/// <summary>
	/// Without the friends permission the permission popup asks for it (its yes logs in again) and
	/// the caller stops.
	/// </summary>
	public bool ShowPermissionCheckPopup()
	{
		if(StaticSet.GetAllPermissions)
			return false;
		
		GameObject popup = GameObject.Find("Popup_Permission");
		if(popup == null)
			return false;
		
		popup.GetComponent<Popup_Permission>().ShowPopup(CallFBLogin);
		return true;
	}
	#endregion
	
	#region Friends
	/// <summary>
	/// The friend list as the graph's JSON ({"data":[{"id","name"}]}) is sent to the target.
	/// </summary>
	public void GetFriends(string myFbId, string targetObjectName, string targetMethod)
	{
		FB.API("me/friends?fields=id,name", HttpMethod.GET, delegate (IGraphResult result) {
			GameObject target = GameObject.Find(targetObjectName);
			if(target == null)
				return;
			
			if(result.Error != null)
			{
				Debug.Log("GetFriends: " + result.Error);
				target.SendMessage(targetMethod, "{\"data\":[]}");
				return;
			}
			target.SendMessage(targetMethod, result.RawResult);
		});
	}
	
	public void GetUserInfo(string uid, int rank, ResponseStringDelegate callBack)
	{
		FB.API(uid + "?fields=name", HttpMethod.GET, delegate (IGraphResult result) {
			if(result.Error != null)
			{
				Debug.Log("GetUserInfo: " + result.Error);
				return;
			}
			
			Dictionary<string, object> user = Facebook.MiniJSON.Json.Deserialize(result.RawResult) as Dictionary<string, object>;
			if(user != null && user.ContainsKey("name") && callBack != null)
			{
				callBack(rank, user["name"].ToString());
			}
		});
	}
	#endregion
	
	#region App requests
	/// <summary>
	/// Sends the request through Facebook, then reports its recipients to the server; a cancelled
	/// or failed request only takes the loading screen down.
	/// </summary>
	private void AppRequest(string message, string[] toIds, string data, Action<string> sent)
	{
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().ShowLoading(false);
		
		FB.AppRequest(message, toIds, null, null, null, data, "Pudding", delegate (IAppRequestResult result) {
			if(result.Error != null || result.Cancelled)
			{
				Debug.Log("AppRequest: " + (result.Error ?? "cancelled"));
				GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
				return;
			}
			sent(result.RawResult);
		});
	}
	
	/// <summary>
	/// Invites all friends to play.
	/// </summary>
	public void ShowAppRequest()
	{
		FB.AppRequest("Come and play with me!", null, null, null, null, "invite", "Pudding", delegate (IAppRequestResult result) {
			Debug.Log("ShowAppRequest: " + (result.Error ?? result.RawResult));
		});
	}
	
	public void ShowAppRequest_InviteFriends(string[] toIds, bool isOneMore)
	{
		AppRequest("Come and play with me!", toIds, "invite", delegate (string recvURL) {
			Protocol_Invite.Request(recvURL, isOneMore ? "InviteFriends_OneMore" : "InviteFriends");
		});
	}
	
	/// <summary>
	/// A life for each friend (message centre: send to all).
	/// </summary>
	public void ShowAppRequest_SendAll(string[] toIds, bool isOneMore)
	{
		AppRequest("Here is a life for you!", toIds, "life", delegate (string recvURL) {
			Protocol_Action_Item_Send.Request("send_life", recvURL, isOneMore ? "PP_Popup_MessageCenter_OneMore" : "PP_Popup_MessageCenter");
		});
	}
	
	/// <summary>
	/// A life back to friends whose lives were accepted.
	/// </summary>
	public void ShowAppRequest_SendSpecipic(string[] toIds)
	{
		AppRequest("Here is a life for you!", toIds, "life", delegate (string recvURL) {
			Protocol_Action_Item_Send.Request("send_life", recvURL, "PP_Popup_MessageCenter_RecvLife_AcceptSend");
		});
	}
	
	public void ShowAppRequest_SendHeartForRequest(string[] toIds)
	{
		AppRequest("Here is the life you asked for!", toIds, "life", delegate (string recvURL) {
			Protocol_Action_Item_Send.Request("send_life", recvURL, "PP_Popup_MessageCenter_ReqLife_Send");
		});
	}
	
	public void ShowAppRequest_SendBoostForRequest(string[] toIds)
	{
		AppRequest("Here are the bonus moves you asked for!", toIds, "boost", delegate (string recvURL) {
			Protocol_Action_Item_Send.Request("send_boost", recvURL, "FacebookSendComplete_ReqBoost_Send");
		});
	}
	
	public void ShowAppRequest_SendKeyForRequest(string[] toIds)
	{
		AppRequest("Here is the key you asked for!", toIds, "key", delegate (string recvURL) {
			Protocol_Action_Key_Send.Request("send_key", recvURL, "FacebookSendComplete_ReqKey_Send");
		});
	}
	
	/// <summary>
	/// Thanks friends who sent bonus moves with bonus moves of one's own.
	/// </summary>
	public void ShowAppRequest_SendBoostForRecv(string[] toIds)
	{
		AppRequest("Here are bonus moves for you!", toIds, "boost", delegate (string recvURL) {
			Protocol_Action_Booster_Send.Request("send_boost", recvURL, "PP_Popup_MessageCenter", "FacebookSendComplete_RecvBoost_Send");
		});
	}
	
	public void RequestHeartAppRequest_Popup_AskLives(string[] toIds, bool isClosePopup)
	{
		AppRequest("Please send me a life!", toIds, "ask_life", delegate (string recvURL) {
			Protocol_Action_Item_Send.Request("request_life", recvURL, isClosePopup ? "Popup_AskLives" : "Popup_AskLives_OneMore");
		});
	}
	
	public void AppRequest_Popup_AskKeys(string[] toIds, bool isClosePopup)
	{
		AppRequest("Please send me a key!", toIds, "ask_key", delegate (string recvURL) {
			Protocol_Action_Key_Request.Request("request_key", recvURL, isClosePopup ? "Normal" : "More");
		});
	}
	
	public void AskAddMove_AppRequest(string[] toIds, bool isSendAll)
	{
		AppRequest("Please send me bonus moves!", toIds, "ask_boost", delegate (string recvURL) {
			Protocol_Action_Booster_Send.Request("request_boost", recvURL, "Popup_AskBonusMoves", "FacebookSendComplete");
		});
	}
	#endregion
	
	#region Feeds
	private void Feed(string title, string description)
	{
		FB.ShareLink(new Uri("https://game.example/pudding"), title, description, null, delegate (IShareResult result) {
			Debug.Log("Feed: " + (result.Error ?? result.PostId));
		});
	}
	
	public void Feed_NewStageOpen()
	{
		Feed("New stages open!", "I opened the next chapter.");
	}
	
	public void Feed_FreeCoin_OpenBoost()
	{
		Feed("New boost!", "I unlocked a new boost.");
	}
	
	public void Feed_FreeCoin_GetKey()
	{
		Feed("I got a key!", "A friend sent me a key.");
	}
	#endregion
}
