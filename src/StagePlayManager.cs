/*
 * Reads the last cleared stage number from preferences in Awake, ahead of Start, for stage
 * buttons.
 */
using UnityEngine;

public class StagePlayManager : MonoBehaviour 
{
	public static int LastPlayStage = 1;
	
	void Awake ()
	{
		LastPlayStage = PP_PreferenceManager.GetLastClearStageNum();
	}
	
	void Start ()
	{
	}
}
