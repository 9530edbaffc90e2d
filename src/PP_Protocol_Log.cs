/*
 * Fire-and-forget logging. Request hands a log type to a coroutine on the registered instance,
 * which posts device, version, log_type and a log_count of 1 to the log endpoint and discards the
 * reply.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

public class PP_Protocol_Log : MonoBehaviour {
	private static PP_Protocol_Log instance;

	public void Start () {
		// Only the first instance to run Start is kept. A Request made before any Start finds
		// instance null.
		if (instance == null) {
			instance = this;
		}
	}

	public static void Request(string _log_type) {
		instance.StartCoroutine("SendLog", _log_type);
	}

	IEnumerator SendLog(string _log_type) {
		Dictionary<string, string> postData = new Dictionary<string, string>();
		
		if (Application.platform == RuntimePlatform.Android) {
			if (StaticSet.GamePlatformType == StaticSet.PP_PlatformType.Amazon) {
				postData.Add("device", "aws");
			} else if (StaticSet.GamePlatformType == StaticSet.PP_PlatformType.Google) {
				postData.Add("device", "android");
			}
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			postData.Add("device", "ios");
		}
		
		postData.Add("version", StaticSet.GAMEVER);

		postData.Add("log_type", _log_type);
		postData.Add("log_count", "1");

		WWWForm postForm = new WWWForm();
		
		foreach(KeyValuePair<string, string> post_arg in postData) {
			postForm.AddField(post_arg.Key, post_arg.Value);
		}

		string apiURL = StaticSet.SERVER_URL + "m_xml_save_log.php";
		WWW www = new WWW(apiURL, postForm);
		// Suspends until the request finishes; the reply is never read before disposal.
		yield return www;

		www.Dispose();
		www = null;
	}
}
