using UnityEngine;

/// <summary>
/// Dismisses the Facebook login success popup.
/// </summary>
public class BT_Continue : MonoBehaviour
{
	public GameObject	FacebookLogin_Success_PopUp;
	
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
		FacebookLogin_Success_PopUp.SetActive(false);
	}
}
