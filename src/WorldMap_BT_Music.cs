/*
 * Toggles the stored music preference on each click and shows Img_Disable while music is off.
 * SetState reads the preference again every time, so the image follows the stored value.
 */
using UnityEngine;

public class WorldMap_BT_Music : MonoBehaviour 
{
	public GameObject Img_Disable;
	
	void Start ()
	{
		SetState();
	}
	
	void Update ()
	{
	}
	
	private void SetState()
	{
		
		if(PP_PreferenceManager.GetIsMusicSound())
		{
			Img_Disable.SetActive(false);
		}else
		{
			Img_Disable.SetActive(true);
		}
	}
	
	public void ClickButton()
	{
		if(PP_PreferenceManager.GetIsMusicSound())
		{
			PP_PreferenceManager.SetIsMusicSound(false);
			SetState();
		}else
		{
			PP_PreferenceManager.SetIsMusicSound(true);
			SetState();
		}
	}
}
