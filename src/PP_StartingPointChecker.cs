/*
 * Places the player marker and arrow over the world-map stage the player is on. SetStartingPoint
 * derives that stage from game_level and finds its button by the "Stage_N" name the stage objects
 * give themselves. It then offsets UserSpot below the button and UserArrow above it, and both
 * public entry points just call it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using GameState = GameUtility.GameState;

public class PP_StartingPointChecker : MonoBehaviour 
{
    public GameObject ChapterMover;
    public GameObject Panel_Stage;
    public GameObject UserSpot;
    public GameObject UserArrow;

    public GameObject Panel_Stage_Anchor;


    public void Managed_Start()
    {
        SetStartingPoint();
    }

    public void SetStartingPoint()
    {
    	int gameLevel = int.Parse(PP_GamePlayDatas.GAMEINFOs.game_level);
		int zoneLevel = int.Parse(PP_GamePlayDatas.GAMEINFOs.level_zone);
		bool FlowerFalg = true;
        // gameLevel drops by at most one. The first unopened box lowers it if its requirement
        // equals game_level (only when arriving from Loader or GamePlay); otherwise a cleared
        // stage lowers it. Example: game_level "7" with that box requiring "7" gives 6.
        if (PP_SceneManager.BeforeSceneName.Equals("Loader") || PP_SceneManager.BeforeSceneName.Equals("GamePlay"))						
        	foreach (PP_TBOX tbox in PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs)											
        		if(tbox.opened.Equals("false"))																			
        		{																										
        			if(tbox.level_requirement.Equals(PP_GamePlayDatas.GAMEINFOs.game_level))								
        			{		
                        --gameLevel;																						
        				FlowerFalg = false;																					
        			}																										
        			break;																									
        		}																											
        if(PP_WorldMap_StartPoint.IsClearStage && FlowerFalg)																
			--gameLevel;																									


        // Clamped so the lookup never asks for a stage past StaticSet.MaxLevel.
        if(StaticSet.MaxLevel < gameLevel)
            gameLevel = StaticSet.MaxLevel;
        if(StaticSet.MaxStage < zoneLevel)
            zoneLevel = StaticSet.MaxStage;

		GameObject currentPoint = GameObject.Find("Stage_" + gameLevel);
		// If no object has that name, the previous stage is tried. If neither exists, both markers
		// stay where they are.
		if(currentPoint == null) {
			currentPoint = GameObject.Find("Stage_" + (gameLevel - 1));
		}

		if(UserSpot != null && currentPoint != null) {
            UserSpot.transform.position = new Vector3(currentPoint.transform.position.x, currentPoint.transform.position.y - 28.1869F, UserSpot.transform.position.z);
		}

        if(UserArrow != null && currentPoint != null) {
            // The arrow takes its z from UserSpot, not from itself.
            UserArrow.transform.position = new Vector3(currentPoint.transform.position.x, currentPoint.transform.position.y + 90.3131F, UserSpot.transform.position.z);
        }
    }

    IEnumerator SetPosArrowCoroutine()
    {
        int gameLevel = int.Parse(PP_GamePlayDatas.GAMEINFOs.game_level);
        GameObject pointGO = GameObject.Find("Stage_" + gameLevel);
        if (pointGO == null)
        {
            pointGO = GameObject.Find("Stage_" + (gameLevel - 1));
        }

        // The arrow sits 30 units lower over a stage that has no stars yet.
        if (pointGO.GetComponent<PP_Stage_X>().GetStarCount() > 0)
        {
            UserArrow.transform.position = new Vector3(pointGO.transform.position.x, pointGO.transform.position.y + 90.3131f , UserSpot.transform.position.z);
        }
        else
        {
            UserArrow.transform.position = new Vector3(pointGO.transform.position.x, pointGO.transform.position.y + 60.3131f, UserSpot.transform.position.z);
        }
        yield return null;
    }

    public void BroadcastMessage_ChangeOrientation()
    {
        SetStartingPoint();
    }
}
