/*
 * Shows a key-received popup on the world map. The panel is parked off-screen at x -900 and a
 * coroutine plays a timed sequence: the current key box is hidden, a key rises out of it and flies
 * to one of three lock slots, an unlock effect plays, and then the main panel slides in. Closing
 * jumps the panel to x 900, hides the root, posts a Facebook feed when the share conditions hold,
 * and invokes the stored callback. The PP_ChapterMover.AddTouch call made on show is matched by
 * RemoveTouch on close.
 */
using UnityEngine;

using System.Collections;

public class PP_Popup_KeyReceived : MonoBehaviour
{
	public delegate void PP_CallBackDelegate();
	public PP_CallBackDelegate mPP_CallBackDelegate;

	public GameObject Switch;
	public GameObject Main;
	public GameObject check_1;
	
	public GameObject PlayEffect;
	public KeyboxManager mKeyboxManager;
	public PP_LockedManager mPP_LockedManager;
	
	public GameObject ani_getKey;
	public GameObject ani_keyBox;
	public GameObject ani_keyBoxLighting0001_0;	
	public GameObject txt_youGotaKey;
	
	public GameObject key_lock001;
	public GameObject key_lock002;
	public GameObject key_lock003;
	public GameObject ani_unlock;
	
	
	public tk2dTextMesh btnOK_Text;
	
	public bool isFacebookAPI;
	
