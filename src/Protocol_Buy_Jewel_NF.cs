/*
 * Submits a jewel purchase to the _nf endpoint in both the Facebook and Guest sync states, and
 * passes the resulting jewel total to a scene object chosen by the caller. Only the Facebook
 * request also carries the game version. Response builds a total only in the Guest state, using
 * the item id kept by Request. In the Facebook state the reply is not parsed and the target
 * receives null. The trailing class has the same single-attribute XML shape as the purchase reply.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class Protocol_Buy_Jewel_NF
{
	/// <summary>
	/// Request sets these fields and Response reads them. A second Request before the first reply
	/// arrives replaces them.
	/// </summary>
	public static string SendGameObjectName = null;
	public static string SendGameObjectMethod = null;
	public static string CurrentLid = null;

	public static void Request(string lid, string ios_iap_item, string ios_receipt, string android_signature, string android_signed_data, string receipt, string _SendGameObjectName, string _SendGameObjectMethod)
	{
		SendGameObjectName = _SendGameObjectName;
		SendGameObjectMethod = _SendGameObjectMethod;
		CurrentLid = lid;

		if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook)
		{
			string url = StaticSet.SERVER_URL + "m_xml_buy_jewel_nf.php";
			Dictionary<string, string> postData = new Dictionary<string, string>();

			// Editor and Windows player runs send the iOS fields, with device set to ios.
			if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsPlayer)
			{
				postData.Add("access_token", StaticSet.Access_Token);
				postData.Add("device", "ios");
				postData.Add("lid", lid);
				postData.Add("iap_item", ios_iap_item);
				postData.Add("receipt", ios_receipt);
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				postData.Add("access_token", StaticSet.Access_Token);
				postData.Add("device", "ios");
				postData.Add("lid", lid);
				postData.Add("iap_item", ios_iap_item);
				postData.Add("receipt", ios_receipt);
			}
			else if (Application.platform == RuntimePlatform.Android)
			{
				// Amazon builds send one receipt, and plain Android builds send signature and
				// signed data. Other Android build types send neither, and no device key.
				if (StaticSet.GamePlatformType == StaticSet.PP_PlatformType.Amazon)
				{
					postData.Add("device", "aws");
					postData.Add("receipt", receipt);
				}
				else if (StaticSet.GamePlatformType == StaticSet.PP_PlatformType.Android)
				{
					postData.Add("device", "android");
					postData.Add("signature", android_signature);
					postData.Add("signed_data", android_signed_data);
				}
				postData.Add("access_token", StaticSet.Access_Token);
				postData.Add("lid", lid);
			}

			postData.Add("version", StaticSet.GAMEVER);

			WebClient client = GameObject.Find("WebClient").GetComponent<WebClient>();
			client.Request(url, postData, Response);
		}
		else if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest)
		{
			// This is the same endpoint and the same fields as the Facebook branch, except that no
			// version key is added.
			string url = StaticSet.SERVER_URL + "m_xml_buy_jewel_nf.php";
			Dictionary<string, string> postData = new Dictionary<string, string>();
			
			if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsPlayer)
			{
				postData.Add("access_token", StaticSet.Access_Token);
				postData.Add("device", "ios");
				postData.Add("lid", lid);
				postData.Add("iap_item", ios_iap_item);
				postData.Add("receipt", ios_receipt);
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				postData.Add("access_token", StaticSet.Access_Token);
				postData.Add("device", "ios");
				postData.Add("lid", lid);
				postData.Add("iap_item", ios_iap_item);
				postData.Add("receipt", ios_receipt);
			}
			else if (Application.platform == RuntimePlatform.Android)
			{
				if (StaticSet.GamePlatformType == StaticSet.PP_PlatformType.Amazon)
				{
					postData.Add("device", "aws");
					postData.Add("receipt", receipt);
				}
				else if (StaticSet.GamePlatformType == StaticSet.PP_PlatformType.Android)
				{
					postData.Add("device", "android");
					postData.Add("signature", android_signature);
					postData.Add("signed_data", android_signed_data);
				}

				postData.Add("access_token", StaticSet.Access_Token);
				postData.Add("lid", lid);
			}
			
			WebClient client = GameObject.Find("WebClient").GetComponent<WebClient>();
			client.Request(url, postData, Response);
		}
	}
	
    public static void Response(string resData)
    {
        // Only an OSX editor run writes the raw reply to a file.
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            WebClient.WriteTextToFile("/Users/LantaVik/Downloads/Buy_Jewel_NF.xml", resData);
        }

        try
        {
			SOLITAIRE_Buy_Jewel solitaire_buy_jewel = null;

			// The state is checked at reply time. Outside the Guest state the result stays null,
			// and that null is what the target receives.
			if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest)
			{
				solitaire_buy_jewel = new SOLITAIRE_Buy_Jewel();

				// The total is the current jewel count plus 50, 110, 235 or 1450 for lid 1 to 4;
				// for example, "100" with lid 1 gives "150". An empty price list or any other lid
				// leaves jewel null.
				foreach (PP_COINPRICE coinprice in PP_GamePlayDatas.GAMEINFOs.COINPRICEINFO.COINPRICEs)
				{
					if (CurrentLid.Equals("1"))
					{
						solitaire_buy_jewel.jewel = (Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel) + 50).ToString();
					}
					else if (CurrentLid.Equals("2"))
					{
						solitaire_buy_jewel.jewel = (Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel) + 110).ToString();
					}
					else if (CurrentLid.Equals("3"))
					{
						solitaire_buy_jewel.jewel = (Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel) + 235).ToString();
					}
					else if (CurrentLid.Equals("4"))
					{
						solitaire_buy_jewel.jewel = (Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel) + 1450).ToString();
					}
				}
			}

			// With no target name the result is dropped, and the overlay is still hidden.
			if (SendGameObjectName != null)
			{
				GameObject.Find(SendGameObjectName).SendMessage(SendGameObjectMethod, solitaire_buy_jewel);
			}

            GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading();
        }
        catch (System.Exception ex)
        {
            // A missing target object, a non-numeric jewel count or a null CurrentLid ends here
            // with the forced hide.
            GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
        }
    }
}

[XmlRoot("SOLITAIRE")]
public class SOLITAIRE_Buy_Jewel_NF
{
	[XmlAttribute]
	public string jewel { get; set; }
}
