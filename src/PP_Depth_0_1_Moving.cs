/*
 * Slides the Main panel. ShowPopup places it at x 1050 and tweens it to the origin over
 * StaticSet.PopUpOpenTime with an overshooting EaseOutBack. ClosePopup snaps it to x −1050 and
 * Managed_Start to x 1050, with no tween.
 */
using UnityEngine;

public class PP_Depth_0_1_Moving : MonoBehaviour {
	
	
	public GameObject Main;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
#region ManagedFunc
	public void Managed_Start()
	{
		Main.transform.localPosition = new Vector3(1050, 0, 0);
	}
#endregion
	
	// Update is called once per frame
	void Update () 
	{
	   
	}
	
	public void ShowPopup()
	{
		Main.transform.localPosition = new Vector3(1050, 0, 0);
		Holoville.HOTween.HOTween.To(Main.transform, StaticSet.PopUpOpenTime, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(0,  0f, 0)).Ease(Holoville.HOTween.EaseType.EaseOutBack));
	}
	
	public void ClosePopup()
	{
		Main.transform.localPosition = new Vector3(-1050, 0, 0);
	}
	
	void CloseTweenComplete()
	{
	}
}
