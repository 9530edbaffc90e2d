/*
 * Event popup that opens only when IsEventTime allows it. Before calling the base ShowPopup, it
 * restarts a coroutine that ticks once per second for as long as it runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupEventBase : PopupBase 
{
	public string StartDate;
	public string EndDate;
	
	public string RemainTime;
	
	public override void ShowPopup(PP_CallBackDelegate _mPP_CallBackDelegate)
	{
		if(IsEventTime())
		{
			StopCoroutine("CheckEventTime_Coroutine");
			StartCoroutine("CheckEventTime_Coroutine");
			
			base.ShowPopup(_mPP_CallBackDelegate);
		}
	}
	
	/// <summary>
	/// Returns true unconditionally, so ShowPopup always proceeds.
	/// </summary>
	public bool IsEventTime()
	{
        return true;
	}
	
	protected IEnumerator CheckEventTime_Coroutine()
	{
		while(true)
		{
			yield return new WaitForSeconds(1f);
		}
	}
}
