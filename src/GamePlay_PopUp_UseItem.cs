/*
 * Runs the item confirmation popup. ShowItemPopUp records which item is in use and shows the
 * popup, OK and Cancel pass on to that item's handler, and every frame a held mouse button is
 * raycast against tile colliders whose grid positions are reported through EventTouchPos.
 */
using UnityEngine;

public class GamePlay_PopUp_UseItem : MonoBehaviour 
{
	public GameObject Switch;
	public Camera mCamera;
	public enum DefItemType{
		None,
		Ladle,
		ColorPot,
		Champagin,
		Whisk
	}
	public delegate void DelegateTouchPos(int x, int y);
	public DelegateTouchPos EventTouchPos;
	[HideInInspector]
	public DefItemType CurrentItemType;

	public BT_Item_ColorPot mBT_Item_ColorPot;
	public GamePlay_BT_Item_Champagin mGamePlay_BT_Item_Champagin;
	public GamePlay_BT_Item_Whisk mGamePlay_BT_Item_Whisk;
	public GamePlay_BT_Item_Champagin_Excute mGamePlay_BT_Item_Champagin_Excute;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		CheckTouch();
	}
	public void ShowItemPopUp(DefItemType itemType)
	{
		CurrentItemType = itemType;

		
		Switch.SetActive(true);
	}
	public void CloseItemPopUp()
	{
		CurrentItemType = DefItemType.None;
		Switch.SetActive(false);
	}
	/// <summary>
	/// Fires on every frame the button is held, not only on the press. A collider named like
	/// "Touch_3_5" has "Touch_" removed and is split on '_' into ["3","5"], then reported as x 5
	/// and y 3: the second number is x. Rays reach 1000 units.
	/// </summary>
	void CheckTouch()
	{
		if (Input.GetMouseButton(0))
		{
			RaycastHit hit;
			Ray		ray = mCamera.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit, 1000))
			{
				if(hit.collider.gameObject.name.IndexOf("Touch_")>-1)
				{
					string[] arrString = hit.collider.gameObject.name.Replace("Touch_",string.Empty).Split('_');

					if(EventTouchPos!=null)
					{
						EventTouchPos(int.Parse(arrString[1]), int.Parse(arrString[0]));
					}
				}
			}
		}
	}
	/// <summary>
	/// Only Champagin and ColorPot have handlers; Ladle, Whisk and None do nothing, and ClickCancel
	/// uses the same mapping.
	/// </summary>
	public void ClickOK()
	{
		if(CurrentItemType == DefItemType.Ladle)
		{
			
		}
		else if(CurrentItemType == DefItemType.Champagin)
		{
			mGamePlay_BT_Item_Champagin_Excute.Click_OK();
		}
		else if(CurrentItemType == DefItemType.ColorPot)
		{
			mBT_Item_ColorPot.Click_OK();
		}
		else if(CurrentItemType == DefItemType.Whisk)
		{
			
		}
	}
	public void ClickCancel()
	{
		if(CurrentItemType == DefItemType.Ladle)
		{
			
		}
		else if(CurrentItemType == DefItemType.Champagin)
		{
			mGamePlay_BT_Item_Champagin_Excute.Click_Cancel();
		}
		else if(CurrentItemType == DefItemType.ColorPot)
		{
			mBT_Item_ColorPot.Click_Cancel();
		}
		else if(CurrentItemType == DefItemType.Whisk)
		{
			
		}
	}
}
