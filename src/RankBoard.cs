/*
 * Slides a ranking board up and down together with three buttons, using 0.5-second linear tweens.
 * isMoving locks out the toggle until the slide's tween completes, so a tap mid-move is ignored.
 * Start hides the board, so taps in the first 0.5 seconds are ignored too.
 */
using UnityEngine;
using Holoville.HOTween;

public class RankBoard : MonoBehaviour {

	public GameObject Img_Up;
	public GameObject Img_Down;

	public GameObject MovingSlide;

	public GameObject BT_function;
	public GameObject BT_message;
	public GameObject BT_Home;

	private bool isBoardShow = false;
	/// <summary>
	/// Cleared only by the MovingSlide tween's completion; the three button tweens share its
	/// duration, so they finish at the same moment.
	/// </summary>
	private bool isMoving = false;
	// Use this for initialization
	void Start () {
		HideBoard ();
	}

	public void ClickUpAndDown() {
		if(!isMoving){
			if(isBoardShow){
				HideBoard();
			}
			else if(!isBoardShow){
				ShowBoard();
			}
		}
	}

	public void ShowBoard() {
		isBoardShow = true;
		isMoving = true;
		Img_Up.SetActive (false);
		Img_Down.SetActive (true);

		HOTween.To(MovingSlide.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0, 130, 0)).Ease(EaseType.Linear).OnComplete(TweenComplete));
	
		// Showing lifts the buttons 140 units (y 45 to 185, and 130 to 270 for Home) while the
		// slide itself rises 130.
		HOTween.To(BT_function.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(50, 185, -4)).Ease(EaseType.Linear));
		HOTween.To(BT_message.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(-108.7623f, 185, -4)).Ease(EaseType.Linear));
		HOTween.To(BT_Home.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(43, 270, -4)).Ease(EaseType.Linear));
	}

	public void HideBoard() {
		isBoardShow = false;
		isMoving = true;
		Img_Up.SetActive (true);
		Img_Down.SetActive (false);

		HOTween.To(MovingSlide.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).Ease(EaseType.Linear).OnComplete(TweenComplete));
		
		HOTween.To(BT_function.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(50, 45, -4)).Ease(EaseType.Linear));
		HOTween.To(BT_message.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(-108.7623f, 45, -4)).Ease(EaseType.Linear));
		HOTween.To(BT_Home.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(43, 130, -4)).Ease(EaseType.Linear));
	}

	public void TweenComplete() {
		isMoving = false;
	}
}
