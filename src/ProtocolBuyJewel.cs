/*
 * Sends an in-app jewel purchase to the server and hands the result to a single caller-supplied
 * delegate. Request records the purchase id and delegate in static fields, builds
 * platform-specific receipt fields and picks the endpoint from the current game state. Response
 * then either deserializes the server XML (Facebook) or computes the new jewel total locally
 * (Guest), invokes the delegate once and clears it. phpFileName and xmlFileName are static and are
 * rewritten from the game state on each call.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml.Serialization;
using System.Text;
using System.Collections.Generic;
using Uniject.Impl;

public class ProtocolBuyJewel
{
	public delegate void ResponseDelegate( SOLITAIRE_Buy_Jewel xmlSOLITAIRE_Buy_Jewel );
	static ResponseDelegate mResDelegate;

	public static string phpFileName = "m_xml_buy_jewel.php";
	public static string xmlFileName = "m_xml_buy_jewel.xml";

	const int coinIncrease = 10000;
	const int itemIncrease = 2;

	private Uniject.ILogger logger;

	static string mPurchaseID;

	public static void Request( Unibill.PurchaseEvent purchaseEvent, string purchaseID, ResponseDelegate resDelegate )
	{

		Uniject.Impl.UnityLogger l = new Uniject.Impl.UnityLogger ();
		l.Log ("3");

		mPurchaseID = purchaseID;
		mResDelegate = resDelegate;

		Dictionary<string, string> postData = ProtocolBase.SetProtocolBaseInfo();

		postData.Add("lid", mPurchaseID);

		// A null purchase event is filled in only in the editors, with empty receipt fields. On a
		// device it sends just the base fields and lid.
		if (purchaseEvent!= null)
		{
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{

				l.Log ("4");

				string recepit = purchaseEvent.Receipt;

				// A receipt containing both braces is UTF-8 encoded, then Base64 encoded. For
				// example, a JSON receipt '{...}' is sent as its Base64 text, while a receipt
				// without braces is sent unchanged.
				if(purchaseEvent.Receipt.IndexOf("{") > -1 && purchaseEvent.Receipt.IndexOf("}") > -1)
				{
					byte[] byteData = System.Text.Encoding.UTF8.GetBytes(purchaseEvent.Receipt);
					recepit = Convert.ToBase64String(byteData);
				}

				l.Log ("5");

				postData.Add("iap_item", purchaseEvent.PurchasedItem.Id );
				postData.Add("receipt", recepit );
			}
			else  if( Application.platform == RuntimePlatform.Android)
			{
				if( StaticSet.GamePlatformType == StaticSet.PP_PlatformType.Amazon )
				{
					postData.Add("iap_item", purchaseEvent.PurchasedItem.Id );
					postData.Add("receipt", purchaseEvent.Receipt );
				}
				else if( StaticSet.GamePlatformType == StaticSet.PP_PlatformType.GooglePlay )
				{
					// Google Play receipts are parsed as JSON, and the signature and signed json
					// payload are sent instead of iap_item and receipt.
					AInAppData result = JsonFx.Json.JsonReader.Deserialize<AInAppData>(purchaseEvent.Receipt);
					postData.Add("signature", result.signature);
					postData.Add("signed_data", result.json);
					l.Log(string.Format("3: {0}", result.signature));
					l.Log(string.Format("3: {0}", result.json));
					l.Log(string.Format("4"));
				}
			}
		}
		else
		{
			if (Application.platform == RuntimePlatform.OSXEditor)
			{
				postData.Add("iap_item", string.Empty );
				postData.Add("receipt", string.Empty );
			}
			else if (Application.platform == RuntimePlatform.WindowsEditor)
			{
				postData.Add("signature", string.Empty );
				postData.Add("signed_data", string.Empty );
			}
		}

		//Guest Mode 시 php파일 변경
		if( SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest )
		{
			// For a state that is neither Guest nor Facebook, the endpoint keeps the value left by
			// the previous call.
			ProtocolBuyJewel.phpFileName = "m_xml_buy_jewel_nf.php";
		}
		else if( SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook )
		{
			ProtocolBuyJewel.phpFileName = "m_xml_buy_jewel.php";
		}

		Singleton<WebClient>.Instance.Request( StaticSet.SERVER_URL + ProtocolBuyJewel.phpFileName, postData, Response );
	}

	public static void Response( string resData )
	{
		// The loading indicator is force-hidden on arrival and hidden normally again at the end.
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();

		Debug.Log("ProtocolBuyJewel / Response() / " + resData);

		//Write
		WriteDataToFile( resData );

		//Parse
		SOLITAIRE_Buy_Jewel res = null;

		//Facebook
		if( SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook )
		{
			// There is no exception handling here. Malformed XML throws out of Response, so the
			// delegate is not called and the final HideLoading is skipped.
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(SOLITAIRE_Buy_Jewel));
			
			res = (SOLITAIRE_Buy_Jewel)xmlSerializer.Deserialize( new StringReader(resData) );

		}
		//Guest
		else if( SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest )
		{
			res = new SOLITAIRE_Buy_Jewel();

			// Every pass assigns the same value, because it depends only on mPurchaseID and the
			// current total. For example, a total of 100 with id 2 gives 210. With an empty price
			// list, or an id other than 1 to 4, jewel stays null.
			foreach( PP_COINPRICE data in PP_GamePlayDatas.GAMEINFOs.COINPRICEINFO.COINPRICEs )
			{
				if( mPurchaseID.Equals("1") )
				{
					res.jewel = ((Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel)+ 50)).ToString();
				}
				else if( mPurchaseID.Equals("2") )
				{
					res.jewel = ((Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel)+ 110)).ToString();
				}
				else if( mPurchaseID.Equals("3") )
				{
					res.jewel = ((Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel)+ 235)).ToString();
				}
				else if( mPurchaseID.Equals("4") )
				{
					res.jewel = ((Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel)+ 1450)).ToString();
				}
			}
		}

		// The delegate is cleared after one call, so a later response without a new Request
		// invokes nothing.
		if (mResDelegate != null)
		{
			mResDelegate.Invoke(res);
			mResDelegate = null;
		}
		
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading();
	}

	private static void WriteDataToFile( string resData )
	{
		//Guest Mode 시 php파일 변경
		if( SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest )
		{
			ProtocolBuyJewel.xmlFileName = "m_xml_buy_jewel_nf.xml";
		}
		else if( SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook )
		{
			ProtocolBuyJewel.xmlFileName = "m_xml_buy_jewel.xml";
		}

		ProtocolBase.WritResDataToFileInLocal(resData, xmlFileName);
	}
}
