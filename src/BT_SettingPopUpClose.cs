using UnityEngine;

/// <summary>
/// Closes the setting popup by hiding its image only.
/// </summary>
public class BT_SettingPopUpClose : MonoBehaviour
{
	public SettingPopUp mSettingPopUp;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void Click_Button()
	{
		mSettingPopUp.ClosePopUp();
	}
}
