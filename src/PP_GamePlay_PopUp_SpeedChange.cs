using UnityEngine;

/// <summary>
/// Each click steps the speed through 100, 50, 30, 10 and then back to 100.
/// </summary>
public class PP_GamePlay_PopUp_SpeedChange : MonoBehaviour {

	public EasyFontTextMesh mLabel;
	int speed = 100;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void Click_Speed()
	{
		if (speed == 100) {
			speed = 50;
		} 
		else if (speed == 50) {
			speed = 30;
		}
		else if (speed == 30) {
			speed = 10;
		}
		else if (speed == 10) {
			speed = 100;
		}

		// Integer speed is divided by a float, so 30 gives 0.3 rather than 0. This changes
		// Time.timeScale for the whole game, not only this popup.
		Time.timeScale = speed / 100.0f;
		mLabel.Text = "Speed x " + speed / 100.0f;
	}
}
