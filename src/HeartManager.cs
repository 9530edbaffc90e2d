/*
 * Refills hearts over time: the count, the maximum and the last refill time live in
 * PP_PreferenceManager, and the PresentHeartTime coroutine, started on enable, wakes every 0.3
 * seconds, credits one heart per whole interval that has passed, and shows the time left in mm:ss.
 * The interval is 300 seconds during the Thanksgiving event and 900 otherwise, held in a static
 * that all instances share. The loop exits when the count reaches the maximum or an
 * unlimited-hearts end time lies in the future. UseHeart stops the loop and restarts the clock
 * when the count falls to one below the maximum, and within this class only OnEnable starts the
 * loop again.
 */
using UnityEngine;
using System.Collections;
using System;

public class HeartManager : MonoBehaviour
{	
	public EasyFontTextMesh Label_HeartTime;
	
	public tk2dTextMesh		Label_HeartCount;
	
	public tk2dTextMesh		FreeTimeTimer;
	
	public int RestTime;
	
	private static int feedHeartTimeSecEvent = 300;	//초단위
		
	/// <summary>
	/// Static, so SetFeedHeartTime changes the interval for every instance until the next OnEnable
	/// resets it.
	/// </summary>
	private static int feedHeartTimeSec = 900;	//초단위
	
	private static int feedHeartTimeSecNormal = 900;	//초단위
	
	public static int FeedHeartTimeSec {
   	 	get { return feedHeartTimeSec; }
	}
		
	/// <summary>
	/// Default only; Init replaces it with the stored maximum each time the coroutine starts.
	/// </summary>
	private int maxHeartCount = 5;
	
	private DateTime lastFeedTime;
	
	private bool isLoop = true;
	
	/// <summary>
	/// End of unlimited hearts in UTC ticks; 0 means none until SetUnlimitedTime runs.
	/// </summary>
	public long unLimitedTime = 0;
	
	public void OnEnable()
	{	
		CheckThankGivingEvent();
		
		// StopCoroutine by name ends any earlier run before a fresh one starts, and isLoop is true
		// again before that start.
		isLoop = false;
		StopCoroutine("PresentHeartTime");
		
		isLoop = true;
		StartCoroutine("PresentHeartTime");
	}
	
	private void CheckThankGivingEvent()
	{
		if(ThanksGivingEventManager.IsEventTime())
		{
			feedHeartTimeSec = feedHeartTimeSecEvent;
		}
		else
		{
			feedHeartTimeSec = feedHeartTimeSecNormal;
		}
	}
	
	public void SetUnlimitedTime()
	{
		string strDateTime = PP_PreferenceManager.GetUnlimitedHeartTime();
		
		if(strDateTime.Equals(string.Empty))
		{
			// With no stored value, a time one day in the past makes the unlimited check fail.
			unLimitedTime = DateTime.UtcNow.AddDays(-1).Ticks;
		}
		else
		{
			DateTime time = new DateTime(long.Parse(strDateTime));
			unLimitedTime = time.Ticks;
		}
	}
	
	
	
	public void OnDisable()
	{
		isLoop = false;
		StopCoroutine("PresentHeartTime");
	}
	
	public void Update()
	{
		if(Application.platform == RuntimePlatform.OSXEditor
			|| Application.platform == RuntimePlatform.WindowsEditor)	
		{
			if(Input.GetKeyDown(KeyCode.I))
			{
				AddHeart_1();
			}
		}
	}
	
