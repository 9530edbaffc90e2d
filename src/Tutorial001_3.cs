using UnityEngine;

public class Tutorial001_3 : MonoBehaviour {

	public tk2dCameraAnchor			mtk2dCameraAnchor;			// 2dtoolkit 에서 고정된 위치에 따른 UI 재구조화를 위함

	void Awake()
	{
		if(mtk2dCameraAnchor != null)
		{
			// Both scenes bind the anchor to the same camera; in any other scene the anchor is
			// left as set in the editor.
			if(PP_SceneManager.CurrentSceneName.Equals("WorldMap"))	// 월드맵으로 튜토리얼 씬 복귀시
			{
				mtk2dCameraAnchor.AnchorCamera = GameObject.Find("GameCamera").GetComponent<Camera>();;
			}
			else if(PP_SceneManager.CurrentSceneName.Equals("GamePlay"))	// 게임플레이로 튜토리얼 이동시
			{
				mtk2dCameraAnchor.AnchorCamera = GameObject.Find("GameCamera").GetComponent<Camera>();;
			}
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ClickButton()
    {
        // Touching the button hands control back to TutorialChecker to show the next step.
        GameObject.Find("TutorialChecker").GetComponent<TutorialChecker>().FirstOrNextShowTutorial();
    }


	public void BroadcastMessage_ChangeOrientation()
	{

	}

}
