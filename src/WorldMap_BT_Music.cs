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
	
	/// <summary>
	/// Shows the disabled overlay while music is off.
	/// </summary>
	private void SetState()
	{
		
		if(TPPreferenceManager.GetIsMusicSound())
		{
			Img_Disable.SetActive(false);
		}else
		{
			Img_Disable.SetActive(true);
		}
	}
	
	/// <summary>
	/// Flips the stored setting, then redraws the overlay from that stored value.
	/// </summary>
	public void ClickButton()
	{
		if(TPPreferenceManager.GetIsMusicSound())
		{
			TPPreferenceManager.SetIsMusicSound(false);
			SetState();
		}else
		{
			TPPreferenceManager.SetIsMusicSound(true);
			SetState();
		}
	}
}
