/*
 * Reads test.txt from the streaming assets folder, using WWW when the path contains "://" and
 * File.ReadAllText otherwise. The text is kept only in a local variable.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;

public class WebClient_Test : MonoBehaviour
{
	void Start ()
	{
	}
	
	private IEnumerator ReadText() 
	{
		string filePath = Path.Combine(Application.streamingAssetsPath, "test.txt");
		string result = string.Empty;

		//Android            
		if (filePath.Contains("://"))
		{
			WWW www = new WWW(filePath);
			yield return www;
			result = www.text;
		} 
		//Windows
		else
		{
			result = File.ReadAllText(filePath);
		}
	}
}
