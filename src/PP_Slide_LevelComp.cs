/*
 * Shows the level-complete slide with zero to three filled stars, fireworks and a counting score.
 * Either ShowPopup hides the fireworks, sets the stars from the score manager, parks Main at x =
 * 900 and tweens it to 0. When that tween ends, a coroutine starts the fireworks and counts the
 * score label up over about two seconds. The overload with a callback also plays the success sound
 * and keeps the delegate. ClosePopup invokes that delegate after snapping Main to -900 and hiding
 * Switch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween; 

public class PP_Slide_LevelComp : MonoBehaviour
{	
	#region Delegate_CallBack
    public delegate void PP_CallBackDelegate();
    /// <summary>
    /// Set by the overload that takes a parameter, cleared by the parameterless one, and run only
    /// from CloseTweenComplete.
    /// </summary>
    public PP_CallBackDelegate mPP_CallBackDelegate;
	#endregion

	public GameObject Img_star01_empty;
	public GameObject Img_star02_empty;
	public GameObject Img_star03_empty;

	public GameObject Img_star01_full;
	public GameObject Img_star02_full;
	public GameObject Img_star03_full;
	
	public tk2dTextMesh Label_Score;
	
	public PP_GameScoreManager mPP_GameScoreManager;
	
	public Animator LevelCompleteScoreAnim;

	public GameObject Ani_fireWork_1;
	public GameObject Ani_fireWork_2;
	public GameObject Ani_fireWork_3;
	public GameObject Ani_fireWork_4;
	public GameObject Ani_fireWork_5;

	public GameObject Main; 
	public GameObject Switch; 

	#region unity_Functions	
	void Start () {
	
	}
	
	/// <summary>
	/// Blanks the score label so nothing shows until the count-up writes "0".
	/// </summary>
	public void Managed_Start()
	{
		Label_Score.text = string.Empty;	
	}
		
	// Update is called once per frame
	void Update () {	}
	#endregion

	/// <summary>
	/// Portrait gives scale 1 and either landscape gives 0.8; other orientations keep the current
	/// scale.
	/// </summary>
	public void BroadcastMessage_ChangeOrientation()
	{
		if(OrientationManager.currentOrientation == ScreenOrientation.Portrait)
        {
			gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}else if(OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft
		|| OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight)
		{
			gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		}
	}

	#region Show_Popup
    public void ShowPopup(PP_CallBackDelegate _mPP_CallBackDelegate)
	{
		Ani_fireWork_1.SetActive(false);
		Ani_fireWork_2.SetActive(false);
		Ani_fireWork_3.SetActive(false);
		Ani_fireWork_4.SetActive(false);
		Ani_fireWork_5.SetActive(false);
				
		PP_SoundManager.PlaySound_GameSuccess();
			
		// Each comparison calls GetFlowrCountOfScore again. The empty stars stay on in every
		// branch, and the full ones cover them from the left, so a count of 2 lights stars 1 and
		// 2. A value outside 0 to 3 matches no branch and leaves the stars as the last showing set
		// them.
		if(mPP_GameScoreManager.GetFlowrCountOfScore() == 0)
		{
			Img_star01_full.SetActive(false);
			Img_star02_full.SetActive(false);
			Img_star03_full.SetActive(false);
			
			Img_star01_empty.SetActive(true);
			Img_star02_empty.SetActive(true);
			Img_star03_empty.SetActive(true);
		}
		else if(mPP_GameScoreManager.GetFlowrCountOfScore() == 1)
		{
			Img_star01_full.SetActive(true);
			Img_star02_full.SetActive(false);
			Img_star03_full.SetActive(false);
			
			Img_star01_empty.SetActive(true);
			Img_star02_empty.SetActive(true);
			Img_star03_empty.SetActive(true);
		}
		else if(mPP_GameScoreManager.GetFlowrCountOfScore() == 2)
		{
			Img_star01_full.SetActive(true);
			Img_star02_full.SetActive(true);
			Img_star03_full.SetActive(false);
			
			Img_star01_empty.SetActive(true);
			Img_star02_empty.SetActive(true);
			Img_star03_empty.SetActive(true);
		}
		else if(mPP_GameScoreManager.GetFlowrCountOfScore() == 3)
		{
			Img_star01_full.SetActive(true);
			Img_star02_full.SetActive(true);
			Img_star03_full.SetActive(true);
			
			Img_star01_empty.SetActive(true);
			Img_star02_empty.SetActive(true);
			Img_star03_empty.SetActive(true);
		}
			
		mPP_CallBackDelegate = _mPP_CallBackDelegate;
        Main.transform.localPosition = new Vector3(900.0f, 0.0f, 0.0f);
        Switch.SetActive(true);

		// The count-up and the fireworks wait for this tween to finish, through TweenComplete.
		HOTween.To(Main.transform, StaticSet.PopUpOpenTime, 
			new TweenParms().Prop("localPosition", new Vector3(0.0f, 0.0f, 0.0f)).
			Ease(EaseType.EaseOutBack).OnComplete(TweenComplete) );
        
		DorteRiaAnalytics.Instance.InsertLog_UX_Slide_Show(
			DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventSlide_LevelComplete);
	}
	
    /// <summary>
    /// Starts five firework animations 0.5 s apart, so the fifth begins 2 s after the first. Each
    /// object is activated before its Animator plays, because both show methods leave them
    /// inactive.
    /// </summary>
    public IEnumerator StartFireWorks()
    {
    	Ani_fireWork_1.SetActive(true);
    	Ani_fireWork_1.GetComponent<Animator>().Play("ani_fireWork");
    	
    	yield return new WaitForSeconds(0.5f);
    	
    	Ani_fireWork_2.SetActive(true);
    	Ani_fireWork_2.GetComponent<Animator>().Play("ani_fireWork");
    	
    	yield return new WaitForSeconds(0.5f);
    	
    	Ani_fireWork_3.SetActive(true);
    	Ani_fireWork_3.GetComponent<Animator>().Play("ani_fireWork");

    	yield return new WaitForSeconds(0.5f);
    	
    	Ani_fireWork_4.SetActive(true);
    	Ani_fireWork_4.GetComponent<Animator>().Play("ani_fireWork");
    	
		yield return new WaitForSeconds(0.5f);
    	
    	Ani_fireWork_5.SetActive(true);
    	Ani_fireWork_5.GetComponent<Animator>().Play("ani_fireWork");
    	
    	
    }
      
      
    /// <summary>
    /// Works like the overload above, except that it plays no sound and clears the callback, so
    /// closing invokes nothing.
    /// </summary>
    public void ShowPopup()
	{
		Ani_fireWork_1.SetActive(false);
		Ani_fireWork_2.SetActive(false);
		Ani_fireWork_3.SetActive(false);
		Ani_fireWork_4.SetActive(false);
		Ani_fireWork_5.SetActive(false);
		
		if(mPP_GameScoreManager.GetFlowrCountOfScore() == 0)
		{
			Img_star01_full.SetActive(false);
			Img_star02_full.SetActive(false);
			Img_star03_full.SetActive(false);
			
			Img_star01_empty.SetActive(true);
			Img_star02_empty.SetActive(true);
			Img_star03_empty.SetActive(true);
		}
		else if(mPP_GameScoreManager.GetFlowrCountOfScore() == 1)
		{
			Img_star01_full.SetActive(true);
			Img_star02_full.SetActive(false);
			Img_star03_full.SetActive(false);
			
			Img_star01_empty.SetActive(true);
			Img_star02_empty.SetActive(true);
			Img_star03_empty.SetActive(true);
		}
		else if(mPP_GameScoreManager.GetFlowrCountOfScore() == 2)
		{
			Img_star01_full.SetActive(true);
			Img_star02_full.SetActive(true);
			Img_star03_full.SetActive(false);
			
			Img_star01_empty.SetActive(true);
			Img_star02_empty.SetActive(true);
			Img_star03_empty.SetActive(true);
		}
		else if(mPP_GameScoreManager.GetFlowrCountOfScore() == 3)
		{
			Img_star01_full.SetActive(true);
			Img_star02_full.SetActive(true);
			Img_star03_full.SetActive(true);
			
			Img_star01_empty.SetActive(true);
			Img_star02_empty.SetActive(true);
			Img_star03_empty.SetActive(true);
		}
			
		mPP_CallBackDelegate = null;
        Main.transform.localPosition = new Vector3(900.0f, 0.0f, 0.0f);
        Switch.SetActive(true);

		HOTween.To(Main.transform, StaticSet.PopUpOpenTime, 
			new TweenParms().Prop("localPosition", new Vector3(0.0f, 0.0f, 0.0f)).
			Ease(EaseType.EaseOutBack).OnComplete(TweenComplete) );
        
		DorteRiaAnalytics.Instance.InsertLog_UX_Slide_Show(
			DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventSlide_LevelComplete);
	}
	#endregion

	void TweenComplete()
	{
		StartCoroutine("TweenComplete_Coroutine");
	}
	
	IEnumerator TweenComplete_Coroutine()
	{
		// The fireworks run alongside the count-up, not before it, because this coroutine does not
		// wait on them.
		StartCoroutine("StartFireWorks");
		
		Label_Score.text = "0";
		
		LevelCompleteScoreAnim.Play("Anim_LevelCompleteScore");
		
		// Forty steps of 0.05 s take about 2 s. Step i shows (int)(CurrentScore / 40 × (i + 1)),
		// so a score of 1000 shows 25, 50 and so on up to 1000.
		for(int i = 0; i < 40; i++)
		{
			yield return new WaitForSeconds(0.05f);
			
			Label_Score.text = PP_Utils.AddComma( ((int)(((float)mPP_GameScoreManager.CurrentScore / 40.0f) * (i + 1))).ToString() );
		}		
		
		// Writes the exact score after the loop, because each step truncates a float product; for
		// example, a score of 999 gives (int)24.975 = 24 on the first step.
		Label_Score.text = PP_Utils.AddComma(mPP_GameScoreManager.CurrentScore.ToString());		
		
		// Switches back to the idle animation once the count is final.
		LevelCompleteScoreAnim.Play("Anim_LevelCompleteIdle");
	}

	#region Close_Popup
	public void ClosePopup()
	{		
		Main.transform.localPosition = new Vector3(-900.0f, 0.0f, 0.0f);
		// No closing tween runs; Main jumps to -900 and the callback runs within this same call.
		CloseTweenComplete();
		
		DorteRiaAnalytics.Instance.InsertLog_UX_Slide_Close(
			DorteRiaAnalytics.EventScene_GamePlay, DorteRiaAnalytics.EventSlide_LevelComplete);
	}
		
	void CloseTweenComplete()
	{
		Switch.SetActive(false);	
		
        if (mPP_CallBackDelegate != null)
        {
            mPP_CallBackDelegate();
        }		
	}
	#endregion


	public void Click_GotoStore()
	{
	}
}
