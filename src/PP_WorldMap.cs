/*
 * Drives the world-map scene. It holds references to the map's managers, popups and buttons,
 * starts them in a fixed order, and reapplies layout when the screen orientation changes.
 * Managed_Start shows or hides buttons by guest state and plays the lobby music, then hands off to
 * the map loader, which calls Managed_Start_B. Managed_Start_B starts each sub-manager and waits
 * for the navigator list to finish starting. It then either launches stage 1 for the tutorial or
 * places the start point and refreshes the current stage. BroadcastMessage_ChangeOrientation
 * rescales and repositions fixed UI and tagged objects for portrait or landscape, then passes the
 * change on to the child components.
 */
using UnityEngine;

public class PP_WorldMap : Singleton<PP_WorldMap>
{
	/// <summary>
	/// Static, so it keeps its value across scene loads for the life of the process. The navigator
	/// callback sets it on the first completed map start, so ResetAllNoti runs once however often
	/// the world map is reopened.
	/// </summary>
	private static bool mNotiReset;

	public PP_ChapterMover mChapterMover;

	public PP_Popup_Setting_Lobby mPP_Popup_Setting_Lobby;

	public GameObject Panel_Stage;

	public PP_LockedManager mPP_LockedManager;

	public KeyboxManager mKeyboxManager;

	public PP_StartingPointChecker mPP_StartingPointChecker;

	public PP_WorldMap_StartPoint mPP_WorldMap_StartPoint;

	public PP_Popup_RankAndStage mPP_Popup_RankAndStage;

	public PP_BoostsBuyManager mPP_BoostsBuyManager;

	public PP_UI_Coin mPP_UI_Coin;

	public PP_UI_Ruby mPP_UI_Ruby;

	public PP_GameStartManager mPP_GameStartManager;

	public WorldMapLoader mWorldMapLoader;

	public PanelStageAnchor mPanelStageAnchor;

	public GameObject Slot_ConnectFacebook_A;

	public GameObject Bottom_Friend;

	public GameObject Popup_RankAndStage_Main;

	public GameObject Popup_InviteFriends;

	public GameObject Popup_MessageCenter;

	public GameObject Popup_UnlockNextStage;

	public GameObject Popup_AskKeys;

	public GameObject Popup_AskLives;

	public GameObject PP_Popup_AskBonusMoves;

	public GameObject BT_Home;

	public GameObject BT_MagicSpin;

	public GameObject BT_MagicSpin1;

	public GameObject BT_Halloween;

	public PP_Bottom_Friend mPP_Bottom_Friend;

	public PP_ToolTipManager mPP_ToolTipManager;

	public PP_WorldMap_Ranking_Board mPP_WorldMap_Ranking_Board;

	public Lock_Position mLock_Position;

	public RatingManager mRatingManager;

	public HalloweenEventManager mHalloweenEventManager;

	public ThanksGivingEventManager mThanksGivingEventManager;

	public GameObject BT_DailyBonus;

	public DorteRiaAndroidManager mDorteRiaAndroidManager;

	public Popup_MagicSpin mPopup_MagicSpin;

	public PopupNewStageUpdate PopupNewStageUpdateScript;

	public PopupAttractMobileEvent PopupAttractMobileEventScript;

	public PopupSepcialSummerSale PopupSepcialSummerSaleScript;

	public PopupLoginFacebook PopupLoginFacebookScript;

	public Slot_ConnectFacebook Slot_ConnectFacebookScript;

	public Slot_ConnectFacebook Slot_ConnectFacebookScript2;

	public PopUp_Heart mPopUp_Heart;

	/// <summary>
	/// Falls back to the scene object named DorteRiaAndroidManager when the inspector field is
	/// empty. If no active object has that name, Find returns null and the GetComponent call
	/// throws.
	/// </summary>
	private void Awake()
	{
		if (this.mDorteRiaAndroidManager == null)
		{
			this.mDorteRiaAndroidManager = GameObject.Find("DorteRiaAndroidManager").GetComponent<DorteRiaAndroidManager>();
		}
	}

