/*
 * Shows short-lived tooltips on the world map: one for a locked stage, one for a locked key box,
 * and one shared panel for three item buttons. Each click handler activates its panel, hides the
 * others and fills the label from PP_GamePlayDatas. It then restarts a 1.5-second coroutine that
 * deactivates the panel. The key-box tooltip remembers the clicked item in saveItem so an
 * orientation change can re-place it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using GameState = GameUtility.GameState;

public class PP_ToolTipManager : MonoBehaviour 
{
	public GameObject Description_LockedKeyBox;
	public EasyFontTextMesh Label_Description;
	
	public GameObject Description_LockedStage;
	public EasyFontTextMesh Label_Description_B;
	
	public GameObject Description_Item;
	public EasyFontTextMesh Label_Description_C;

    public Transform Item_A;
    public Transform Item_B;
    public Transform Item_C;

    /// <summary>
    /// Set by Click_KeyBox and read by the orientation handler; null until a key box is clicked.
    /// </summary>
    private tk2dUIItem saveItem;


    public void Click_StageLocked()
    {
        Description_LockedKeyBox.SetActive(false);
        Description_LockedStage.SetActive(true);
        Description_Item.SetActive(false);

        // The unlock level is ten times level_zone, e.g. zone 3 gives "Level\n30".
        Label_Description_B.Text = "You need to beat Level\n" + Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.level_zone) * 10 + " to open this lock.";

        // Stopping by name before starting by name restarts the timer, so a repeated click keeps
        // the tooltip up a full 1.5 seconds from the latest click.
        StopCoroutine("TooltipTimer_B");
        StartCoroutine("TooltipTimer_B", Description_LockedStage);
    }

    public void Click_KeyBox(tk2dUIItem item)
    {
        saveItem = item;

        if (saveItem != null)
        {
            for (int i = 0; i < saveItem.gameObject.transform.childCount; ++i)
            {
                // The key box's "Flower_no" label holds "have/need", and only the first such child
                // is used.
                if (saveItem.gameObject.transform.GetChild(i).gameObject.name.Equals("Flower_no"))
                {
                    string s = saveItem.gameObject.transform.GetChild(i).gameObject.GetComponent<EasyFontTextMesh>().Text;
                    string[] parts = s.Split('/');

                    Description_LockedStage.SetActive(false);
                    Description_LockedKeyBox.SetActive(true);
                    Description_Item.SetActive(false);

                    // Portrait places the tooltip 120 units above the box and landscape places it
                    // 180 above. Any other orientation keeps the last position.
                    if (OrientationManager.currentOrientation == ScreenOrientation.Portrait)
                    {
                        Description_LockedKeyBox.transform.position = new Vector3(saveItem.gameObject.transform.position.x, saveItem.gameObject.transform.position.y + 120f, -30f);
                    }
                    else if (OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft 
                        || OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight)
                    {
                        Description_LockedKeyBox.transform.position = new Vector3(saveItem.gameObject.transform.position.x, saveItem.gameObject.transform.position.y + 180f, -30f);
                    }

                    // Example: a label of "4/9" gives 9 - 4 = 5 more stars. The label must contain
                    // a '/' so that parts[1] exists.
                    Label_Description.Text = "You need " + (Convert.ToInt32(parts[1]) - Convert.ToInt32(parts[0])).ToString() + " more stars\non this stage to unlock\nthis key box.";

                    StopCoroutine("TooltipTimer");
                    StartCoroutine("TooltipTimer", Description_LockedKeyBox);

                    break;
                }
            }
        }

    }

	public void Click_MagicPuddings()
    {
        Description_LockedKeyBox.SetActive(false);
        Description_LockedStage.SetActive(false);
        Description_Item.SetActive(true);

        // A field left unassigned in the Inspector is filled once by a scene search for "Item_A".
        if (Item_A == null)
        {
            Item_A = GameObject.Find("Item_A").transform;
        }

        // The item panel sits 70 units above the item and 20 units lower in z.
        Description_Item.transform.position = new Vector3(Item_A.position.x, Item_A.position.y + 70, Item_A.position.z - 20);

        // Levels 4, 13 and 21 unlock the three items. Below the threshold the panel shows the
        // level to reach instead of the item name.
        if (Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.game_level) < 4)
        {
            Label_Description_C.Text = "Reach level 4";
        }
        else
        {
            Label_Description_C.Text = "Magic Puddings";
        }

        StopCoroutine("TooltipTimer_C");
        StartCoroutine("TooltipTimer_C", Description_Item);
    }

    public void Click_ExtraMoves()
    {
        Description_LockedKeyBox.SetActive(false);
        Description_LockedStage.SetActive(false);
        Description_Item.SetActive(true);

        if (Item_B == null)
        {
            Item_B = GameObject.Find("Item_B").transform;
        }

        Description_Item.transform.position = new Vector3(Item_B.position.x, Item_B.position.y + 70, Item_B.position.z - 20);

        if (Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.game_level) < 13)
        {
            Label_Description_C.Text = "Reach level 13";
        }
        else
        {
            Label_Description_C.Text = "Extra Moves";
        }

        StopCoroutine("TooltipTimer_C");
        StartCoroutine("TooltipTimer_C", Description_Item);
    }

    public void Close_LevelTooltip()
    {
        Description_LockedStage.SetActive(false);
    }

    public void Click_DoublePoints()
    {
        Description_LockedKeyBox.SetActive(false);
        Description_LockedStage.SetActive(false);
        Description_Item.SetActive(true);

        if (Item_C == null)
        {
            Item_C = GameObject.Find("Item_C").transform;
        }

        Description_Item.transform.position = new Vector3(Item_C.position.x, Item_C.position.y + 70, Item_C.position.z - 20);

        if (Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.game_level) < 21)
        {
            Label_Description_C.Text = "Reach level 21";
        }
        else
        {
            Label_Description_C.Text = "Double Points";
        }

        StopCoroutine("TooltipTimer_C");
        StartCoroutine("TooltipTimer_C", Description_Item);
    }

    /// <summary>
    /// The three timers share one body. Separate names let each panel's timer be stopped without
    /// cancelling the others.
    /// </summary>
    IEnumerator TooltipTimer(GameObject go)
    {
        yield return new WaitForSeconds(1.5f);
        go.SetActive(false);
    }

    IEnumerator TooltipTimer_B(GameObject go)
    {
        yield return new WaitForSeconds(1.5f);
        go.SetActive(false);
    }

    IEnumerator TooltipTimer_C(GameObject go)
    {
        yield return new WaitForSeconds(1.5f);
        go.SetActive(false);
    }




    /// <summary>
    /// Re-applies the 120/180 offsets against saveItem's current position, and does nothing before
    /// any key box has been clicked.
    /// </summary>
    public void BroadcastMessage_ChangeOrientation()
    {
        if( OrientationManager.currentOrientation == ScreenOrientation.Portrait )
        {
            if (saveItem != null)
            {
                Description_LockedKeyBox.transform.position = new Vector3(saveItem.gameObject.transform.position.x, saveItem.gameObject.transform.position.y + 120f, -30f);
            }
        }
        else if( OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft ||
                 OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight )
        {
            if (saveItem != null)
            {
                Description_LockedKeyBox.transform.position = new Vector3(saveItem.gameObject.transform.position.x, saveItem.gameObject.transform.position.y + 180f, -30f);
            }
        }
    }
}
