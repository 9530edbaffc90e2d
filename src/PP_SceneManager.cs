using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// Moves between the scenes ("Loader", "WorldMap", "GamePlay") and shows the loading screen.
/// It and the managers under it (WebClient, FacebookManager, SyncManager, ...) are made in the
/// Loader scene and kept for the whole game.
/// </summary>
public class PP_SceneManager : MonoBehaviour
{
	public static string CurrentSceneName = "Loader";
	public static string BeforeSceneName = string.Empty;
	
	public GameObject Loading;
	public GameObject Loading_Background;
	
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		CurrentSceneName = SceneManager.GetActiveScene().name;
		AudioController.SetCategoryVolume("BGMs", PP_PreferenceManager.GetIsMusicSound() ? 1f : 0f);
		AudioController.SetCategoryVolume("Effects", PP_PreferenceManager.GetIsEffectSound() ? 1f : 0f);
	}
	
	/// <summary>
	/// isBackground also covers the screen behind the loading sign, while the map is rebuilt.
	/// </summary>
	public void ShowLoading(bool isBackground)
	{
		Loading.SetActive(true);
		Loading_Background.SetActive(isBackground);
	}
	
	/// <summary>
	/// Kept up while a scene is being changed; the new scene takes it down when it is ready.
	/// </summary>
	public void HideLoading()
	{
		if(!SceneManager.GetActiveScene().name.Equals(CurrentSceneName))
			return;
		
		HideLoading_Force();
	}
	
	public void HideLoading_Force()
	{
		Loading.SetActive(false);
		Loading_Background.SetActive(false);
	}
	
	/// <summary>
	/// The first map after the title is the lobby, where a new player is taken into the first
	/// tutorial (PP_WorldMap).
	/// </summary>
	public void MoveToScene(string sceneName)
	{
		BeforeSceneName = CurrentSceneName;
		CurrentSceneName = sceneName;
		
		if(BeforeSceneName.Equals("Loader") && sceneName.Equals("WorldMap"))
		{
			TutorialChecker.CurrentTutorialState = TutorialChecker.DefTutorialState.Lobby;
		}
		
		ShowLoading(false);
		StartCoroutine("MoveToScene_Coroutine", sceneName);
	}
	
	public void ReloadWorldMap()
	{
		MoveToScene("WorldMap");
	}
	
	/// <summary>
	/// The scene loads at the end of the frame and its objects start on the next; then the world
	/// map is started, which nothing in the map does by itself. The GamePlay scene starts itself
	/// (PP_GamePlay).
	/// </summary>
	private IEnumerator MoveToScene_Coroutine(string sceneName)
	{
		SceneManager.LoadScene(sceneName);
		yield return null;
		
		if(sceneName.Equals("WorldMap"))
		{
			Singleton<PP_WorldMap>.Instance.Managed_Start();
		}
	}
}
