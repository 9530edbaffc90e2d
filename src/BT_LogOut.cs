using UnityEngine;

/// <summary>
/// Logout button in the setting popup; it logs out as the main Facebook button's login/logout does.
/// </summary>
public class BT_LogOut : MonoBehaviour
{
	public GameObject Img;
	public BT_Facebook mBT_Facebook;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void SetVisible(bool isView)
	{
		Img.SetActive(isView);
	}
	
	public void Click_Button()
	{
		mBT_Facebook.Click_LoginLogout();
	}
}
