using UnityEngine;

public class BT_message : MonoBehaviour 
{
	public tk2dSlicedSprite mSprite;
	public BoxCollider mBoxCollider;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	/// <summary>
	/// The grey state also disables the collider, so the button cannot be pressed.
	/// </summary>
	public void SetActiveImg(bool isActive)
	{
		if(isActive)
		{
			mSprite.SetSprite("btn_blue");
			mBoxCollider.enabled = true;
		}
		else
		{
			mSprite.SetSprite("btn_grey");
			mBoxCollider.enabled = false;
		}
	}
}
