/*
 * Fills the top three ranking slots for a stage. SetRankList walks that stage's RANK entries and
 * starts each slot's picture download through Friend_Item_X.SetDatas. It also asks FacebookManager
 * for the user's name, passing the rank so that GetUserInfoCallback can route the name to the
 * matching slot.
 */
using UnityEngine;

public class Popup_Rank : MonoBehaviour
{
    public Friend_Item_X Friend_Item_1;
    public Friend_Item_X Friend_Item_2;
    public Friend_Item_X Friend_Item_3;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

    /**
    * @brief Set Rank List based on Stage Number
    * @param stageNum Stage Number
    */
    public void SetRankList(int stageNum)
    {
        // stageNum is 1-based, so stage 1 reads GAMEs[0]. A stageNum of 0, or one beyond the list,
        // makes the index throw.
        foreach (RANK go in GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[stageNum - 1].RANKINFO.RANKs)
        {
            // Ranks are compared as strings, so only entries whose rank is exactly "1", "2" or "3"
            // fill a slot. All other entries are skipped.
            if (go.rank.Equals("1"))
            {
                GameObject.Find("FacebookManager").GetComponent<FacebookManager>().GetUserInfo(go.uid, 1, GetUserInfoCallback);
                Friend_Item_1.SetDatas(go.uid, string.Empty, go.rank, go.best_score);
            }
            else if (go.rank.Equals("2"))
            {
                GameObject.Find("FacebookManager").GetComponent<FacebookManager>().GetUserInfo(go.uid, 2, GetUserInfoCallback);
                Friend_Item_2.SetDatas(go.uid, string.Empty, go.rank, go.best_score);
            }
            else if (go.rank.Equals("3"))
            {
                GameObject.Find("FacebookManager").GetComponent<FacebookManager>().GetUserInfo(go.uid, 3, GetUserInfoCallback);
                Friend_Item_3.SetDatas(go.uid, string.Empty, go.rank, go.best_score);
            }
        }
    }

    public void GetUserInfoCallback(int rank, string name)
    {
        if (rank == 1)
        {
            Friend_Item_1.SetName(name);
        }
        else if (rank == 2)
        {
            Friend_Item_2.SetName(name);
        }
        else if (rank == 3)
        {
            Friend_Item_3.SetName(name);
        }
    }
}
