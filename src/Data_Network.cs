using System.Collections.Generic;

/// <summary>
/// One request of WebClient; the failed one is kept for the reconnect button.
/// Error: 0 ok, 1 failed, 2 the reconnect popup was shown.
/// </summary>
public class Data_Network
{
	public string ApiURL;
	public Dictionary<string, string> PostData;
	public WebClient.ResponseDelegate CallResponseDelegate;
	public string ProgressGameObjectName;
	public string ProgressMethodName;
	public int Error;
	public bool IsLoadingView;
}
