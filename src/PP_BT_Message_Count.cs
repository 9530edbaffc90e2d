/*
 * Shows how many messages the game info holds on a label, and turns the message button's image and
 * animation on when that count is nonzero and off when it is zero.
 */
using UnityEngine;

public class PP_BT_Message_Count : MonoBehaviour
{
	public	BT_message			mBT_message;
	public	Animator			Bt_Messgae_Animator;
	
	public	tk2dTextMesh		mLabel;
	
	void Start()
	{
		SetTextLabel();
	}
	
	void Update ()
	{
	}
	
	public	void	SetTextLabel()
	{
		try
		{
			if( PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs != null )
			{
				foreach (PP_MESSAGE m in PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs)
				{
				}	
			}
			mLabel.text = PP_GamePlayDatas.GAMEINFOs.MESSAGEINFO.MESSAGEs.Length.ToString();
		}
		catch( System.Exception )
		{
			// Any exception, such as a null message array, falls back to a count of zero.
			mLabel.text = "0";
		}
		
		if( mLabel.text.Equals ("0"))
		{
			mBT_message.SetActiveImg(false);
			Bt_Messgae_Animator.Play("Idle");
			Bt_Messgae_Animator.enabled = false;
		}	
		else
		{
			mBT_message.SetActiveImg(true);
			Bt_Messgae_Animator.enabled = true;
			Bt_Messgae_Animator.Play("PangPang");
		}
	}
}
