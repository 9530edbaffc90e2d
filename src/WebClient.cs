/*
 * Runs the protocols' HTTP POSTs as coroutines and routes each reply back through a response
 * delegate. Request packs the URL, form fields, callback and optional progress target into a
 * Data_Network and starts Post_Request_Coroutine. That coroutine shows the loading view, posts
 * with BestHTTP and classifies the final state in ProcessError. It then either unpacks the body
 * and calls ProcessSuccess or hands the request to ErrorHandling. ErrorHandling keeps a copy in
 * dataNetworkForReConnect and shows ReConnectUI, and Click_Reconnect replays that copy. The
 * startTime and endTime fields are shared by all requests, so overlapping calls measure from the
 * latest five-argument Request.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Ionic.Zlib;
using Uniject;
using Uniject.Impl;
using BestHTTP;

public class WebClient : Singleton<WebClient>
{
	// http://stackoverflow.com/questions/14144563/delegates-in-c-sharp
	public delegate void ResponseDelegate(string resData);
	
	/// <summary>
	/// Connection-lost popup. ErrorHandling shows it, and it is hidden once a replay starts or the
	/// network is found reachable.
	/// </summary>
	public GameObject ReConnectUI;
	
	public PP_SceneManager mPP_SceneManager;
	
	/// <summary>
	/// Holds one failed request for replay. A later failure replaces it, and Click_Reconnect clears
	/// it once the replay has started.
	/// </summary>
	private Data_Network dataNetworkForReConnect;
	
	private DateTime startTime;
	private DateTime endTime;

	public enum State
	{
		None,
		Connecting,
		Finish
	}

	/// <summary>
	/// Protected constructor, so outside code can't create instances with new.
	/// </summary>
	protected WebClient () {}

	public void ShowConnectionLostPopup(bool isEnable)
	{
		ReConnectUI.SetActive(isEnable);
	}

	/// <summary>
	/// Closing the connection-lost popup quits the application rather than continuing offline.
	/// </summary>
	public void Click_ClosePopUp()
	{
		Application.Quit();
	}
	
	/// <summary>
	/// With a saved request, it is replayed as a fresh coroutine. Without one, the popup stays open
	/// while the internet is unreachable and otherwise closes along with the loading view.
	/// </summary>
	public void Click_Reconnect()
	{
		mPP_SceneManager.ShowLoading(false);
		
		if (dataNetworkForReConnect != null)
		{
			StartCoroutine("Post_Request_Coroutine", dataNetworkForReConnect);
			dataNetworkForReConnect = null;
			ReConnectUI.SetActive(false);
		}
		else
		{
			if (GameUtility.IsInternetReachable() == false)
			{
				ReConnectUI.SetActive(true);
			}
			else
			{
				ReConnectUI.SetActive(false);
				GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading();
			}
		}
	}

	private void ShowLog(Data_Network dataNetwork)
	{
		Debug.Log(String.Format("ApiUrl: {0}", dataNetwork.ApiURL));
		Debug.Log(String.Format("ProgressGameObjectName: {0}", dataNetwork.ProgressGameObjectName));
		Debug.Log(String.Format("ProgressMethodName: {0}", dataNetwork.ProgressMethodName));
		
		foreach (KeyValuePair<string, string> item in dataNetwork.PostData)
		{
			// The access token is masked in the log, while every other field value is written as
			// sent.
			string value = item.Key == "access_token" ? "***" : item.Value;
			Debug.Log(String.Format("{0}: {1}", item.Key, value));
		}
	}
	
	private void ErrorHandling(Data_Network dataNetwork)
	{
		UnityLogger logger = new UnityLogger();
		logger.Log(String.Format("ErrorHandling {0}\n", dataNetwork.Error));
		
		// Connection Lost
		Debug.Log("ErrorHandling() / " + dataNetwork.ApiURL);
		
		mPP_SceneManager.HideLoading_Force();
		
		// The snapshot gets Error 0 so the replayed coroutine is treated as a first attempt.
		// PostData refers to the same dictionary the caller built.
		dataNetworkForReConnect = new Data_Network();
		dataNetworkForReConnect.ApiURL = dataNetwork.ApiURL;
		dataNetworkForReConnect.PostData = dataNetwork.PostData;
		dataNetworkForReConnect.CallResponseDelegate = dataNetwork.CallResponseDelegate;
		dataNetworkForReConnect.ProgressGameObjectName = dataNetwork.ProgressGameObjectName;
		dataNetworkForReConnect.ProgressMethodName = dataNetwork.ProgressMethodName;
		dataNetworkForReConnect.Error = 0;
		
		ReConnectUI.SetActive(true);
	}

	// Web Client
	public void Request(string _apiURL, 
	                    Dictionary<string, string> _postData, 
	                    ResponseDelegate _callResponseDelegate, 
	                    string _progressGameObjectName, 
	                    string _progressMethodName, 
	                    bool _isLoadingView)
	{
		// This overload lets the caller turn off the loading view. Unlike the five-argument one,
		// it neither logs the fields nor resets startTime.
		Data_Network dataNetwork = new Data_Network();
		dataNetwork.ApiURL = _apiURL;
		dataNetwork.PostData = _postData;
		dataNetwork.CallResponseDelegate = _callResponseDelegate;
		dataNetwork.ProgressGameObjectName = _progressGameObjectName;
		dataNetwork.ProgressMethodName = _progressMethodName;
		dataNetwork.Error = 0;
		dataNetwork.IsLoadingView = _isLoadingView;
		
		StartCoroutine("Post_Request_Coroutine", dataNetwork);
	}
	
	// Web Client
	public void Request(string _apiURL, 
	                    Dictionary<string, string> _postData, 
	                    ResponseDelegate _callResponseDelegate, 
	                    string _progressGameObjectName = null, 
	                    string _progressMethodName = null)
	{
		// Shared start time that ProcessSuccess reads for the logged span. A later Request
		// overwrites it before an earlier reply arrives.
		startTime = DateTime.UtcNow;
		
		Data_Network dataNetwork = new Data_Network();
		dataNetwork.ApiURL = _apiURL;
		dataNetwork.PostData = _postData;
		dataNetwork.CallResponseDelegate = _callResponseDelegate;
		dataNetwork.ProgressGameObjectName = _progressGameObjectName;
		dataNetwork.ProgressMethodName = _progressMethodName;
		dataNetwork.Error = 0;
		dataNetwork.IsLoadingView = true;

		ShowLog(dataNetwork);
		
		StartCoroutine("Post_Request_Coroutine", dataNetwork);
	}
	
	private void ProcessSuccess(Data_Network dataNetwork, string resultData)
	{
		// The progress notification needs both name and method, and it is sent before the response
		// delegate runs, so the progress target sees Finished first.
		if (dataNetwork.ProgressGameObjectName != null && dataNetwork.ProgressMethodName != null)
		{
			GameObject progressObject = GameObject.Find(dataNetwork.ProgressGameObjectName);
			progressObject.SendMessage(dataNetwork.ProgressMethodName, StaticSet.ProgressState.Finished);
		}
		
		dataNetwork.CallResponseDelegate(resultData);
		
		endTime = DateTime.UtcNow;
		TimeSpan span = endTime - startTime;

		UnityLogger logger = new UnityLogger();
		logger.Log(String.Format("Response URL: {0}, TIME: {1}\n", dataNetwork.ApiURL, endTime));
		logger.Log(String.Format("Time span: {0}\n", span));

		// Response bodies are logged except for the two gameinfo endpoints. The match is on the
		// exact full URL string.
		if (dataNetwork.ApiURL != (StaticSet.SERVER_URL + "m_xml_gameinfo.php") &&
		    dataNetwork.ApiURL != (StaticSet.SERVER_URL + "m_xml_gameinfo_nf.php"))
		{
			logger.Log(String.Format("ResultData: {0}\n", resultData));
		}
	}

	private IEnumerator Post_Request_Coroutine(Data_Network dataNetwork)
	{
		if (dataNetwork.IsLoadingView)
		{
			mPP_SceneManager.ShowLoading(false);
		}
		
		// Started is sent here and ProcessSuccess sends Finished. A failed request sends no
		// further progress state.
		if (dataNetwork.ProgressGameObjectName != null && dataNetwork.ProgressMethodName != null)
		{
			GameObject progressObject = GameObject.Find(dataNetwork.ProgressGameObjectName);
			progressObject.SendMessage(dataNetwork.ProgressMethodName, StaticSet.ProgressState.Started);
		}

		System.Text.Encoding encoding = System.Text.Encoding.UTF8;
		WWWForm wwwForm = new WWWForm();
		foreach (KeyValuePair<string, string> item in dataNetwork.PostData)
		{
			wwwForm.AddField(item.Key, item.Value);
		}

		DateTime startTime = DateTime.UtcNow;
		BestHTTP.HTTPRequest request =
			new BestHTTP.HTTPRequest(new Uri(dataNetwork.ApiURL), HTTPMethods.Post);
		
		foreach (var formData in dataNetwork.PostData)
		{
			request.AddField(formData.Key, formData.Value);
		}
		
		request.Send();
		
		// HTTPRequest is enumerable, so yielding its coroutine suspends this one until the request
		// stops, leaving the outcome in request.State.
		yield return StartCoroutine(request);

		ProcessError(request, ref dataNetwork);

		// Example: a timeout sets Error to 1, so the branch below marks it 2 and ErrorHandling
		// saves a copy with Error 0 for Click_Reconnect to replay. A Finished request goes
		// straight to DecompressData and ProcessSuccess.
		if (dataNetwork.Error == 0)
		{
			string resultData = DecompressData(request.Response);
			
			ProcessSuccess(dataNetwork, resultData);
		}
		else if (dataNetwork.Error == 1)
		{
			// Error 2 on this object marks the failure as handled, while the saved copy carries 0.
			dataNetwork.Error = 2;
			// show again
			ErrorHandling(dataNetwork);
		}
		else if (dataNetwork.Error == 2)
		{
			dataNetwork.Error = 0;
		}
		
		request.Dispose();
	}
	
	private static void ProcessError(HTTPRequest request, ref Data_Network dataNetwork)
	{
		// Finished maps to 0 and the error, abort and timeout states map to 1. Any other state
		// leaves Error with the value it already had.
		switch (request.State)
		{
		case HTTPRequestStates.Finished:
			dataNetwork.Error = 0;
			break;
			
		case HTTPRequestStates.Error:
		case HTTPRequestStates.Aborted:
		case HTTPRequestStates.ConnectionTimedOut:
		case HTTPRequestStates.TimedOut:
			dataNetwork.Error = 1;
			break;
			
		default:
			break;
		}
		
		Debug.Log(request.State);
	}
	
	/// <summary>
	/// Maps a URL to an analytics protocol id by substring and logs the encoded form size in bytes.
	/// The first match wins, so m_xml_gameinfo_nf.php is recorded as Protocol_GameInfo.
	/// </summary>
	private static void DorteriaAnalytics(Data_Network dataNetwork, WWWForm wwwForm)
	{
		if (dataNetwork.ApiURL.IndexOf("m_xml_activation") > -1)
		{
			DorteRiaAnalytics.Instance.InsertLog_Network_Request(DorteRiaAnalytics.Protocol_Activation, wwwForm.data.Length.ToString());
		}
		else if (dataNetwork.ApiURL.IndexOf("m_xml_error_report") > -1)
		{
			DorteRiaAnalytics.Instance.InsertLog_Network_Request(DorteRiaAnalytics.Protocol_ErrorReport, wwwForm.data.Length.ToString());
		}
		else if (dataNetwork.ApiURL.IndexOf("m_xml_game_end") > -1)
		{
			DorteRiaAnalytics.Instance.InsertLog_Network_Request(DorteRiaAnalytics.Protocol_GameEnd, wwwForm.data.Length.ToString());
		}
		else if (dataNetwork.ApiURL.IndexOf("m_xml_gameinfo") > -1)
		{
			DorteRiaAnalytics.Instance.InsertLog_Network_Request(DorteRiaAnalytics.Protocol_GameInfo, wwwForm.data.Length.ToString());
		}
		else if (dataNetwork.ApiURL.IndexOf("m_xml_game_start") > -1)
		{
			DorteRiaAnalytics.Instance.InsertLog_Network_Request(DorteRiaAnalytics.Protocol_GameStart, wwwForm.data.Length.ToString());
		}
		else if (dataNetwork.ApiURL.IndexOf("m_xml_save_log") > -1)
		{
			DorteRiaAnalytics.Instance.InsertLog_Network_Request(DorteRiaAnalytics.Protocol_Log, wwwForm.data.Length.ToString());
		}
		else if (dataNetwork.ApiURL.IndexOf("m_ticket") > -1)
		{
			DorteRiaAnalytics.Instance.InsertLog_Network_Request(DorteRiaAnalytics.Protocol_Ticket, wwwForm.data.Length.ToString());
		}
		else if (dataNetwork.ApiURL.IndexOf("m_xml_use_item") > -1)
		{
			DorteRiaAnalytics.Instance.InsertLog_Network_Request(DorteRiaAnalytics.Protocol_UseItem, wwwForm.data.Length.ToString());
		}
		else if (dataNetwork.ApiURL.IndexOf("m_xml_accept_gift") > -1)
		{
			DorteRiaAnalytics.Instance.InsertLog_Network_Request(DorteRiaAnalytics.Protocol_AcceptGift, wwwForm.data.Length.ToString());
		}
		else if (dataNetwork.ApiURL.IndexOf("m_action_booster_accept") > -1)
		{
			DorteRiaAnalytics.Instance.InsertLog_Network_Request(DorteRiaAnalytics.Protocol_ActionBoosterAccept, wwwForm.data.Length.ToString());
		}
		else if (dataNetwork.ApiURL.IndexOf("m_action_booster_send") > -1)
		{
			DorteRiaAnalytics.Instance.InsertLog_Network_Request(DorteRiaAnalytics.Protocol_ActionBoosterSend, wwwForm.data.Length.ToString());
		}
		else if (dataNetwork.ApiURL.IndexOf("m_action_item_send") > -1)
		{
			DorteRiaAnalytics.Instance.InsertLog_Network_Request(DorteRiaAnalytics.Protocol_ActionItemSend, wwwForm.data.Length.ToString());
		}
		else if (dataNetwork.ApiURL.IndexOf("m_action_key_request") > -1)
		{
			DorteRiaAnalytics.Instance.InsertLog_Network_Request(DorteRiaAnalytics.Protocol_ActionKeyRequest, wwwForm.data.Length.ToString());
		}
		else if (dataNetwork.ApiURL.IndexOf("m_action_key_send") > -1)
		{
			DorteRiaAnalytics.Instance.InsertLog_Network_Request(DorteRiaAnalytics.Protocol_ActionKeySend, wwwForm.data.Length.ToString());
		}
		else if (dataNetwork.ApiURL.IndexOf("m_xml_buy_jewel") > -1)
		{
			DorteRiaAnalytics.Instance.InsertLog_Network_Request(DorteRiaAnalytics.Protocol_BuyJewel, wwwForm.data.Length.ToString());
		}
		else if (dataNetwork.ApiURL.IndexOf("m_xml_buy_jewel_nf") > -1)
		{
			DorteRiaAnalytics.Instance.InsertLog_Network_Request(DorteRiaAnalytics.Protocol_BuyJewelNF, wwwForm.data.Length.ToString());
		}
		else if (dataNetwork.ApiURL.IndexOf("m_xml_check_free_key") > -1)
		{
			DorteRiaAnalytics.Instance.InsertLog_Network_Request(DorteRiaAnalytics.Protocol_CheckFreeKey, wwwForm.data.Length.ToString());
		}
		else if (dataNetwork.ApiURL.IndexOf("m_xml_collect_friend_bonus") > -1)
		{
			DorteRiaAnalytics.Instance.InsertLog_Network_Request(DorteRiaAnalytics.Protocol_CollectFriendBonus, wwwForm.data.Length.ToString());
		}
		else if (dataNetwork.ApiURL.IndexOf("m_xml_daily_card") > -1)
		{
			DorteRiaAnalytics.Instance.InsertLog_Network_Request(DorteRiaAnalytics.Protocol_DailyCard, wwwForm.data.Length.ToString());
		}
		else if (dataNetwork.ApiURL.IndexOf("m_xml_exchange_jewel") > -1)
		{
			DorteRiaAnalytics.Instance.InsertLog_Network_Request(DorteRiaAnalytics.Protocol_ExchangeJewel, wwwForm.data.Length.ToString());
		}
		else if (dataNetwork.ApiURL.IndexOf("m_invite") > -1)
		{
			DorteRiaAnalytics.Instance.InsertLog_Network_Request(DorteRiaAnalytics.Protocol_Invite, wwwForm.data.Length.ToString());
		}
		else if (dataNetwork.ApiURL.IndexOf("m_xml_open_tbox") > -1)
		{
			DorteRiaAnalytics.Instance.InsertLog_Network_Request(DorteRiaAnalytics.Protocol_OpenTbox, wwwForm.data.Length.ToString());
		}
		else if (dataNetwork.ApiURL.IndexOf("m_xml_version") > -1)
		{
			DorteRiaAnalytics.Instance.InsertLog_Network_Request(DorteRiaAnalytics.Protocol_Version, wwwForm.data.Length.ToString());
		}
	}
	
	/// <summary>
	/// When PacketCompressd is set, the body is read as gzip and decoded as UTF-8. Any failure,
	/// such as a body that isn't gzip, falls back to the raw text, so uncompressed replies still
	/// get through.
	/// </summary>
	private string DecompressData(HTTPResponse www)
	{
		string result = string.Empty;

		if (StaticSet.PacketCompressd)
		{
			try
			{
				using (Stream stream = new MemoryStream(www.Data))
				{
					using (StreamReader reader = new StreamReader(new Ionic.Zlib.GZipStream(stream, Ionic.Zlib.CompressionMode.Decompress), System.Text.Encoding.UTF8))
					{
						result = reader.ReadToEnd();
					}
				}
			}
			catch (Exception)
			{
				result = www.DataAsText;
			}
		}
		else
		{
			result = www.DataAsText;
		}

		return result;
	}
	
	/// <summary>
	/// Same logic for a UnityEngine.WWW reply, reading its bytes and text.
	/// </summary>
	private string DecompressData(UnityEngine.WWW www)
	{
		string result = string.Empty;
		
		if (StaticSet.PacketCompressd)
		{
			try
			{
				using (Stream stream = new MemoryStream(www.bytes)) // http://stackoverflow.com/questions/7343465/compression-decompression-string-with-c-sharp
				{
					using (StreamReader reader = new StreamReader(new Ionic.Zlib.GZipStream(stream, Ionic.Zlib.CompressionMode.Decompress), System.Text.Encoding.UTF8))
					{
						result = reader.ReadToEnd();
					}
				}
			}
			catch (Exception)
			{
				result = www.text;
			}
		}
		else
		{
			result = www.text;
		}

		return result;
	}
	
	/// <summary>
	/// Overwrites the file at path. Failures are logged rather than thrown, so the editor dumps in
	/// the protocol classes never stop parsing.
	/// </summary>
	public static void WriteTextToFile(string path, string text)
	{
		try
		{
			using (StreamWriter outfile = new StreamWriter(path))
			{
				outfile.Write(text);
			}
		}
		catch (Exception e)
		{
			Debug.Log(e);
		}
	}
}
