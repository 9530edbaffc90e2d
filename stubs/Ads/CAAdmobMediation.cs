// Stand-in for the ad mediation SDK's CAAdmobMediation (found by its object name). The device shows
// no ads: a rewarded video that is asked for is counted and logged, and gives no reward unless a
// test has set one (SetTestReward).
using StandIn;
using UnityEngine;

public class CAAdmobMediation : MonoBehaviour
{
	static bool testReward;

	static CAAdmobMediation()
	{
		Engine.OnReset(() => { testReward = false; VideosRequested = 0; RewardsGiven = 0; });
	}

	/// <summary>How many rewarded videos were asked for (for tests and the host).</summary>
	public static int VideosRequested { get; private set; }

	/// <summary>How many of them gave their reward.</summary>
	public static int RewardsGiven { get; private set; }

	/// <summary>For tests: videos asked for from now on are watched to the end and rewarded.</summary>
	public static void SetTestReward(bool reward)
	{
		testReward = reward;
	}

	public void ShowRewardBasedVideo()
	{
		VideosRequested++;
		if (testReward)
		{
			RewardsGiven++;
			Debug.Log("CAAdmobMediation: rewarded video watched, reward given");
		}
		else Debug.Log("CAAdmobMediation: rewarded video asked for; no ad to show, no reward");
	}
}
