/*
 * Sends a bundle purchase receipt to the server and applies the reply to local game data. Request
 * builds platform-specific post data, picks the server script from the current game state, and
 * hands Response to WebClient as the callback. Response parses the XML reply, updates coins and
 * items, writes the reply to a local file, then fires the stored delegate once. Because the
 * delegate is held in a static field, a second Request made before the reply arrives replaces the
 * first caller's callback.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml.Serialization;
using System.Text;
using System.Collections.Generic;
using Uniject.Impl;

public class ProtocolBuySummerPack
{
	public delegate void ResponseDelegate();
	/// <summary>
	/// Set by Request and cleared after one invocation in Response, so each stored callback fires
	/// at most once.
	/// </summary>
	static ResponseDelegate mResDelegate;
	
	public static string phpFileName = "m_xml_buy_bundle.php";
	public static string xmlFileName = "m_xml_buy_bundle.xml";

	const int coinIncrease = 10000;
	const int itemIncrease = 2;
	
	private Uniject.ILogger logger;
	
	public static void Request( Unibill.PurchaseEvent purchaseEvent, ResponseDelegate resDelegate )
	{
		mResDelegate = resDelegate;
		
		Dictionary<string, string> postData = ProtocolBase.SetProtocolBaseInfo();
		
		if (purchaseEvent!= null)
		{
			if (Application.platform == RuntimePlatform.OSXEditor ||
				Application.platform == RuntimePlatform.WindowsEditor )
			{			
				postData.Add("iap_item", purchaseEvent.PurchasedItem.Id );
				postData.Add("receipt", purchaseEvent.Receipt );
			}
			else if( Application.platform == RuntimePlatform.IPhonePlayer)
			{
				string recepit = purchaseEvent.Receipt;
				
				// On iPhone, a receipt containing both braces is treated as raw text and
				// Base64-encoded from its UTF-8 bytes; any other receipt is posted unchanged.
				if(purchaseEvent.Receipt.IndexOf("{") > -1 && purchaseEvent.Receipt.IndexOf("}") > -1)
				{
					byte[] byteData = System.Text.Encoding.UTF8.GetBytes(purchaseEvent.Receipt);
					recepit = Convert.ToBase64String(byteData);
				}
				
				postData.Add("iap_item", purchaseEvent.PurchasedItem.Id );
				postData.Add("receipt", recepit );
			}
			else if( Application.platform == RuntimePlatform.Android)
			{
				if( StaticSet.GamePlatformType == StaticSet.PP_PlatformType.Amazon )
				{
					postData.Add("iap_item", purchaseEvent.PurchasedItem.Id );
					postData.Add("receipt", purchaseEvent.Receipt );
				}
				else if( StaticSet.GamePlatformType == StaticSet.PP_PlatformType.GooglePlay )
				{
					// The Google Play receipt is JSON carrying json and signature fields, and
					// these are posted as signed_data and signature instead of iap_item and
					// receipt.
					AInAppData result = JsonFx.Json.JsonReader.Deserialize<AInAppData>(purchaseEvent.Receipt);
					postData.Add("signature", result.signature);
					postData.Add("signed_data", result.json);
				}
			}
		}
		
		
		//Guest Mode 시 php파일 변경
		if( SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest )
		{
			// phpFileName is static, so in any other game state it keeps whatever value was last
			// set.
			ProtocolBuySummerPack.phpFileName = "m_xml_buy_bundle_nf.php";
		}
		else if( SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook )
		{
			ProtocolBuySummerPack.phpFileName = "m_xml_buy_bundle.php";
		}
		
		Singleton<WebClient>.Instance.Request( StaticSet.SERVER_URL + ProtocolBuySummerPack.phpFileName, postData, Response );
	}
	
	public static void Response( string resData )
	{
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
		
		Debug.Log("ProtocolBuySummerPack / Response() / " + resData);
		
		//Guest Mode 시 php파일 변경
		if( SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest )
		{
			// The same applies to xmlFileName, which is used later when the reply is written to a
			// local file.
			ProtocolBuySummerPack.xmlFileName = "m_xml_buy_bundle_nf.xml";
		}
		else if( SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook )
		{
			ProtocolBuySummerPack.xmlFileName = "m_xml_buy_bundle.xml";
		}
		
		//Parse
		XmlSerializer xmlSerializer = new XmlSerializer(typeof(BuySummerPackRes));
		
		if (resData != null)
		{
			BuySummerPackRes res = null;
			try
			{
				// Malformed XML is logged and leaves res null, so no game data changes, but the
				// reply is still written and the delegate is still called.
				res = (BuySummerPackRes)xmlSerializer.Deserialize( new StringReader(resData) );
			}
			catch (InvalidOperationException e)
			{
				Debug.Log("ProtocolBuySummerPack / Response() / parse failed: " + e.Message);
			}
			
			if (res != null)
			{
				//Guest 이면 임의로 데이터 처리
				if( SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest )
				{
					// For guests the server values are ignored: a coin string of "500" becomes
					// "10500", and items 5, 6 and 7 each gain 2 before device data is saved.
					PP_GamePlayDatas.GAMEINFOs.coin = (Convert.ToInt32( PP_GamePlayDatas.GAMEINFOs.coin ) + coinIncrease).ToString();
					
					ItemManager.AddItemCount("5", itemIncrease);
					ItemManager.AddItemCount("6", itemIncrease);
					ItemManager.AddItemCount("7", itemIncrease);
					SyncManager.SaveDeviceGameData();
				}
				else
				{
					// Only the fields the server actually supplied overwrite the local values.
					if (res.coin != null)
					{
						PP_GamePlayDatas.GAMEINFOs.coin = res.coin;		
					}
					
					if (res.ITEMINFO != null)
					{
						PP_GamePlayDatas.GAMEINFOs.ITEMINFO = res.ITEMINFO;
					}
				}
			}
		}
		
		//Write
		ProtocolBase.WritResDataToFileInLocal(resData, ProtocolBuySummerPack.xmlFileName);
		
		if (mResDelegate != null)
		{
			mResDelegate.Invoke();
			mResDelegate = null;
		}
	}
}

//android용
public class AInAppData
{
	public string json;
	public string signature;
}

/// <summary>
/// The reply root is SOLITAIRE, with result and coin as attributes and ITEMINFO as a child element.
/// </summary>
[XmlRootAttribute("SOLITAIRE")]
public class BuySummerPackRes
{
	[XmlAttributeAttribute()]
	public string result { get; set; }

	[XmlAttributeAttribute()]
	public string coin { get; set; }

	[XmlElement("ITEMINFO")]
	public PP_ITEMINFO ITEMINFO { get; set; }
}
