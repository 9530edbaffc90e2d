using UnityEngine;

/// <summary>
/// A friend-list row with two ticks, side A and side B, in the ask-keys, ask-lives and invite
/// popups. A side shows only once it has a friend, so an odd list leaves the last B side hidden.
/// </summary>
public class PP_FriendNameCheck_Item_B : MonoBehaviour
{
	public GameObject Img_Back_A;
	public GameObject Img_Back_B;

	public GameObject Img_Check_A;
	public GameObject Img_Check_B;

	public EasyFontTextMesh Label_Name_A;
	public EasyFontTextMesh Label_Name_B;

	[HideInInspector]
	public bool isCheck_A;
	[HideInInspector]
	public bool isCheck_B;

	/// <summary>
	/// The popup that drew the row; it is told when a tick changes so its check-all and send
	/// buttons follow.
	/// </summary>
	private MonoBehaviour mOwner;

	/// <summary>
	/// Also hides side B, which SetLabel_B shows when a second friend follows.
	/// </summary>
	public void SetLabel_A(string friendName, string fbId, MonoBehaviour owner)
	{
		mOwner = owner;
		Label_Name_A.Text = friendName;
		Img_Back_A.SetActive(true);
		Img_Back_B.SetActive(false);
	}

	public void SetLabel_B(string friendName, string fbId, MonoBehaviour owner)
	{
		mOwner = owner;
		Label_Name_B.Text = friendName;
		Img_Back_B.SetActive(true);
	}

	/// <summary>
	/// Sets the tick without telling the popup, which is what check-all needs.
	/// </summary>
	public void ForceChecked_A(bool onForce)
	{
		isCheck_A = onForce;
		Img_Check_A.SetActive(onForce);
	}

	public void ForceChecked_B(bool onForce)
	{
		isCheck_B = onForce;
		Img_Check_B.SetActive(onForce);
	}

	public void Click_Check_A()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		ForceChecked_A(!isCheck_A);
		mOwner.SendMessage("Check_CheckAll_BTEnable");
	}

	public void Click_Check_B()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		ForceChecked_B(!isCheck_B);
		mOwner.SendMessage("Check_CheckAll_BTEnable");
	}
}
