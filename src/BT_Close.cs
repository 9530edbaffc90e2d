using UnityEngine;

/// <summary>
/// Hides the Facebook login failure popup.
/// </summary>
public class BT_Close : MonoBehaviour
{
	public GameObject	FacebookLogin_Fail_PopUp;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void ButtonClick()
	{
		FacebookLogin_Fail_PopUp.SetActive(false);
	}
}