	private IEnumerator PresentHeartTime()
	{	
		Init();
		
		if(Label_HeartCount != null)
		{
			Label_HeartCount.text = PP_PreferenceManager.GetHeartCount().ToString();
		}
		
		while(isLoop)
		{			
			// At or above the maximum there is nothing to count down, so the loop shows Full and
			// ends.
			if(GetCurrentHeartCount() >= maxHeartCount)
			{
				if(Label_HeartTime != null)
				{
					Label_HeartTime.Text = "Full";
				}
				
				FreeTimeTimer.text = "Full";
				break;
			}
			else
			{
				DateTime currentTime = DateTime.UtcNow;
				
				if(currentTime.Ticks < unLimitedTime)
				{
					if(Label_HeartCount != null)
					{
						Label_HeartCount.text = "X";
					}
					
					if(Label_HeartTime != null)
					{
						Label_HeartTime.Text = "Unlimited";
					}
					
					FreeTimeTimer.text = "Unlimited";
					
					break;
				}
				
				// Example with a 900 s interval and the last refill 2000 s ago: diffTickSec 2000,
				// feedHeartCount 2, RestTime 900 - 200 = 700.
				int diffTickSec = (int)((currentTime.Ticks - lastFeedTime.Ticks) / 10000000L);
				int feedHeartCount = diffTickSec / feedHeartTimeSec;
				
				RestTime = feedHeartTimeSec - (diffTickSec % feedHeartTimeSec);
				
				if(feedHeartCount > 0)
				{				
					// Moves the refill time back by the 200 s already used toward the next heart,
					// so the partial interval carries over instead of being lost.
					lastFeedTime = currentTime.AddSeconds(-(feedHeartTimeSec - RestTime));
					PP_PreferenceManager.SetLastHeartTime(lastFeedTime);
					
					int plusCurrentHeartCount = PP_PreferenceManager.GetHeartCount() + feedHeartCount;
					// Clamps to the maximum; 4 hearts plus 2 credited with a maximum of 5 stores
					// 5, and the next pass then sees a full count at the top and exits.
					if(plusCurrentHeartCount >= maxHeartCount)
					{
						if(PP_PreferenceManager.GetHeartCount() <= maxHeartCount)
						{
							plusCurrentHeartCount = maxHeartCount;
						}
						
						
						if(Label_HeartTime != null)
						{
							Label_HeartTime.Text = "Full";
						}
						
						FreeTimeTimer.text = "Full";
					}
					
					
					PP_PreferenceManager.SetHeartCount(plusCurrentHeartCount);
					
					if(Label_HeartCount != null)
					{
						Label_HeartCount.text = PP_PreferenceManager.GetHeartCount().ToString();
					}
				}
			}
			
			PresentTime(RestTime);
			
			yield return new WaitForSeconds(0.3f);
		}
	}
	
	/// <summary>
	/// Example: 700 becomes "11:40" and 300 becomes "05:00"; minutes are not wrapped into hours.
	/// </summary>
	private void PresentTime(int restTime)
	{	
		//Min. Sec Calculate
		int minSec = restTime / 60;
		int restSec = restTime % 60;
		
		string minString = string.Empty;
		string secString = string.Empty;
		
		if(minSec < 10)
		{
			minString = "0" + minSec.ToString();
		}
		else
		{
			minString = minSec.ToString();
		}
		
		if(restSec < 10)
		{
			secString = "0" + restSec.ToString();
		}
		else
		{
			secString = restSec.ToString();
		}
		
		if(Label_HeartTime != null)
		{
			Label_HeartTime.Text = minString + ":" + secString;
		}
		
		FreeTimeTimer.text = minString + ":" + secString;
	}
	
	/// <summary>
	/// Sets only this field, not the stored value, so Init overwrites it on the next coroutine
	/// start.
	/// </summary>
	public void SetMaxHeartCount(int count)
	{
		maxHeartCount = count;
	}
	
	public void SetFeedHeartTime(int sec)
	{
		feedHeartTimeSec = sec;
	}
	
	public void ViewHeartCount()
	{
		if(Label_HeartCount != null)
		{
			Label_HeartCount.text = PP_PreferenceManager.GetHeartCount().ToString();
		}
	}
	
	/// <summary>
	/// The AddHeart_n methods add without any cap and do not refresh the label; callers use
	/// ViewHeartCount for that.
	/// </summary>
	public void AddHeart_1()
	{
		int heartCount = PP_PreferenceManager.GetHeartCount();
		heartCount += 1;
		PP_PreferenceManager.SetHeartCount(heartCount);
	}
	
	public void AddHeart_5()
	{
		int heartCount = PP_PreferenceManager.GetHeartCount();
		heartCount += 5;
		PP_PreferenceManager.SetHeartCount(heartCount);
	}
	
	public void AddHeart_10()
	{
		int heartCount = PP_PreferenceManager.GetHeartCount();
		heartCount += 10;
		PP_PreferenceManager.SetHeartCount(heartCount);
	}
	
	public void AddHeart_20()
	{
		int heartCount = PP_PreferenceManager.GetHeartCount();
		heartCount += 20;
		PP_PreferenceManager.SetHeartCount(heartCount);
	}
	
