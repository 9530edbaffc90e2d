/*
 * Toggles the stored effect-sound preference on click and keeps the label in step; SetType only
 * relabels, so a caller can show a stored state without changing it.
 */
using UnityEngine;

public class BT_EffectOnOff : MonoBehaviour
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
		if(PP_PreferenceManager.GetIsEffectSound() == true)
		{
			PP_PreferenceManager.SetIsEffectSound(false);
			mLabel.Text = "EffectSound Off";
		}
		else
		{
			PP_PreferenceManager.SetIsEffectSound(true);
			mLabel.Text = "EffectSound On";
		}
	}
	
	public void SetType(bool isOnOff)
	{
		if(isOnOff == true)
		{
			mLabel.Text = "EffectSound On";
		}
		else
		{
			mLabel.Text = "EffectSound Off";
		}
	}
}
