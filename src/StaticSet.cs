/*
 * Holds process-wide game settings in static fields: platform, server address, version strings,
 * sound and notification switches, shop product IDs, and popup timing. The stage, level, key and
 * star limits are derived from the server option MOBILE_MAX_LEVEL. Each is cached on first read
 * once it is non-zero.
 */
using System;
using UnityEngine;

public class StaticSet 
{
	public enum PP_PlatformType
	{
		Android,
		Amazon,
		iOS,
		// The Google Play build is the Android one; the protocols name it in these ways.
		Google = Android,
		GooglePlay = Android,
		Google_Market = Android,
		Android_Google = Android,
	};

	/// <summary>
	/// Sent to a request's progress object when the request starts and when its reply is in.
	/// </summary>
	public enum ProgressState
	{
		Started,
		Finished,
	};

	/// <summary>
	/// Because the Google aliases share Android's value, comparing this field to any of them
	/// matches an Android build.
	/// </summary>
	public static PP_PlatformType GamePlatformType = PP_PlatformType.Android;
	
	public static readonly string SERVER_API_URL = "http://apps.game.example/puzzlegame/index.php";
	/// <summary>
	/// Loads ServerSettings.ServerURL on the first read and caches it. If that value is empty,
	/// every later read asks again.
	/// </summary>
	public static string SERVER_URL
	{
		get
		{
			if(mServerURL.Equals(string.Empty)){
				mServerURL = ServerSettings.ServerURL;
			}
			return mServerURL;
		}
	}
	
	private static string mServerURL = string.Empty;
	
	/// <summary>
	/// MaxKeyBox multiplies this by every level, not once per stage.
	/// </summary>
	public const int NeedKeyCountForOneStage = 3;
	public static string GAMEVER = "171";
	public static string VersionCode = "171";
	public static string AppVer = "1.7.1";
	public static int CurShopBundleVersionCode = 1700;
	public static int NextShopBundleVersionCode = 1710;
	public static string AppVer4Digit = "1.7.1.0";
	
	
	public static string Access_Token = string.Empty;
	
	public static readonly string HashKey = "YOUR_LICENSE_PUBLIC_KEY";
	
	public static bool IS_EFFECT_SOUND = true;
	public static bool IS_MUSIC_SOUND = true;
	public static bool IS_NOTIFICATION = true;
	
	public static readonly bool PacketCompressd = true;
	
	/// <summary>
	/// Seconds used by PopupBase for the opening slide.
	/// </summary>
	public static float PopUpOpenTime = 0.2f;
	
	private const int mLevelCountForOneStage = 10;
	private const int mStarCountOfLevel = 3;
	
	public static int LastMaxStage = 85;
	
	private static int mMaxLevel = 0;
	/// <summary>
	/// Integer division rounds down to whole stages; a MOBILE_MAX_LEVEL of 853 gives 85. A result
	/// of zero is not cached and is recomputed on every read.
	/// </summary>
	public static int MaxStage
	{
		get{
			if(mMaxStage == 0)
			{
				mMaxStage = PP_GamePlayDatas.GetOptionDataInt("MOBILE_MAX_LEVEL") / mLevelCountForOneStage;
			}
			return mMaxStage;
		}
	}
	
	private static int mMaxStage = 0;
	
	
	/// <summary>
	/// Derived from MaxStage, so partial stages drop out; 85 stages give 850 levels rather than
	/// 853.
	/// </summary>
	public static int MaxLevel
	{
		get{
			if(mMaxLevel == 0)
			{
				mMaxLevel = MaxStage * mLevelCountForOneStage;
			}
			return mMaxLevel;
		}
	}
	
	private static int mMaxKeyBox = 0;
	/// <summary>
	/// Three keys per level across all levels; 85 stages give 85 × 10 × 3 = 2550.
	/// </summary>
	public static int MaxKeyBox
	{
		get{
			if(mMaxKeyBox == 0)
			{
				mMaxKeyBox = MaxStage * mLevelCountForOneStage * NeedKeyCountForOneStage;
			}
			return mMaxKeyBox;
		}
	}
	/// <summary>
	/// Not cached; three stars per level, so 850 levels give 2550.
	/// </summary>
	public static int MaxStarCount
	{
		get{
			return MaxLevel * mStarCountOfLevel;
		}
	}
	
	public static readonly string JEWEL_50		= "jewel50";
	public static readonly string JEWEL_110 	= "jewel110";
	public static readonly string JEWEL_235 	= "jewel235";
	public static readonly string JEWEL_4000	= "jewel4000";

	public static readonly string JEWEL_1450_iOS	= "Jewel1450";
	public static bool IsFirstGameStart = true;
	public static bool IsMessageCenterNormalMessge = true;
	public static bool IsFirstGameLoadForWordMapPos = false;
	public static bool ForIOSTest = false;

	public static bool GetAllPermissions = false;
}
