using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// Follows the device's orientation; when it turns, every object of the scene gets
/// BroadcastMessage_ChangeOrientation to lay itself out again.
/// </summary>
public class OrientationManager : Singleton<OrientationManager>
{
	public static ScreenOrientation currentOrientation = ScreenOrientation.Portrait;
	
	public static float ScreenWidth = 720f;
	public static float ScreenHeight = 1280f;
	
	void Awake()
	{
		ReadScreen();
	}
	
	void Update()
	{
		if(Screen.orientation != currentOrientation)
		{
			ChangeOrientation();
		}
	}
	
	private static void ReadScreen()
	{
		currentOrientation = Screen.orientation;
		
		// Screen.width/height are the device held upright; landscape swaps them.
		float shortSide = Mathf.Min(Screen.width, Screen.height);
		float longSide = Mathf.Max(Screen.width, Screen.height);
		ScreenWidth = IsPortrait() ? shortSide : longSide;
		ScreenHeight = IsPortrait() ? longSide : shortSide;
	}
	
	public static bool IsPortrait()
	{
		return currentOrientation == ScreenOrientation.Portrait || currentOrientation == ScreenOrientation.PortraitUpsideDown;
	}
	
	/// <summary>
	/// Height of the visible area in world units (the 2D camera shows one unit per pixel).
	/// </summary>
	public float GetScreenExtentsHeight()
	{
		return ScreenHeight;
	}
	
	/// <summary>
	/// The orientation is read at once; the layout message goes out on the next frame, as the
	/// screen turns, when the scene's caller has finished starting its managers (the world map
	/// loads its chapters from it, into the loader that its start has just reset).
	/// </summary>
	public void ChangeOrientation()
	{
		ReadScreen();
		
		StopCoroutine("ChangeOrientation_Coroutine");
		StartCoroutine("ChangeOrientation_Coroutine");
	}
	
	private IEnumerator ChangeOrientation_Coroutine()
	{
		yield return null;
		
		foreach(GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
		{
			root.BroadcastMessage("BroadcastMessage_ChangeOrientation", SendMessageOptions.DontRequireReceiver);
		}
	}
}
