/*
 * Runs a prize-wheel popup. When opened, it slides in and fills its wheel slots from the reward
 * list in the shared game data. The player can spin once for free when the daily flag is "1", and
 * otherwise for 2 jewels. A spin locks the buttons and sends a request whose reply arrives by name
 * in PlaySpin_NetworkComplete. The wheel then turns in 45-degree tweens chained through
 * OnComplete, for a step count set by the reply's reward index. At the end, the prize is shown and
 * lives or items are granted locally, then StopTimer unlocks the buttons, swaps in any new reward
 * list and refills the wheel.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using GAF;
using GAF.Core;
using GAFInternal.Core;

public class Popup_MagicSpin : MonoBehaviour
{
	/// <summary>
	/// Signature of the callback that runs once the popup has finished closing.
	/// </summary>
	public delegate void PP_CallBackDelegate();
	public enum FSMStateType
	{
		None,
		Idle,
		Spin,
	}
	
	public PP_CallBackDelegate		mPP_CallBackDelegate;
	/// <summary>
	/// Static, so one value is shared by all instances and can be read without a reference: None
	/// while closed, Idle while open and waiting, and Spin from the spin press until StopTimer
	/// ends.
	/// </summary>
	public static FSMStateType		FSMState = FSMStateType.None;
	
	public GameObject	Switch;
	public GameObject	Main;
	public GameObject	Btn_spin_cash;
	public GameObject	Btn_spin_free;
	public GameObject	Btn_spin_cashGrey;
	public GameObject	Btn_spin_freeGrey;
	public Transform	Spin;
	/// <summary>
	/// Wheel slot holders; slot i receives the prize for reward entry i, so this array needs at
	/// least as many entries as the reward list.
	/// </summary>
	public Transform[]	Rewards;
	
	public GameObject	Coin_1;
	public GameObject	Coin_2;
	public GameObject	Coin_3;
	public GameObject	Heart_1;
	public GameObject	Heart_2;
	public GameObject	Heart_3;
	public GameObject	Jewel_1;
	public GameObject	Jewel_2;
	public GameObject	Jewel_3;
	

	public GameObject Hammer;
	public GameObject Swap;
	public GameObject Wand;
	
	public Animator		PinAnimator;
	public GAFMovieClip SpinEffect;
	public GAFMovieClip LastEffect;
	
	public BoxCollider	Btn_spin_free_BoxCollider;
	public BoxCollider	Btn_spin_cash_BoxCollider;
	public BoxCollider	Btn_Close_BoxCollider;
	public Transform	ShowPos;
	
	public PP_UI_Ruby			mGemBox;
	public PP_UI_Coin			mCoinBox;
	public HeartManager			mHeartManager;
	
	/// <summary>
	/// spinCount counts the 45-degree steps taken in the current spin, and spinTime is each step's
	/// duration, reset to 0.1s per spin.
	/// </summary>
	private int spinCount = 0;
	private float	spinTime = 0.1f;
	private Tweener spinTweener = null;
	/// <summary>
	/// addCount and reward_idx both hold the reply's reward index: addCount shortens the step count
	/// and reward_idx picks the prize.
	/// </summary>
	private int addCount;
	private int reward_idx;
	
	
	/// <summary>
	/// The list currently on the wheel; DAILYBONUSREWARDs_Next holds a list sent in the reply and
	/// is applied only in StopTimer, so the prize is looked up in the list the player actually
	/// spun.
	/// </summary>
	private PP_DAILYBONUSREWARD[] DAILYBONUSREWARDs;
	private PP_DAILYBONUSREWARD[] DAILYBONUSREWARDs_Next;
	
	//ui
	public PopUp_Ruby		mPopUp_Ruby;
	
	/// <summary>
	/// Opens with no close callback and clears both lists, so the wheel is always rebuilt from the
	/// shared game data; the free or paid button is chosen from the daily flag.
	/// </summary>
	public void ShowPopup_Force()
	{
		if(PP_GamePlayDatas.GAMEINFOs.dailyspin.Equals("1"))
		{
			SetFree();
		}
		else
		{
			SetPay();
		}
		
		DAILYBONUSREWARDs = null;
		DAILYBONUSREWARDs_Next = null;
		
		FSMState = FSMStateType.Idle;
		PP_SoundManager.PlaySound_PopUpOpenClose();
		PP_ChapterMover.AddTouch(gameObject.name);
		mPP_CallBackDelegate = null;

		if(DAILYBONUSREWARDs == null)
		{
			DAILYBONUSREWARDs = PP_GamePlayDatas.GAMEINFOs.DAILYCARDINFO.DAILYBONUSREWARDs;
		}
		
		SetItems();
		
		// Starts off screen to the left and springs to the centre over StaticSet.PopUpOpenTime.
		Main.transform.localPosition = new Vector3(-900.0f, 0.0f, 0.0f);
		Switch.SetActive(true);
		HOTween.To(Main.transform, StaticSet.PopUpOpenTime, new TweenParms().Prop("localPosition", new Vector3(0.0f, 0.0f, 0.0f)).Ease(EaseType.Spring));
	}
	
	/// <summary>
	/// Opens while keeping the given close callback; unlike ShowPopup_Force it leaves the button
	/// state and any list already loaded, so the shared data is read only when no list is held yet.
	/// </summary>
	public void ShowPopup(PP_CallBackDelegate _mPP_CallBackDelegate)
	{
		PP_SoundManager.PlaySound_PopUpOpenClose();
		PP_ChapterMover.AddTouch(gameObject.name);
		mPP_CallBackDelegate = _mPP_CallBackDelegate;
		FSMState = FSMStateType.Idle;
		
		if(DAILYBONUSREWARDs == null)
		{
			DAILYBONUSREWARDs = PP_GamePlayDatas.GAMEINFOs.DAILYCARDINFO.DAILYBONUSREWARDs;
		}
		
		SetItems();
		
		Main.transform.localPosition = new Vector3(-900.0f, 0.0f, 0.0f);
		Switch.SetActive(true);
		HOTween.To(Main.transform, StaticSet.PopUpOpenTime, new TweenParms().Prop("localPosition", new Vector3(0.0f, 0.0f, 0.0f)).Ease(EaseType.Spring));
	}
	
	/// <summary>
	/// Moves the panel off to the right and hides it at once, with no tween, then runs the close
	/// steps.
	/// </summary>
	public void ClosePopup()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		PP_SoundManager.PlaySound_PopUpOpenClose();
		Main.transform.localPosition = new Vector3(900.0f, 0.0f, 0.0f);
		CloseTweenComplete();
	}
	
	/// <summary>
	/// Removes the touch registration added on open, marks the popup closed, then calls the
	/// caller's callback if one was given.
	/// </summary>
	private void CloseTweenComplete()
	{
		Switch.SetActive(false);
		PP_ChapterMover.RemoveTouch(gameObject.name);
		FSMState = FSMStateType.None;
		if(mPP_CallBackDelegate != null)
		{
			mPP_CallBackDelegate();
		}
	}
	
	/// <summary>
	/// The free path needs no balance check; the paid path shows the jewel popup and stops when
	/// fewer than 2 jewels are held, before any state changes.
	/// </summary>
	public void PlaySpin()
	{
		if(PP_GamePlayDatas.GAMEINFOs.dailyspin.Equals("1"))
		{
			SetFreeGrey();
		}
		else
		{
			if(System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel) < 2)
			{
				ShowNeedJewelPopup();
				
				return;
			}
			
			SetPayGrey();
		}
		
		// Locks all three buttons until StopTimer so no second spin or close can start mid-spin;
		// SetItems here also snaps the wheel back to its start angle.
		FSMState = FSMStateType.Spin;
		Btn_spin_free_BoxCollider.enabled = false;
		Btn_spin_cash_BoxCollider.enabled = false;
		Btn_Close_BoxCollider.enabled = false;
		SetItems();
		// The reply returns by name to PlaySpin_NetworkComplete on this object; the request
		// carries the daily flag as it was, and only afterwards is the flag cleared or 2 jewels
		// taken locally for display.
		Protocol_Daily_Card.Request(PP_GamePlayDatas.GAMEINFOs.dailyspin, null, gameObject.name, "PlaySpin_NetworkComplete");
		
		if(PP_GamePlayDatas.GAMEINFOs.dailyspin.Equals("1"))
		{
			PP_GamePlayDatas.GAMEINFOs.dailyspin = "0";
		}
		else
		{
			PP_GamePlayDatas.GAMEINFOs.jewel = (System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel) - 2).ToString();
			mGemBox.ResetCount();
		}
	}

	private void ShowNeedJewelPopup()
	{
		mPopUp_Ruby.ShowPopUp();
	}
	
	/// <summary>
	/// The server's jewel and coin totals replace the local ones, so coin and jewel prizes are
	/// counted here rather than in ShowGetItem.
	/// </summary>
	public void PlaySpin_NetworkComplete(SOLITAIRE_Daily_Card xmlSOLITAIRE_Daily_Card)
	{
		Debug.Log(string.Format("response: rewardIndex : {0}",xmlSOLITAIRE_Daily_Card.DAILYBONUSINFO.reward_index));
		Debug.Log(string.Format("Pre: Jewel : {0}, Coin: {1}",PP_GamePlayDatas.GAMEINFOs.jewel,PP_GamePlayDatas.GAMEINFOs.coin));
		Debug.Log(string.Format("Result: Jewel : {0}, Coin: {1}",xmlSOLITAIRE_Daily_Card.jewel,xmlSOLITAIRE_Daily_Card.coin));
		spinCount = 0;
		spinTweener = null;

		PP_GamePlayDatas.GAMEINFOs.jewel = xmlSOLITAIRE_Daily_Card.jewel;
		mGemBox.ResetCount();
		PP_GamePlayDatas.GAMEINFOs.coin = xmlSOLITAIRE_Daily_Card.coin;
		
		// The reward index both picks the prize and sets the step count: the wheel takes 33 -
		// index steps, so index 3 gives 30 steps of 45 degrees, 1350 degrees in all.
		reward_idx = System.Convert.ToInt32(xmlSOLITAIRE_Daily_Card.DAILYBONUSINFO.reward_index);
		addCount = System.Convert.ToInt32(xmlSOLITAIRE_Daily_Card.DAILYBONUSINFO.reward_index);
		
		spinTime = 0.1f;
		PP_SoundManager.PlaySound_EFFECT_POPUP_0001();
		RotationSpin();
		
		// The new list goes into the shared data now but reaches the wheel only in StopTimer.
		if(xmlSOLITAIRE_Daily_Card.DAILYBONUSINFO.DAILYBONUSREWARDs != null)
		{
			DAILYBONUSREWARDs_Next = xmlSOLITAIRE_Daily_Card.DAILYBONUSINFO.DAILYBONUSREWARDs;
			PP_GamePlayDatas.GAMEINFOs.DAILYCARDINFO.DAILYBONUSREWARDs = xmlSOLITAIRE_Daily_Card.DAILYBONUSINFO.DAILYBONUSREWARDs;
		}
	}
	
	/// <summary>
	/// Waits half a second after the last step, then plays the end effect from frame 1 with a
	/// trigger on its final frame that calls LastEffectStop, and shows the prize.
	/// </summary>
	private	IEnumerator	ShowItemCoroutine()
	{
		yield return new WaitForSeconds(0.5f);
		
		LastEffect.gameObject.SetActive(true);
		LastEffect.removeAllTriggers();
		LastEffect.gotoAndPlay(1);
		LastEffect.addTrigger(LastEffectStop, (uint)LastEffect.getFramesCount() - 1);
		ShowGetItem();
	}
	
	/// <summary>
	/// Called once per step, first from the reply handler and then from each tween's OnComplete.
	/// With spinCount starting at 0, a step runs while spinCount &lt;= 32 - addCount, so the chain
	/// ends after 33 - addCount steps and starts the prize coroutine.
	/// </summary>
	private void RotationSpin()
	{
		if(spinCount > (32 - addCount))
		{
			StartCoroutine("ShowItemCoroutine");
		}
		else
		{
			spinCount++;
			
			PP_SoundManager.PlaySound_EFFECT_POPUP_0003();
			// The pin animation and the spin effect restart from the beginning on every step;
			// EffectStop hides the effect at its last frame.
			PinAnimator.Play("Play", -1, 0);

			SpinEffect.gameObject.SetActive(true);
			SpinEffect.removeAllTriggers();
			SpinEffect.addTrigger(EffectStop, (uint)SpinEffect.getFramesCount() - 1);
			SpinEffect.gotoAndPlay(1);
			
			if(spinTweener != null)
			{
				spinTweener.Kill();
			}
			
			spinTweener = null;	
			
			// Steps 1 to 20 last 0.1s, and from step 21 each is 0.02s longer; a 30-step spin
			// therefore ends with steps of 0.12s up to 0.30s, slowing the wheel.
			if(spinCount > 20)
			{
				spinTime += 0.02f;
			}
			
			// Each tween turns the wheel 45 degrees backwards from its current angle.
			spinTweener = HOTween.To(Spin, spinTime, new TweenParms().Prop("localEulerAngles", new Vector3(0.0f, 0.0f, Spin.localEulerAngles.z - 45.0f)).Ease(EaseType.Linear).OnComplete(RotationSpin));
		}
	}
	
	/// <summary>
	/// Runs at the end effect's last frame: it freezes the effect and defers the reset by 0.05s.
	/// </summary>
	private void	LastEffectStop(IGAFMovieClip obj)
	{
		LastEffect.pause();
		
		StartCoroutine("StopTimer");
	}
	
	private IEnumerator StopTimer()
	{
		yield return new WaitForSeconds(0.05f);
		
		// Destroy is deferred to the end of the frame, so removing children while counting up does
		// not shift the indices.
		for(int i = 0; i < ShowPos.transform.childCount; ++i)
		{
			Destroy(ShowPos.transform.GetChild(i).gameObject);
		}
		
		Btn_spin_free_BoxCollider.enabled = true;
		Btn_spin_cash_BoxCollider.enabled = true;
		Btn_Close_BoxCollider.enabled = true;
		mCoinBox.ResetCount();
		
		LastEffect.gameObject.SetActive(false);
		// After any spin the daily flag is "0", so the paid button is shown.
		SetPay();
		
		// Only now does the list sent in the reply replace the displayed one, and SetItems
		// rebuilds the slots from it.
		if(DAILYBONUSREWARDs_Next != null)
		{
			DAILYBONUSREWARDs = DAILYBONUSREWARDs_Next;
		}
		
		FSMState = FSMStateType.Idle;
		
		SetItems();
	}
	
	/// <summary>
	/// Finds the first entry whose rid equals the reward index and copies its prefab under ShowPos
	/// with an "x" amount label. Lives and items are granted here; coins and jewels are not, since
	/// the reply's totals already include them.
	/// </summary>
	private void ShowGetItem()
	{
		PP_SoundManager.PlaySound_EFFECT_POPUP_0002();
		if(DAILYBONUSREWARDs != null)
		{
			for(int i=0; i<DAILYBONUSREWARDs.Length; i++)
			{
				PP_DAILYBONUSREWARD reward = DAILYBONUSREWARDs[i];
				
				if(System.Convert.ToInt32(reward.rid) == reward_idx)
				{
					GameObject item = null;
					GameObject originalItem = null;
					if(reward.r_type.Equals("coin"))
					{
						item = (GameObject)Instantiate(Coin_1);
						originalItem = Coin_1;
					}
					else if(reward.r_type.Equals("life"))
					{
						item = (GameObject)Instantiate(Heart_1);
						originalItem = Heart_1;
						
						// Adds one heart per unit of r_amount, e.g. 3 calls for an amount of "3".
						for(int j=0; j<System.Convert.ToInt32(reward.r_amount); j++)
						{
							mHeartManager.AddHeart();
						}
					}
					else if(reward.r_type.Equals("item"))
					{
						// Item rewards map r_index "5", "6" and "7" to ITEMs slots 4, 5 and 6,
						// adding r_amount to the stored leftCount string; any other index shows
						// and grants nothing.
						if(reward.r_index.Equals("5"))
						{
							item = (GameObject)Instantiate(Hammer);
							originalItem = Hammer;
							PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs[4].leftCount = (
							                                                    System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs[4].leftCount) +
							                                                    System.Convert.ToInt32(reward.r_amount)).ToString();
						}
						else if(reward.r_index.Equals("6"))
						{
							item = (GameObject)Instantiate(Wand);
							originalItem = Wand;
							PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs[5].leftCount = (
							                                                    System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs[5].leftCount) +
							                                                    System.Convert.ToInt32(reward.r_amount)).ToString();
						}
						else if(reward.r_index.Equals("7"))
						{
							item = (GameObject)Instantiate(Swap);
							originalItem = Swap;
							PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs[6].leftCount = (
							                                                    System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs[6].leftCount) +
							                                                    System.Convert.ToInt32(reward.r_amount)).ToString();
						}
					}
					else if(reward.r_type.Equals("jewel"))
					{
						item = (GameObject)Instantiate(Jewel_1);
						originalItem = Jewel_1;
					}
					
					if(item != null)
					{
						item.SetActive(true);
						item.transform.parent = ShowPos;
						item.transform.localPosition = originalItem.transform.localPosition;
						item.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
						item.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
						for(int j=0; j<item.transform.childCount; j++)
						{
							if(item.transform.GetChild(j).gameObject.name.Equals("Label_Title"))
							{
								item.transform.GetChild(j).GetComponent<tk2dTextMesh>().text = "x" + reward.r_amount;
								break;
							}
						}
					}
					
					break;
				}
			}
		}
		
		// The show animation plays even when no entry matched or its type is unknown.
		ShowPos.GetComponent<Animator>().Play("ShowPosAnim");
	}

	private void EffectStop(IGAFMovieClip obj)
	{
		SpinEffect.pause();
		
		SpinEffect.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Each of the four button setters shows exactly one of the four button objects.
	/// </summary>
	public void SetFree()
	{
		Btn_spin_free.SetActive(true);
		Btn_spin_cash.SetActive(false);
		Btn_spin_cashGrey.SetActive(false);
		Btn_spin_freeGrey.SetActive(false);
	}
	
	public void SetPay()
	{
		Btn_spin_free.SetActive(false);
		Btn_spin_cash.SetActive(true);
		Btn_spin_cashGrey.SetActive(false);
		Btn_spin_freeGrey.SetActive(false);
	}
	
	public void SetFreeGrey()
	{
		Btn_spin_free.SetActive(false);
		Btn_spin_cash.SetActive(false);
		Btn_spin_cashGrey.SetActive(false);
		Btn_spin_freeGrey.SetActive(true);
	}

	public void SetPayGrey()
	{
		Btn_spin_free.SetActive(false);
		Btn_spin_cash.SetActive(false);
		Btn_spin_cashGrey.SetActive(true);
		Btn_spin_freeGrey.SetActive(false);
	}
	/// <summary>
	/// Resets the wheel to 337.5 degrees, then fills one slot per reward entry; with no list
	/// loaded, only the angle changes.
	/// </summary>
	private void SetItems()
	{
		Spin.localEulerAngles = new Vector3(0.0f, 0.0f, 337.5f);
		string log = string.Empty;
		if(DAILYBONUSREWARDs != null)
		{
			for(int i=0; i<DAILYBONUSREWARDs.Length; i++)
			{
				PP_DAILYBONUSREWARD reward = DAILYBONUSREWARDs[i];
				SetItems_Spec(i, reward);
				
				log += string.Format("id: {0} type: {1} amount: {2} index: {3}\n"
				                      , reward.rid, reward.r_type, reward.r_amount, reward.rid);
			}
		}
		
		Debug.Log(log);
	}
	
	/// <summary>
	/// Builds the prefab copy for a reward type; the slot's old contents are destroyed only when a
	/// copy was made, so an unknown type keeps whatever the slot already held.
	/// </summary>
	private void SetItems_Spec(int num, PP_DAILYBONUSREWARD reward)
	{
		Transform targetTransform = Rewards[num];
		GameObject item = null;
		GameObject originalItem = null;
		
		if(reward.r_type.Equals("coin"))
		{
			item = (GameObject)Instantiate(Coin_1);
			originalItem = Coin_1;
		}
		else if(reward.r_type.Equals("life"))
		{
			item = (GameObject)Instantiate(Heart_1);
			originalItem = Heart_1;
		}
		else if(reward.r_type.Equals("item"))
		{
			if(reward.r_index.Equals("5"))
			{
				item = (GameObject)Instantiate(Hammer);
				originalItem = Hammer;
			}
			else if(reward.r_index.Equals("6"))
			{
				item = (GameObject)Instantiate(Wand);
				originalItem = Wand;
			}
			else if(reward.r_index.Equals("7"))
			{
				item = (GameObject)Instantiate(Swap);
				originalItem = Swap;
			}
		}
		else if(reward.r_type.Equals("jewel"))
		{
			item = (GameObject)Instantiate(Jewel_1);
			originalItem = Jewel_1;
		}
		
		if(item != null)
		{
			for(int i = 0; i < targetTransform.childCount; ++i)
			{
				Destroy(targetTransform.GetChild(i).gameObject);
			}
			
			item.SetActive(true);
			item.transform.parent = targetTransform;
			// The copy keeps the template's local position inside its new slot, with scale 1 and
			// no local rotation.
			item.transform.localPosition = originalItem.transform.localPosition;
			item.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			item.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
			for(int i=0; i<item.transform.childCount; i++)
			{
				
				// Only the first child named Label_Title gets the amount text.
				if(item.transform.GetChild(i).gameObject.name.Equals("Label_Title"))
				{
					item.transform.GetChild(i).GetComponent<tk2dTextMesh>().text = "x" + reward.r_amount;
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Landscape shrinks the panel to 80 percent; any other orientation leaves the scale as it was.
	/// </summary>
	public void BroadcastMessage_ChangeOrientation()
	{	
		if(OrientationManager.currentOrientation == ScreenOrientation.Portrait)
		{
			Main.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}
		else if(OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft || OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight)
		{
			Main.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
		}
	}

}
