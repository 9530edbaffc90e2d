using UnityEngine;

/// <summary>
/// Bridge to the Android store: opens the game's page for updates and ratings.
/// </summary>
public class DorteRiaAndroidManager : MonoBehaviour
{
	public string StoreURL = "market://details?id=com.example.puddinggame";
	
	public void MoveToStore_EllaFen()
	{
		Application.OpenURL(StoreURL);
	}
}