	public void Managed_Start()
	{
		// Runs before the map loads, so the star table already exists when
		// KeyboxManager.Managed_Start runs later in Managed_Start_B.
		this.mKeyboxManager.SetKeyBoxNeedStarDictionary();
		Singleton<OrientationManager>.Instance.ChangeOrientation();
		// Guests get no magic-spin buttons. Signed-in players get both buttons, and the
		// cross-promotion icon is hidden first and shown again only when the internet is
		// reachable.
		if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest)
		{
			this.BT_MagicSpin.SetActive(false);
			this.BT_MagicSpin1.SetActive(false);
		}
		else
		{
			this.BT_MagicSpin.SetActive(true);
			this.BT_MagicSpin1.SetActive(true);
			Singleton<NewCrosspromotionManager>.Instance.GetSmallIcon().SetActive(false);
			if (GameUtility.IsInternetReachable())
			{
				Singleton<NewCrosspromotionManager>.Instance.GetSmallIcon().SetActive(true);
				// Cross-promotion setup is tried again on each map start until it reports success.
				if (!Singleton<NewCrosspromotionManager>.Instance.isCrossPromotionSuceess)
				{
					Singleton<NewCrosspromotionManager>.Instance.Managed_Start();
				}
			}
		}
		PP_SoundManager.PlaySound_BGMLobby();
		// Managed_Start_B is the completion delegate, so everything that needs the loaded map runs
		// only when the loader calls back.
		this.mWorldMapLoader.Managed_Start(new WorldMapLoader.LoadMapCompleteDelegate(this.Managed_Start_B));
	}

	/// <summary>
	/// Second startup phase. Scene text under Panel_Stage is refreshed before any manager starts,
	/// and Lock_Position gets one orientation pass here even if BroadcastMessage_ChangeOrientation
	/// is never called.
	/// </summary>
	private void Managed_Start_B()
	{
		PP_GamePlay.RefreshAllSceneText(this.Panel_Stage);
		this.mPP_UI_Coin.Managed_Start();
		this.mPP_UI_Ruby.Managed_Start();
		this.mPP_BoostsBuyManager.Managed_Start();
		this.mPP_Popup_RankAndStage.Managed_Start();
		this.mKeyboxManager.Managed_Start();
		this.mPP_LockedManager.Managed_Start();
		this.mPP_StartingPointChecker.Managed_Start();
		this.mRatingManager.Managed_Start();
		this.mLock_Position.BroadcastMessage_ChangeOrientation();
		this.mHalloweenEventManager.Managed_Start();
		this.mThanksGivingEventManager.Managed_Start();
		this.Slot_ConnectFacebookScript.ManagedStart();
		this.Slot_ConnectFacebookScript2.ManagedStart();
		this.mPP_WorldMap_Ranking_Board.AdjusetList();
		// The rest of startup runs in this callback, after the navigator list has finished its own
		// start.
		Singleton<WorldMapNavigatorList>.Instance.ManagedStart(delegate
		{
			if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest)
			{
				this.BT_DailyBonus.SetActive(false);
			}
			bool flag = false;
			// All three conditions must hold to auto-start stage 1. For example, with the lobby
			// state set, game_level "1" and no PlayTutorial_1 key saved (default 0), the player
			// goes straight into stage 1.
			if (TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.Lobby && PP_GamePlayDatas.GAMEINFOs.game_level.Equals("1") && PlayerPrefs.GetInt("PlayTutorial_1", 0) == 0)
			{
				flag = true;
				PP_PreferenceManager.SetNewChapterPopupFlag(true);
				this.mPP_GameStartManager.GameStart(1);
				GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().ShowLoading(false);
			}
			// Lobby holds only for the first map start after the title screen.
			if (TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.Lobby)
				TutorialChecker.CurrentTutorialState = TutorialChecker.DefTutorialState.None;
			// When the tutorial has already launched a game, placing the start point and
			// refreshing the stage are skipped.
			if (!flag)
			{
				this.mPP_WorldMap_StartPoint.Managed_Start();
				this.RefreshStage();
			}
			if (!PP_WorldMap.mNotiReset)
			{
				PP_WorldMap.mNotiReset = true;
				Singleton<NotificationChecker>.Instance.ResetAllNoti();
			}
		});
	}

	/// <summary>
	/// Looks up the object named "Stage_" plus the current stage number, for example Stage_12, only
	/// while the start point reports the stage as not cleared. If no such object is found, nothing
	/// happens.
	/// </summary>
	public void RefreshStage()
	{
		if (!PP_WorldMap_StartPoint.IsClearStage)
		{
			GameObject gameObject = GameObject.Find("Stage_" + PP_GamePlayDatas.GameStageNum);
			if (gameObject != null)
			{
				gameObject.GetComponent<PP_Stage_X>().RefreshStage();
			}
		}
	}

	private void Test()
	{
		PP_GamePlayDatas.GAMEINFOs.level_zone = "2";
		PP_GamePlayDatas.GAMEINFOs.game_level = "11";
		PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs[0].opened = "false";
		PP_GamePlayDatas.GAMEINFOs.star_point = "15";
		PP_PreferenceManager.SetStarCount(1, 3);
		PP_PreferenceManager.SetStarCount(2, 3);
		PP_PreferenceManager.SetStarCount(3, 3);
		PP_PreferenceManager.SetStarCount(4, 3);
		PP_PreferenceManager.SetStarCount(5, 3);
		PP_PreferenceManager.SetStarCount(6, 3);
		PP_PreferenceManager.SetStarCount(7, 3);
		PP_PreferenceManager.SetStarCount(8, 3);
		PP_PreferenceManager.SetStarCount(9, 3);
		PP_PreferenceManager.SetStarCount(10, 3);
	}

	/// <summary>
	/// Portrait puts everything back at full scale. Landscape shrinks the UI to 0.7–0.82, raises
	/// the rank popup by 30 and moves the Halloween button from y -300 to -230. Any other
	/// orientation value changes none of these transforms but is still forwarded to the child
	/// components.
	/// </summary>
	public void BroadcastMessage_ChangeOrientation()
	{
		this.mPanelStageAnchor.BroadcastMessage_ChangeOrientation();
		if (OrientationManager.currentOrientation == ScreenOrientation.Portrait)
		{
			this.Slot_ConnectFacebook_A.transform.localScale = new Vector3(1f, 1f, 1f);
			this.Bottom_Friend.transform.localScale = new Vector3(1f, 1f, 1f);
			this.Popup_RankAndStage_Main.transform.localPosition = new Vector3(0f, 0f, 0f);
			this.Popup_RankAndStage_Main.transform.localScale = new Vector3(1f, 1f, 1f);
			// Tagged objects are searched for on every call, so stages and keyboxes created during
			// map loading are included. FindGameObjectsWithTag returns only active objects, so
			// inactive ones keep their old scale.
			GameObject[] array = GameObject.FindGameObjectsWithTag("Stages");
			GameObject[] array2 = array;
			for (int i = 0; i < array2.Length; i++)
			{
				GameObject gameObject = array2[i];
				gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			}
			GameObject[] array3 = GameObject.FindGameObjectsWithTag("Keyboxs");
			GameObject[] array4 = array3;
			for (int j = 0; j < array4.Length; j++)
			{
				GameObject gameObject2 = array4[j];
				gameObject2.transform.localScale = new Vector3(1f, 1f, 1f);
			}
			// Popup positions are the same (y -25) in both orientations; only their scale differs.
			this.Popup_InviteFriends.transform.localPosition = new Vector3(0f, -25f, 0f);
			this.Popup_InviteFriends.transform.localScale = new Vector3(1f, 1f, 1f);
			this.Popup_MessageCenter.transform.localPosition = new Vector3(0f, -25f, 0f);
			this.Popup_MessageCenter.transform.localScale = new Vector3(1f, 1f, 1f);
			this.Popup_UnlockNextStage.transform.localPosition = new Vector3(0f, -25f, 0f);
			this.Popup_UnlockNextStage.transform.localScale = new Vector3(1f, 1f, 1f);
			this.Popup_AskKeys.transform.localPosition = new Vector3(0f, -25f, 0f);
			this.Popup_AskKeys.transform.localScale = new Vector3(1f, 1f, 1f);
			this.PP_Popup_AskBonusMoves.transform.localPosition = new Vector3(0f, -25f, 0f);
			this.PP_Popup_AskBonusMoves.transform.localScale = new Vector3(1f, 1f, 1f);
			this.Popup_AskLives.transform.localPosition = new Vector3(0f, -25f, 0f);
			this.Popup_AskLives.transform.localScale = new Vector3(1f, 1f, 1f);
			this.BT_Halloween.transform.localPosition = new Vector3(62.49677f, -300f, -40f);
		}
		else if (OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft || OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight)
		{
			this.Slot_ConnectFacebook_A.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
			this.Bottom_Friend.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
			this.Popup_RankAndStage_Main.transform.localPosition = new Vector3(0f, 30f, 0f);
			this.Popup_RankAndStage_Main.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
			GameObject[] array5 = GameObject.FindGameObjectsWithTag("Stages");
			GameObject[] array6 = array5;
			for (int k = 0; k < array6.Length; k++)
			{
				GameObject gameObject3 = array6[k];
				// Stages and keyboxes keep a z scale of 1 in landscape, while the friend slot and
				// bottom bar are scaled uniformly to 0.8.
				gameObject3.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
			}
			GameObject[] array7 = GameObject.FindGameObjectsWithTag("Keyboxs");
			GameObject[] array8 = array7;
			for (int l = 0; l < array8.Length; l++)
			{
				GameObject gameObject4 = array8[l];
				gameObject4.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
			}
			this.Popup_InviteFriends.transform.localPosition = new Vector3(0f, -25f, 0f);
			this.Popup_InviteFriends.transform.localScale = new Vector3(0.82f, 0.82f, 1f);
			this.Popup_MessageCenter.transform.localPosition = new Vector3(0f, -25f, 0f);
			this.Popup_MessageCenter.transform.localScale = new Vector3(0.82f, 0.82f, 1f);
			this.Popup_UnlockNextStage.transform.localPosition = new Vector3(0f, -25f, 0f);
			this.Popup_UnlockNextStage.transform.localScale = new Vector3(0.82f, 0.82f, 1f);
			this.Popup_AskKeys.transform.localPosition = new Vector3(0f, -25f, 0f);
			this.Popup_AskKeys.transform.localScale = new Vector3(0.82f, 0.82f, 1f);
			this.PP_Popup_AskBonusMoves.transform.localPosition = new Vector3(0f, -25f, 0f);
			this.PP_Popup_AskBonusMoves.transform.localScale = new Vector3(0.82f, 0.82f, 1f);
			this.Popup_AskLives.transform.localPosition = new Vector3(0f, -25f, 0f);
			this.Popup_AskLives.transform.localScale = new Vector3(0.82f, 0.82f, 1f);
			this.BT_Halloween.transform.localPosition = new Vector3(62.49677f, -230f, -40f);
		}
		// The forwarding calls run after the local transforms are set, whatever the orientation
		// value.
		this.mPopup_MagicSpin.BroadcastMessage_ChangeOrientation();
		this.mChapterMover.BroadcastMessage_ChangeOrientation();
		this.mPP_Bottom_Friend.BroadcastMessage_ChangeOrientation();
		this.mPP_StartingPointChecker.BroadcastMessage_ChangeOrientation();
		this.mPP_ToolTipManager.BroadcastMessage_ChangeOrientation();
		this.mPP_WorldMap_Ranking_Board.BroadcastMessage_ChangeOrientation();
		this.mLock_Position.BroadcastMessage_ChangeOrientation();
		Singleton<WorldMapNavigatorManager>.Instance.BroadcastMessage_ChangeOrientation();
		this.PopupNewStageUpdateScript.BroadcastMessage_ChangeOrientation();
		this.PopupAttractMobileEventScript.BroadcastMessage_ChangeOrientation();
		this.PopupSepcialSummerSaleScript.BroadcastMessage_ChangeOrientation();
		this.PopupLoginFacebookScript.BroadcastMessage_ChangeOrientation();
	}
}
