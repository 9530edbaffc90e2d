using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Base of the map's event buttons, the button-side twin of PopupEventBase: the button is shown
/// while its event runs.
/// </summary>
public class EventButtonBase : MonoBehaviour
{
	/// <summary>
	/// Server date strings such as "2016-07-01 00:00:00"; left empty, the event has no limit on
	/// that side, as PopupEventBase treats it.
	/// </summary>
	public string StartDate;
	public string EndDate;
	
	public void SetButtonState()
	{
		gameObject.SetActive(IsEventTime());
	}
	
	public bool IsEventTime()
	{
		DateTime now = DateTime.Now;
		DateTime date;
		
		if(DateTime.TryParse(StartDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out date) && now < date)
			return false;
		
		if(DateTime.TryParse(EndDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out date) && now > date)
			return false;
		
		return true;
	}
}
