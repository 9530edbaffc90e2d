using UnityEngine;

/// <summary>
/// A friend-list row with one tick, in the ask-bonus-moves popup; uid is the friend the popup asks
/// when the row is ticked.
/// </summary>
public class PP_FriendNameCheck_Item : MonoBehaviour
{
	public GameObject Img_Check;

	public EasyFontTextMesh Label_Name;

	[HideInInspector]
	public bool isCheck;
	[HideInInspector]
	public string uid;

	private PP_Popup_AskBonusMoves mOwner;

	public void SetLabel(string friendName, string fbId, PP_Popup_AskBonusMoves owner)
	{
		mOwner = owner;
		uid = fbId;
		Label_Name.Text = friendName;
	}

	/// <summary>
	/// Sets the tick without telling the popup, which is what check-all needs.
	/// </summary>
	public void ForceChecked(bool onForce)
	{
		isCheck = onForce;
		Img_Check.SetActive(onForce);
	}

	public void Click_Check()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		ForceChecked(!isCheck);
		mOwner.Check_CheckAll_BTEnable();
	}
}