	/// <summary>
	/// Pressing A replays the full animated sequence. It skips the analytics log and keeps whatever
	/// callback is already stored.
	/// </summary>
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.A))
		{
			PP_ChapterMover.AddTouch(this.gameObject.name);
			Main.transform.localPosition = new Vector3(-900, 0, 0);
			Switch.SetActive(true);
			
			StartCoroutine("ShowPopup_Coroutine");
		}
	}
	
	
	/// <summary>
	/// The callback is kept and only runs after ClosePopup. Guests get a CONTINUE label here;
	/// Click_Continue then turns sharing off for them.
	/// </summary>
	public void ShowPopup(PP_CallBackDelegate _mPP_CallBackDelegate)
	{
		DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_KeyReceived);
		PP_ChapterMover.AddTouch(this.gameObject.name);
		mPP_CallBackDelegate = _mPP_CallBackDelegate;
		Main.transform.localPosition = new Vector3(-900, 0, 0);
		Switch.SetActive(true);
		
		PP_GamePlay.RefreshAllSceneText(this.gameObject);
		
		if(SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest)
		{
			btnOK_Text.text = "CONTINUE";
		}
				
		StartCoroutine("ShowPopup_Coroutine");
	}
	
	/// <summary>
	/// The waits add up to 0.5 + 0.3 + 1.0 + 0.5 + 1.0 + 0.5 + 0.3 seconds, so the panel starts
	/// sliding in about 4.1 seconds after the call.
	/// </summary>
	IEnumerator ShowPopup_Coroutine()
	{
		
		yield return new WaitForSeconds(.5f);
		
		PlayEffect.SetActive(true);
		
		
		// The stored lock value is treated as one-based, so subtracting 1 gives the array index.
		// For example, a stored 2 picks the second key box.
		GameObject keyBox = mKeyboxManager.GetKeybox()[System.Convert.ToInt32(PP_PreferenceManager.GetCheckKeyBoxLock()) - 1];
		keyBox.GetComponent<MeshRenderer>().enabled = false;
		
		ani_keyBox.SetActive(true);
		// The animated box is placed exactly where the real box was, so swapping the two is
		// seamless.
		ani_keyBox.transform.position = new Vector3(keyBox.transform.position.x, keyBox.transform.position.y, keyBox.transform.position.z);
		ani_keyBox.GetComponent<Animator>().Play("Anim_keyBox");
		
		
		yield return new WaitForSeconds(0.3f);		
				
		ani_keyBoxLighting0001_0.SetActive(true);
		
		ani_getKey.SetActive(true);
		ani_getKey.transform.localScale = new Vector3(0.3f,0.3f,0.3f);
		// The key starts at 0.3 scale, 30 units above the box. The next tween lifts it a further
		// 60, so it ends 90 units above the box.
		ani_getKey.transform.position = new Vector3(ani_keyBox.transform.position.x, ani_keyBox.transform.position.y + 30, ani_getKey.transform.position.z);
		
		Holoville.HOTween.HOTween.To(ani_getKey.transform, 0.3f, new Holoville.HOTween.TweenParms().Prop("position", new Vector3(ani_getKey.transform.position.x, (ani_getKey.transform.position.y + 60), ani_getKey.transform.position.z) ).Ease ( Holoville.HOTween.EaseType.Linear ));

		
		yield return new WaitForSeconds(1.0f);
		
		// The key then moves to local (0, 55) at full scale, near the popup's centre.
		Holoville.HOTween.HOTween.To(ani_getKey.transform, 0.5f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(0, 55, ani_getKey.transform.localPosition.z) ).Prop("localScale", new Vector3(1,1,1) ).Ease ( Holoville.HOTween.EaseType.Linear ));

		
		yield return new WaitForSeconds(0.5f);
		
		txt_youGotaKey.SetActive(true);
		
		
		yield return new WaitForSeconds(1.0f);
		
		txt_youGotaKey.SetActive(false);
		
		
		// The show flags pick the target slot: only key 1 shown means slot 1, keys 1 and 2 shown
		// means slot 2, and all three means slot 3. Any other combination matches no branch, and
		// the key stays where it is.
		if(mPP_LockedManager.isShowKey_1 == true && mPP_LockedManager.isShowKey_2 == false && mPP_LockedManager.isShowKey_3 == false)
		{					
			Holoville.HOTween.HOTween.To(ani_getKey.transform, 0.5f, new Holoville.HOTween.TweenParms().Prop("position", new Vector3(key_lock001.transform.position.x, key_lock001.transform.position.y, ani_getKey.transform.position.z) ).Prop("localScale", new Vector3(0.26f,0.26f,0.26f) ).Ease ( Holoville.HOTween.EaseType.Linear ));
		}
		else if(mPP_LockedManager.isShowKey_1 == true && mPP_LockedManager.isShowKey_2 == true && mPP_LockedManager.isShowKey_3 == false)
		{
			Holoville.HOTween.HOTween.To(ani_getKey.transform, 0.5f, new Holoville.HOTween.TweenParms().Prop("position", new Vector3(key_lock002.transform.position.x, key_lock002.transform.position.y, ani_getKey.transform.position.z) ).Prop("localScale", new Vector3(0.26f,0.26f,0.26f) ).Ease ( Holoville.HOTween.EaseType.Linear ));
		}
		else if(mPP_LockedManager.isShowKey_1 == true && mPP_LockedManager.isShowKey_2 == true && mPP_LockedManager.isShowKey_3 == true)
		{
			Holoville.HOTween.HOTween.To(ani_getKey.transform, 0.5f, new Holoville.HOTween.TweenParms().Prop("position", new Vector3(key_lock003.transform.position.x, key_lock003.transform.position.y, ani_getKey.transform.position.z) ).Prop("localScale", new Vector3(0.26f,0.26f,0.26f) ).Ease ( Holoville.HOTween.EaseType.Linear ));
		}
		
		PP_SoundManager.PlaySound_KeyWing();
		
		
		yield return new WaitForSeconds(0.5f);
		
		ani_unlock.SetActive(true);
		
		// These are the same three flag tests as above. The unlock effect sits 13 units right of
		// the chosen slot, and SetKeyView marks that slot. If no branch matches, the effect stays
		// active at its old position and no slot is set.
		if(mPP_LockedManager.isShowKey_1 == true && mPP_LockedManager.isShowKey_2 == false && mPP_LockedManager.isShowKey_3 == false)
		{
			ani_unlock.transform.position = new Vector3(key_lock001.transform.position.x + 13, key_lock001.transform.position.y, ani_unlock.transform.position.z);
			ani_unlock.GetComponent<Animator>().Play("Anim_unlock");
			mPP_LockedManager.SetKeyView(1, true);
		}
		else if(mPP_LockedManager.isShowKey_1 == true && mPP_LockedManager.isShowKey_2 == true && mPP_LockedManager.isShowKey_3 == false)
		{
			ani_unlock.transform.position = new Vector3(key_lock002.transform.position.x + 13, key_lock002.transform.position.y, ani_unlock.transform.position.z);
			ani_unlock.GetComponent<Animator>().Play("Anim_unlock");
			mPP_LockedManager.SetKeyView(2, true);
		}
		else if(mPP_LockedManager.isShowKey_1 == true && mPP_LockedManager.isShowKey_2 == true && mPP_LockedManager.isShowKey_3 == true)
		{
			ani_unlock.transform.position = new Vector3(key_lock003.transform.position.x + 13, key_lock003.transform.position.y, ani_unlock.transform.position.z);
			ani_unlock.GetComponent<Animator>().Play("Anim_unlock");
			mPP_LockedManager.SetKeyView(3, true);
		}
		
		
		ani_keyBox.SetActive(false);
		
		if(keyBox != null)
		{
			keyBox.SetActive(false);
		}		
		
		ani_getKey.SetActive(false);
		
		
		yield return new WaitForSeconds(0.3f);
		
		ani_unlock.SetActive(false);
		
		// The panel slides from x -900 to 0 with EaseOutBack over StaticSet.PopUpOpenTime.
		// ShowTweenComplete does nothing.
		Main.SetActive(true);
		Holoville.HOTween.HOTween.To(Main.transform, StaticSet.PopUpOpenTime, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(0, 0, 0) ).Ease ( Holoville.HOTween.EaseType.EaseOutBack ).OnComplete(ShowTweenComplete) );
	}
	
	/// <summary>
	/// This overload shows the panel at once, without the key animation. It clears the callback, so
	/// closing invokes nothing.
	/// </summary>
	public void ShowPopup()
	{
		DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Show(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_KeyReceived);
		
		PP_ChapterMover.AddTouch(this.gameObject.name);
		
		if(SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest)
		{
			btnOK_Text.text = "CONTINUE";
		}
		
		mPP_CallBackDelegate = null;
		
		Main.transform.localPosition = new Vector3(-900, 0, 0);
		Switch.SetActive(true);
		
		PP_GamePlay.RefreshAllSceneText(this.gameObject);
		
		Holoville.HOTween.HOTween.To(Main.transform, StaticSet.PopUpOpenTime, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(0, 0, 0) ).Ease ( Holoville.HOTween.EaseType.EaseOutBack ).OnComplete(ShowTweenComplete) );
	}
	
	
	void ShowTweenComplete()
	{
		
	}
	
	
	/// <summary>
	/// There is no close tween. The panel jumps to x 900 and the completion step runs immediately.
	/// </summary>
	public void ClosePopup()
	{
		DorteRiaAnalytics.Instance.InsertLog_UX_PopUp_Close(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_KeyReceived);
		
		PP_ChapterMover.RemoveTouch(this.gameObject.name);
		
		Main.transform.localPosition = new Vector3(900, 0, 0);
		
		CloseTweenComplete();
	}
	
	
	/// <summary>
	/// The order is: hide the root, then maybe share, then run the callback. The share request is
	/// made before any follow-up flow starts.
	/// </summary>
	void CloseTweenComplete()
	{
		Switch.SetActive(false);
		
		if(isFacebookAPI == true)
		{
			if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) 
			{
				
				if(check_1.activeSelf == true)
				{
					// This looks up an object named FacebookManager by name. It only runs on
					// Android or iPhone, when sharing is enabled and the share check is on.
					GameObject.Find("FacebookManager").GetComponent<FacebookManager>().Feed_FreeCoin_GetKey();
				}
			}
		}
						
		if(mPP_CallBackDelegate != null)
		{
			mPP_CallBackDelegate();
		}
	}
	
	
	
	/// <summary>
	/// Toggles the share check. When the check is on the button reads SHARE; when it is off the
	/// button reads CONTINUE.
	/// </summary>
	public void Click_Check()
	{
		if(check_1.activeSelf == true)
		{
			btnOK_Text.text = "CONTINUE";
			check_1.SetActive(false);
		}
		else if(check_1.activeSelf == false)
		{
			btnOK_Text.text = "SHARE";
			check_1.SetActive(true);
		}
	}
	
	/// <summary>
	/// Closing this way always turns sharing off, whatever the check shows.
	/// </summary>
	public void Click_Close()
	{
		isFacebookAPI = false;
		
		ClosePopup();
	}
	
	/// <summary>
	/// Guests never share, and Facebook users share only if check_1 is on. In any other state,
	/// isFacebookAPI keeps its previous value. The click is logged after ClosePopup, so the
	/// callback has already run by then.
	/// </summary>
	public void Click_Continue()
	{
		if(SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest)
		{
			isFacebookAPI = false;
		}
		else if(SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook)
		{
			isFacebookAPI = true;
		}
		
		ClosePopup();
		
		DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_WorldMap, DorteRiaAnalytics.EventPopUp_KeyReceived, DorteRiaAnalytics.EventButton_Share);
	}
}
