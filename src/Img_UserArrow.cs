/*
 * Moves this arrow onto the stage marker for the player's current level. Start calls SetArrowPos,
 * which parses GAMEINFOs.game_level and scans Panel_Stage's children for the chapter that covers
 * that level. It then reparents the arrow under the first child of that chapter whose name
 * contains the level number.
 */
using UnityEngine;

public class Img_UserArrow : MonoBehaviour
{
    public GameObject Panel_Stage;

    void Start()
    {
        SetArrowPos();
    }

    public void SetArrowPos()
    {
        // int.Parse throws a FormatException when game_level is not an integer string, and the
        // arrow is not moved.
        int intGameLevel = int.Parse(GamePlayDatas.GAMEINFOs.game_level);
        for (int i = 0; i < Panel_Stage.transform.childCount; i++)
        {
            GameObject go = Panel_Stage.transform.GetChild(i).gameObject;
            // Levels up to 10, including zero and negatives, search Chapter_1. Levels 11 to 20
            // search Chapter_2. Levels above 30 match no branch, so the arrow stays where it is.
            if (intGameLevel <= 10)
            {
                if (go.name.Equals("Chapter_1"))
                {
                    for (int j = 0; j < go.transform.childCount; j++)
                    {
                        GameObject go2 = go.transform.GetChild(j).gameObject;
                        // The match is a substring test on the child's name, and the first child
                        // in hierarchy order that contains the digits wins. For example, level 7
                        // looks for "7".
                        if (go2.name.IndexOf(intGameLevel.ToString()) > -1)
                        {
                            this.gameObject.transform.parent = go2.transform;
                            this.gameObject.transform.localPosition = new Vector3(0, 0, -3);
                            break;
                        }
                    }
                }
            }
            else if (intGameLevel <= 20)
            {
                if (go.name.Equals("Chapter_2"))
                {
                    for (int j = 0; j < go.transform.childCount; j++)
                    {
                        GameObject go2 = go.transform.GetChild(j).gameObject;
                        if (go2.name.IndexOf(intGameLevel.ToString()) > -1)
                        {
                            this.gameObject.transform.parent = go2.transform;
                            this.gameObject.transform.localPosition = new Vector3(0, 0, -3);
                            break;
                        }
                    }
                }
            }
            else if (intGameLevel <= 30)
            {
                // Levels 21 to 30 also use Chapter_2 but pin the arrow to the child whose name
                // contains 20. For example, level 25 lands on the same marker as level 20.
                if (go.name.Equals("Chapter_2"))
                {
                    for (int j = 0; j < go.transform.childCount; j++)
                    {
                        GameObject go2 = go.transform.GetChild(j).gameObject;
                        if (go2.name.IndexOf("20") > -1)
                        {
                            this.gameObject.transform.parent = go2.transform;
                            this.gameObject.transform.localPosition = new Vector3(0, 0, -3);
                            break;
                        }
                    }
                }
            }
        }
    }
}
