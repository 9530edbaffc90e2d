/*
 * Toggles the stored effect-sound preference on each click and shows Img_Disable while effects are
 * off. SetState reads the preference again every time, so the image follows the stored value
 * rather than a local flag.
 */
using UnityEngine;

public class WorldMap_BT_Effect : MonoBehaviour 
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
		
		if(PP_PreferenceManager.GetIsEffectSound())
		{
			Img_Disable.SetActive(false);
		}else
		{
			Img_Disable.SetActive(true);
		}
	}
	
	public void ClickButton()
	{
		if(PP_PreferenceManager.GetIsEffectSound())
		{
			PP_PreferenceManager.SetIsEffectSound(false);
			SetState();
			
		}else
		{
			PP_PreferenceManager.SetIsEffectSound(true);
			SetState();
			
		}
	}
}
