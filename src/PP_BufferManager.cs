using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Fetches profile pictures and keeps each one by its uid, so a picture is downloaded once per
/// session. Scene object "PP_BufferManager".
/// </summary>
public class PP_BufferManager : MonoBehaviour
{
	public delegate void ResponseImgDelegate(Texture2D img);

	private Dictionary<string, Texture2D> mImgBuffer = new Dictionary<string, Texture2D>();

	/// <summary>
	/// Hands back the kept picture at once, otherwise downloads url and hands back the picture, or
	/// null when the download fails. Only pictures that arrived are kept, so a failed uid is tried
	/// again on the next call.
	/// </summary>
	public void GetImg(string url, string uid, ResponseImgDelegate responseImgDelegate)
	{
		if (uid != null && mImgBuffer.ContainsKey(uid))
		{
			responseImgDelegate(mImgBuffer[uid]);
			return;
		}

		StartCoroutine(GetImg_Coroutine(url, uid, responseImgDelegate));
	}

	private IEnumerator GetImg_Coroutine(string url, string uid, ResponseImgDelegate responseImgDelegate)
	{
		WWW www = new WWW(url);
		yield return www;

		Texture2D img = null;
		if (string.IsNullOrEmpty(www.error))
		{
			img = www.texture;
		}

		if (img != null && uid != null)
		{
			mImgBuffer[uid] = img;
		}

		responseImgDelegate(img);
	}
}
