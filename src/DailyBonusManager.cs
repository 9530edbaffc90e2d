using UnityEngine;

/// <summary>
/// Decides whether the daily bonus popup is queued when the map opens after loading.
/// </summary>
public class DailyBonusManager : MonoBehaviour
{
	/// <summary>
	/// True when the game info's daily bonus history has a day the server opened and granted on
	/// this login (opened "1", get "1"): that is the day Popup_DailyBonus animates and hands out,
	/// and the popup closes itself only after doing so. Guests have no EVENTDAILYBONUS.
	/// </summary>
	public bool CheckGetBonus()
	{
		if (PP_GamePlayDatas.GAMEINFOs.EVENTDAILYBONUS == null || PP_GamePlayDatas.GAMEINFOs.EVENTDAILYBONUS.PP_HISTORYs == null)
			return false;

		foreach (PP_HISTORY mPP_HISTORY in PP_GamePlayDatas.GAMEINFOs.EVENTDAILYBONUS.PP_HISTORYs)
		{
			if ("1".Equals(mPP_HISTORY.opened) && "1".Equals(mPP_HISTORY.get))
			{
				return true;
			}
		}

		return false;
	}
}
