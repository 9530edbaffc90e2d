/*
 * Marks tray drop points on the board and resolves trays that reach them. Managed_Start removes
 * old markers, SetBrinDownPoint flags the qualifying tiles of the lowest row that has any in
 * ExternalTile and places a marker under each, and CheckBringDownPoint consumes a flagged tile,
 * updating the bring-down counters and throwing the tray toward GoalPos, which follows the screen
 * orientation.
 */
using UnityEngine;

//트레이 떨어지는곳 관리 클래스
public class PP_GamePlay_BringDownManager : MonoBehaviour {

    public GameObject Prefab_BringDownPoint;

    public GameObject BringDownPointCanvas;

    public PP_Pudding_Destroyer mPP_Pudding_Destroyer = null;

    public PP_GameClearManager mPP_GameClearManager = null;

    public PP_ThrowAnimManager mPP_ThrowAnimManager = null;

    public Transform GoalPos;
    public Transform GoalPos_Port;
    public Transform GoalPos_Land;

	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Start () 
    {
	}
	
	/// <summary>
	/// Update is called once per frame
	/// </summary>
	void Update () 
    {
	}

    public void Managed_Start()
    {
        // Unity defers Destroy until the end of the frame, so the child count stays stable while
        // this loop runs.
        for (int i = 0; i < BringDownPointCanvas.transform.childCount; i++)
        {
            GameObject go = BringDownPointCanvas.transform.GetChild(i).gameObject;
            Destroy(go);
        }
    }

    public void SetBrinDownPoint()
    {
        bool isExist = false;
        // Rows are scanned from y = 0 upward and isExist is checked only between rows, so every
        // qualifying tile in the first row that has one is marked; if (2, 0) and (3, 0) both
        // qualify, both get markers and no higher row is examined.
        for (int y = 0; y < PP_GamePlayDatas.PuddingTile.GetLength(1); y++)
        {
            if (isExist)
            {
                break;
            }

            for (int x = 0; x < PP_GamePlayDatas.PuddingTile.GetLength(0); x++)
            {
                if (PP_GamePlayDatas.PuddingTile[x, y].PuddingType != PP_DefType.PUDDING_TYPE.NONE)
                {
                    if (PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.CANNON_2 ||
                        PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.CANNON_3)
                    {
                        // Cannon tiles are skipped, so they never become drop points.
                        continue;
                    }
                    else if (PP_GamePlayDatas.ExternalTile[x, y].Pudding_BG_Type == PP_DefType.PUDDING_BG_TYPE.NONE ||
                             PP_GamePlayDatas.ExternalTile[x, y].Pudding_BG_Type == PP_DefType.PUDDING_BG_TYPE.WARP_OUT)
                    {
                        isExist = true;
                        PP_GamePlayDatas.ExternalTile[x, y].IsBringDownPoint = true;
                        GameObject go = (GameObject)Instantiate(Prefab_BringDownPoint);

                        go.transform.parent = BringDownPointCanvas.transform;

                        Vector3 pos = PP_Utils.GetPos(x, y);

                        // Places the marker 46 units below the tile position returned by
                        // PP_Utils.GetPos.
                        pos.y -= 46;

                        go.transform.localPosition = pos;
                    }
                }
            }
        }
    }

    public void CheckBringDownPoint(int posX, int posY)
    {
        // Only flagged tiles count, so calling this for any other tile does nothing.
        if (PP_GamePlayDatas.ExternalTile[posX, posY].IsBringDownPoint)
        {
            PP_GamePlayDatas.BringDownCount--;
            mPP_GameClearManager.Add1_CurrentBringTargetCount();
            mPP_Pudding_Destroyer.ResetPuddingData(posX, posY);

            mPP_ThrowAnimManager.ThrowPudding_Bring(posX, posY, GoalPos.transform.position);
        }
    }

    public void BroadcastMessage_ChangeOrientation()
    {
        // Orientations other than portrait and the two landscapes leave GoalPos at its previous
        // value.
        if (OrientationManager.currentOrientation == ScreenOrientation.Portrait)
        {
            GoalPos = GoalPos_Port;
        }
        else if (OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft ||
                 OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight)
        {
            GoalPos = GoalPos_Land;
        }
    }
}
