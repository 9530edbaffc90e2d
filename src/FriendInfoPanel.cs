/*
 * Fills three friend portrait slots from the first three entries of the shared friends list when
 * the component starts. Start calls SetFriendsInfo, which hands each entry's image source and name
 * to the matching Friend_X.
 */
using UnityEngine;

/**
 * @brief Result scene에 친구 3명 초상화를 표기
 * @date 2015-08-19
 */
public class FriendInfoPanel : MonoBehaviour
{
    /// friends
    public Friend_X Friend_1;
    public Friend_X Friend_2;
    public Friend_X Friend_3;
    
    /**
     * @brief start to show fb_use profile
     */
    void Start()
    {
        SetFriendsInfo();
    }

    private void SetFriendsInfo()
    {
        // Entries 0, 1 and 2 map to Friend_1, Friend_2 and Friend_3 in that order. A null entry
        // leaves its slot untouched and does not stop the other two.
        if (GamePlayDatas.GAMEINFOs.FRIENDSINFO.FRIENDSs[0] != null)
        {
            Friend_1.SetDatas(GamePlayDatas.GAMEINFOs.FRIENDSINFO.FRIENDSs[0].fb_imgsrc, GamePlayDatas.GAMEINFOs.FRIENDSINFO.FRIENDSs[0].fb_name);
        }

        if (GamePlayDatas.GAMEINFOs.FRIENDSINFO.FRIENDSs[1] != null)
        {
            Friend_2.SetDatas(GamePlayDatas.GAMEINFOs.FRIENDSINFO.FRIENDSs[1].fb_imgsrc, GamePlayDatas.GAMEINFOs.FRIENDSINFO.FRIENDSs[1].fb_name);
        }

        if (GamePlayDatas.GAMEINFOs.FRIENDSINFO.FRIENDSs[2] != null)
        {
            Friend_3.SetDatas(GamePlayDatas.GAMEINFOs.FRIENDSINFO.FRIENDSs[2].fb_imgsrc, GamePlayDatas.GAMEINFOs.FRIENDSINFO.FRIENDSs[2].fb_name);
        }
    }

    /**
	 * @brief Update this instance.
	 */
    void Update()
    {

    }
}
