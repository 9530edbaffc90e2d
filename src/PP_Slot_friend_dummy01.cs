using UnityEngine;

public class PP_Slot_friend_dummy01 : MonoBehaviour {
    public PP_Popup_InviteFriends mPP_Popup_InviteFriends;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Opens the invite popup.
    /// </summary>
    public void Click_InviteFriend() {
        mPP_Popup_InviteFriends.ShowPopup();
    }
}
