/*
 * Same pattern for music: ClickButton flips the stored music preference and relabels, while
 * SetType only sets the label text from a given flag.
 */
using UnityEngine;

public class BT_SoundOnOff : MonoBehaviour
{
	public EasyFontTextMesh mLabel;
	
	void Start ()
	{
	}
	
	void Update ()
	{
	}
	
	public void ClickButton()
	{
		if(PP_PreferenceManager.GetIsMusicSound() == true)
		{
			PP_PreferenceManager.SetIsMusicSound(false);
			mLabel.Text = "Music Off";
		}
		else
		{
			PP_PreferenceManager.SetIsMusicSound(true);
			mLabel.Text = "Music On";
		}
	}
	
	public void SetType(bool isOnOff)
	{
		if(isOnOff == true)
		{
			mLabel.Text = "Music On";
		}
		else
		{
			mLabel.Text = "Music Off";
		}
	}
}
