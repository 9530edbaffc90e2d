using UnityEngine;
using System.Collections;

/// <summary>
/// Controller of the GamePlay scene and the holder of its managers for PP_GamePlay.Instance().
/// Managed_Start sets the stage up from the level data, then play begins. Counterpart of
/// PP_WorldMap.
/// </summary>
public class PP_GamePlay : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so a newly loaded scene replaces the object of the scene before it.
	/// </summary>
	private static PP_GamePlay mInstance;

	public TutorialChecker mTutorialChecker;

	public PP_NetworkDataChecker mPP_NetworkDataChecker;

	public PP_GamePuddingSetter mPP_GamePuddingSetter;

	public PP_GameClearManager mPP_GameClearManager;

	public PP_GameScoreManager mPP_GameScoreManager;

	public PP_ScoreBox mPP_ScoreBox;

	public PP_ScoreBox_Land mPP_ScoreBox_Land;

	public PP_PuddingDragManager mPP_PuddingDragManager;

	public PP_PuddingLineSetter mPP_PuddingLineSetter;

	public PP_Pudding_Mover mPP_Pudding_Mover;

	public PP_Pudding_Destroyer mPP_Pudding_Destroyer;

	public PP_MagicPuddingManager mPP_MagicPuddingManager;

	public PP_UndoManager mPP_UndoManager;

	public PP_ThrowAnimManager mPP_ThrowAnimManager;

	public PP_PassiveItemManager mPP_PassiveItemManager;

	public PP_BackgroundMapManager mPP_BackgroundMapManager;

	public PP_GamePlay_BringDownManager mPP_GamePlay_BringDownManager;

	public PP_GamePlay_NinjaManager mPP_GamePlay_NinjaManager;

	public PP_GamePlay_TimeBombManager mPP_GamePlay_TimeBombManager;

	public PP_GamePlay_Img_Goals mPP_GamePlay_Img_Goals;

	public PP_GamePlay_EffectManager mPP_GamePlay_EffectManager;

	public PP_GamePlay_SnowManager mPP_GamePlay_SnowManager;

	public PP_GamePlay_PumpkinManager mPP_GamePlay_PumpkinManager;

	public PP_GamePlay_InkManager mPP_GamePlay_InkManager;

	public PP_GamePlay_SpiderManager mPP_GamePlay_SpiderManager;

	public SnowBombManager mSnowBombManager;

	public CannonManager mCannonManager;

	public GhostManager mGhostManager;

	public ButterFlyManager mButterFlyManager;

	public ActionEventManager mActionEventManager;

	public PP_BT_Itm_hammer mPP_BT_Itm_hammer;

	public PP_BT_Itm_wand mPP_BT_Itm_wand;

	public PP_BT_Itm_swap mPP_BT_Itm_swap;

	public PP_BT_Itm_question mPP_BT_Itm_question;

	public PP_Depth_0_1_Moving mPP_Depth_0_1_Moving;

	public PP_Popup_Setting_Ingame mPP_Popup_Setting_Ingame;

	public PP_Slide_Goals mPP_Slide_Goals;

	public PP_Slide_LevelComp mPP_Slide_LevelComp;

	public PopupLoginFacebook PopupLoginFacebookScript;

	/// <summary>
	/// How long the goals slide stays on screen at the start of a stage, in seconds.
	/// </summary>
	public float GoalsShowTime = 2.0f;

	public static PP_GamePlay Instance()
	{
		if (mInstance == null)
		{
			mInstance = GameObject.Find("GamePlay").GetComponent<PP_GamePlay>();
		}
		return mInstance;
	}

	/// <summary>
	/// Re-applies the text of every EasyFontTextMesh under root, inactive ones included, so labels
	/// whose Text was just set show it. Callers set the texts first and call this afterwards.
	/// </summary>
	public static void RefreshAllSceneText(GameObject root)
	{
		EasyFontTextMesh[] textMeshes = root.GetComponentsInChildren<EasyFontTextMesh>(true);
		for (int i = 0; i < textMeshes.Length; i++)
		{
			textMeshes[i].RefreshMeshEditor();
		}
	}

	private void Awake()
	{
		mInstance = this;
		// A reference wired in the scene takes precedence; the name lookup runs only when the
		// field is unassigned.
		if (mTutorialChecker == null)
		{
			mTutorialChecker = GameObject.Find("TutorialChecker").GetComponent<TutorialChecker>();
		}
	}

	private void Start()
	{
		// The world map also holds a "GamePlay" object, for its tutorial steps, so the stage is set
		// up only in the GamePlay scene.
		if (PP_SceneManager.CurrentSceneName.Equals("GamePlay"))
		{
			Managed_Start();
		}
	}

	/// <summary>
	/// Resets every manager, builds the board from the level data, then hides the loading screen
	/// and starts the music. The order matters: the resets run before the level data is
	/// distributed (it sets the goals, moves and snow-bomb flag they clear), the board is built
	/// from the distributed tiles, and whatever reads the built board runs last.
	/// </summary>
	public void Managed_Start()
	{
		// Runs first, so the layout hooks read the current orientation.
		Singleton<OrientationManager>.Instance.ChangeOrientation();

		// The touch lock list must exist before any drag release checks it.
		PP_PuddingTouchManager.Reset();

		// Read by the world map on return, to queue the success or fail popup.
		PP_GamePlayDatas.IsGamePlay = true;
		// -1 is the documented initial state; the clear and fail paths overwrite it.
		PP_GamePlayDatas.Is_Success_GamePlay = -1;
		// The level data sets the goal flag of this stage's mission only, so an earlier stage's are cleared.
		PP_GamePlayDatas.Is_Success_ClearTypeTGTBRK = 0;
		PP_GamePlayDatas.Is_Success_ClearTypeQUOTA = 0;
		PP_GamePlayDatas.Is_Success_ClearTypeTGTDRP = 0;
		// Counts the turns of this play for the end-of-game log.
		PP_GamePlayDatas.MoveCount = 0;

		mTutorialChecker.Managed_Start();

		// A new end-of-game log and cleared goal switches, before the level data sets the goals.
		mPP_GameClearManager.Managed_Start();
		mPP_GameClearManager.Reset();
		mPP_GameScoreManager.Managed_Start();
		mPP_ScoreBox.Managed_Start();
		mPP_ScoreBox_Land.Managed_Start();

		// Clears IsSnowBombStage and the bomb list; the level data sets the flag again and the
		// board fills the list.
		mSnowBombManager.Managed_Start();
		mCannonManager.Managed_Start();
		mPP_GamePlay_NinjaManager.Managed_Start();
		mPP_GamePlay_TimeBombManager.Managed_Start();

		// Remove what an earlier board left, before new bring-down points and tiles are made.
		mPP_GamePlay_BringDownManager.Managed_Start();
		mPP_BackgroundMapManager.Managed_Start();

		mPP_Pudding_Mover.Managed_Start();
		mPP_Pudding_Destroyer.Managed_Start();
		mPP_MagicPuddingManager.Managed_Start();
		mPP_UndoManager.Managed_Start();
		mPP_PuddingLineSetter.Managed_Start();
		mPP_ThrowAnimManager.Managed_Start();
		mPP_Depth_0_1_Moving.Managed_Start();
		mPP_Popup_Setting_Ingame.Managed_Start();
		mPP_Slide_LevelComp.Managed_Start();

		// Tiles, cannons, moves, goals, star thresholds and time-pudding counts of this stage.
		mPP_NetworkDataChecker.DistributeNetworkDatas();

		// One piece for every tile; reads the time-pudding count and fills the snow-bomb list.
		mPP_GamePuddingSetter.MakeBlockTile();

		// The chocolate quota is counted from the chocolates the board has just placed.
		mPP_GameClearManager.CheckClearConditionCount();
		mPP_BackgroundMapManager.SetTileMap();
		mPP_GameScoreManager.RefreshLabel();
		mPP_GamePlay_Img_Goals.Managed_Start();

		mPP_BT_Itm_hammer.Managed_Start();
		mPP_BT_Itm_wand.Managed_Start();
		mPP_BT_Itm_swap.Managed_Start();
		mPP_BT_Itm_question.Managed_Start();

		// Boosts bought on the world map add moves and magic puddings, so they need both.
		mPP_PassiveItemManager.ExcuteItem();

		// Starts the hint timer on the finished board.
		mPP_PuddingDragManager.Managed_Start();

		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading();
		PP_SoundManager.PlaySound_BGMGamePlay();

		StopCoroutine("ShowGoals_Coroutine");
		StartCoroutine("ShowGoals_Coroutine");
	}

	/// <summary>
	/// Shows the stage's goals, then starts the stage's tutorial, if it has one that has not been
	/// played.
	/// </summary>
	private IEnumerator ShowGoals_Coroutine()
	{
		mPP_Slide_Goals.ShowPopup();
		mPP_Slide_Goals.ShowPopup_Tween();

		yield return new WaitForSeconds(GoalsShowTime);

		mPP_Slide_Goals.ClosePopup();
		mTutorialChecker.FirstOrNextShowTutorial();
	}

	/// <summary>
	/// Plays the stage again in place: the pieces and warp holes of the board are cleared, then the
	/// stage is set up anew.
	/// </summary>
	public void GameReplay()
	{
		mPP_GamePuddingSetter.ResetBlocks();
		mPP_GamePuddingSetter.ResetWarpHole();
		Managed_Start();
	}
}