	public void AddHeart_7()
	{
		int heartCount = PP_PreferenceManager.GetHeartCount();
		heartCount += 7;
		PP_PreferenceManager.SetHeartCount(heartCount);
	}
	
	public void AddHeart_13()
	{
		int heartCount = PP_PreferenceManager.GetHeartCount();
		heartCount += 13;
		PP_PreferenceManager.SetHeartCount(heartCount);
	}
	
	public void AddHeart_25()
	{
		int heartCount = PP_PreferenceManager.GetHeartCount();
		heartCount += 25;
		PP_PreferenceManager.SetHeartCount(heartCount);
	}
	
	public void AddHeart_3()
	{
		int heartCount = PP_PreferenceManager.GetHeartCount();
		heartCount += 3;
		PP_PreferenceManager.SetHeartCount(heartCount);
	}
	
	/// <summary>
	/// Raises both the stored and the local maximum to 8 and tops the count up to 8 if it is lower.
	/// </summary>
	public void SetMaxHeartPlus3()
	{
		PP_PreferenceManager.SetMaxHeartCount(8);
		
		if(PP_PreferenceManager.GetHeartCount() < 8)
		{
			PP_PreferenceManager.SetHeartCount(8);
		}
		
		maxHeartCount = 8;
	}
	
	/// <summary>
	/// Stores an end one day ahead, loads it into unLimitedTime, stops the refill loop and shows
	/// the unlimited labels straight away.
	/// </summary>
	public void SetUnlimitedTime_1Day()
	{
		DateTime time = DateTime.UtcNow;
		time = time.AddDays(1);
		
		PP_PreferenceManager.SetUnlimitedHeartTime(time.Ticks.ToString());
		
		SetUnlimitedTime();
		
		isLoop = false;
		StopCoroutine("PresentHeartTime");
		
		if(Label_HeartCount != null)
		{
			Label_HeartCount.text = "X";
		}
		
		if(Label_HeartTime != null)
		{
			Label_HeartTime.Text = "Unlimited";
		}
		
		FreeTimeTimer.text = "Unlimited";
	}
	
	/// <summary>
	/// Raises the count to the maximum but never lowers a count that is already higher.
	/// </summary>
	public void AddHeart_Full()
	{
		int heartCount = PP_PreferenceManager.GetHeartCount();
		if(heartCount < maxHeartCount)
		{
			heartCount = maxHeartCount;
		}
		
		PP_PreferenceManager.SetHeartCount(heartCount);
	}
	
	public void AddHeart()
	{
		int heartCount = PP_PreferenceManager.GetHeartCount();
		heartCount++;
		
		PP_PreferenceManager.SetHeartCount(heartCount);
		ViewHeartCount();
	}
	
	public bool UseHeart()
	{
		bool bReturn = false;
		
		int heartCount = PP_PreferenceManager.GetHeartCount();
		
		// With no hearts nothing changes and false is returned.
		if(heartCount <= 0)
		{
			bReturn = false;
		}
		else
		{
			heartCount--;
			PP_PreferenceManager.SetHeartCount(heartCount);
			
			bReturn = true;
			
			// When the count drops from full to one below it (5 to 4 with a maximum of 5), the
			// refill clock starts from now, and the stored time is what Init reads on the next
			// start.
			if(heartCount == (maxHeartCount - 1))
			{
				isLoop = false;
				StopCoroutine("PresentHeartTime");
				
				
				lastFeedTime = DateTime.UtcNow;
				
				PP_PreferenceManager.SetLastHeartTime(lastFeedTime);
			}
		}
		
		// Runs whether or not a heart was spent.
		Singleton<NotificationChecker>.Instance.ResetFullLifeNoti();
		
		return bReturn;
	}
	
	public int GetCurrentHeartCount()
	{	
		return PP_PreferenceManager.GetHeartCount();
	}
	
	
	
	public void CheckAndFeedHeartCount()
	{
		
	}
	
	/// <summary>
	/// Reads the stored values at each coroutine start, so changes made while it was stopped are
	/// picked up.
	/// </summary>
	private void Init()
	{
		maxHeartCount = PP_PreferenceManager.GetMaxHeartCount();
		
		lastFeedTime = PP_PreferenceManager.GetLastHeartTime();

	}
}
