using UnityEngine;

public class BT_messageCenter : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		// Hidden for guests and in the iOS test build.
		if(SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest){
			gameObject.SetActive(false);
		}
		if (StaticSet.ForIOSTest) {
			gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
