/*
 * Scrolls a vertical world map of stacked chapters by moving Panel_Stage_Transform along Y; each
 * chapter is 609 units tall, and chapter n sits at Y = -(n-1)*609. Drag callbacks move the panel
 * directly and clamp it between the first chapter and the player's level_zone chapter. On release
 * they hand off to a 0.3 second tween, and nearing either end asks WorldMapLoader to stream in
 * more chapters. When a tween finishes, the home button is shown or hidden depending on whether
 * the panel rests on the home chapter. The map is also re-adjusted if the centered chapter has no
 * loaded object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System;
using System.Collections.Generic;

public class PP_ChapterMover : Singleton<PP_ChapterMover>
{
	public enum MoveDirection
	{
		None,
		Up,
		Down
	}
	
	public Transform Panel_Stage_Transform;
	
	public PP_WorldMap_BT_Home mPP_WorldMap_BT_Home;
	public GameObject HomeButtonObject;
	
	public WorldMapLoader mWorldMapLoader;
	public PP_LockedManager mPP_LockedManager;
	public KeyboxManager mKeyboxManager;
	
	/// <summary>
	/// Chapter to show on the next MoveHome instead of level_zone; -1 means none, and MoveHome
	/// resets it to -1 after one use.
	/// </summary>
	public static int LastPalyedChapter = -1;
	
	private Camera mCamera;
	private Tweener hotTweener = null;
	private float srcY;
	private float dstY;
	private float beforeCalcY;
	private float calcY;
	private bool isFirstTouch = false;
	private float firstTouchPosY;
	private float mScreenCenterPos;
	
	/// <summary>
	/// Height of one chapter map in panel units; all chapter-to-position maths multiplies or
	/// divides by it.
	/// </summary>
	private const float mapSizeY = 609;
	
	private float dragStartPosY;
	private float dragDistanceY;
	private const float moveDistance = 20;
	
	private float prevpos;
	private float gab;
	
	private const float oneDevidMapSizeY = 1.0f/mapSizeY;
	
	/// <summary>
	/// When true, LoadMap skips its distance check and loads whenever the edge stage is below
	/// stageLimit; TweenComplete clears it.
	/// </summary>
	private bool mIsLoadingForce;
	private int stageLimit;
	private MoveDirection mMapLoading = MoveDirection.None;
	
	/// <summary>
	/// Static and shared by every instance. List allows duplicates, so a name added twice must be
	/// removed twice before IsTouch returns false.
	/// </summary>
	private static List<string> touchIDList = new List<string>();
	
	private DateTime mDragStartTime;
	private float mMinDragDistance = 40; // 드래그 최소 거리
	private float mMinDragMiliseconds = 100;
	
	public static void AddTouch( string name ) {
		touchIDList.Add( name );
	}
	
	public static void RemoveTouch( string name ) {
		touchIDList.Remove( name );
	}
	
	public static bool IsTouch() {
		bool result = false;
		
		if( touchIDList.Count > 0 ) {
			result = true;
		}
		
		return result;
	}
	
	/// <summary>
	/// Start calls this, so names left in the shared static list from earlier are dropped and drags
	/// are not blocked from the outset.
	/// </summary>
	private static void	Reset() {
		if( touchIDList == null ) {
			touchIDList = new List<string>();
		}
		else {
			touchIDList.Clear();
		}
	}
	
	private void Start()
	{
		mCamera = GameObject.Find( "GameCamera" ).GetComponent<Camera>();
		Reset();
		
		CheckFirstShowHome();
	}
	
	private void CheckFirstShowHome()
	{
		float movePos = GetMovePosByLevelZone();
		
		ChangeStateHomeButton( movePos );
	}
	
	/// <summary>
	/// Both positions are truncated to int before comparing, so a panel at -1218.4 counts as
	/// resting on chapter 3's -1218, while -1217.6 does not.
	/// </summary>
	private void ChangeStateHomeButton( float movePos )
	{
		if( (int)Panel_Stage_Transform.localPosition.y == (int)movePos )
		{
			HideHomeButton();
		}
		else
		{
			ShowHomeButton();
		}
	}
	
	public void HideHomeButton()
	{
		if( HomeButtonObject.activeSelf )
		{
			HomeButtonObject.SetActive( false );
		}
	}
	
	public void ShowHomeButton()
	{
		if( !HomeButtonObject.activeSelf )
		{
			HomeButtonObject.SetActive( true );
		}
	}
	
	/// <summary>
	/// Returns the scroll range as positive distances: checkPosDown for the first chapter,
	/// checkPosUp for the level_zone chapter clamped to MaxChpater. In landscape each limit is
	/// widened by half a map, 304.5. For example, portrait with MinChapter 1 and level_zone 3 gives
	/// 0 and 1218.
	/// </summary>
	private void GetCheckPos( ref float checkPosDown, ref float checkPosUp )
	{
		float screenHeight = Singleton<OrientationManager>.Instance.GetScreenExtentsHeight();
		int level_zone = Convert.ToInt32( PP_GamePlayDatas.GAMEINFOs.level_zone );
		
		if( level_zone > WorldMapLoader.MaxChpater )
		{
			level_zone = WorldMapLoader.MaxChpater;
		}
		
		if( OrientationManager.IsPortrait() )
		{
			checkPosDown = mapSizeY * (WorldMapLoader.MinChapter-1);
			checkPosUp = mapSizeY * ( level_zone - 1 );
		}
		else
		{
			checkPosDown = mapSizeY * (WorldMapLoader.MinChapter-1) - 304.5f;
			checkPosUp = mapSizeY * ( level_zone - 1 ) + 304.5f;
		}
	}
    
    /// <summary>
    /// Any registered touch cancels the drag. Otherwise it records the panel start position and
    /// start time used by OnDrag and OnEndDrag, and sets isFirstTouch so those callbacks proceed.
    /// </summary>
    public void OnBeginDrag( PointerEventData eventData)
    {
		if( IsTouch() ) {
			return;
		}
		
		mDragStartTime = System.DateTime.UtcNow;
		
		float screenHeight = Singleton<OrientationManager>.Instance.GetScreenExtentsHeight();
		
		firstTouchPosY = eventData.position.normalized.y;
		
		dragStartPosY = Panel_Stage_Transform.localPosition.y;
		
		isFirstTouch = true;
		srcY = eventData.position.y;
		dstY = eventData.position.y;
		calcY = 0;
		beforeCalcY = 0;
		dragDistanceY = 0;
    }
	
	public void OnDrag( PointerEventData eventData)
    {
		if( IsTouch() ) {
			return;
		}
		
		if( isFirstTouch == false ) {
			return ;
		}
		
		// gab is the finger movement since the last position OnDrag stored; OnEndDrag uses it as a
		// fling offset. prevpos is refreshed only below, after a move past the threshold.
		gab = eventData.position.y - prevpos;
		
		// Positive when the finger moves down the screen, which scrolls toward higher chapters and
		// requests loading upward.
		dragDistanceY = eventData.pressPosition.y - eventData.position.y;
		
		if( dragDistanceY > mMinDragDistance ) {
			mMapLoading = MoveDirection.Up;
			MapLoading(mMapLoading);
		}
		else if( dragDistanceY < -mMinDragDistance ) {
			mMapLoading = MoveDirection.Down;
			MapLoading(mMapLoading);
		}
		else {
			return; // 움직일 필요 없음.
		}
		
		float checkPosDown = 0;
		float checkPosUp = 0;
		GetCheckPos( ref checkPosDown, ref checkPosUp );
		
		// The panel follows the finger from where it was at drag start. For example, a start of
		// -609 and a 100 unit downward drag give -709, which is then clamped to the GetCheckPos
		// range.
		float movePosY = dragStartPosY - dragDistanceY;
		
		// The limits are positive distances, so the panel Y is negated for the comparison and the
		// clamped value is negated back.
		if ( -movePosY < checkPosDown ) {
			movePosY = -checkPosDown;
		} else if ( -movePosY > checkPosUp) {
			movePosY = -checkPosUp;
		}
		
		SetStageMovePos( movePosY);
		
		prevpos = eventData.position.y;
    }
    
    public void OnEndDrag( PointerEventData eventData)
    {
		if( IsTouch() ) {
			return;
		}
		
		if( isFirstTouch == false ) {
			return ;
		}
		
		// Drags shorter than 100 ms end without a tween and leave the panel where OnDrag placed
		// it.
		if( (System.DateTime.UtcNow - mDragStartTime).TotalMilliseconds < mMinDragMiliseconds ) {
			return;
		}

				
		dragDistanceY = eventData.pressPosition.y - eventData.position.y;
		
		float position = Panel_Stage_Transform.localPosition.y;
		
		float checkPosDown = 0;
		float checkPosUp = 0;
		GetCheckPos( ref checkPosDown, ref checkPosUp );
		
		// The fling target is the current position plus the last movement held in gab;
		// SpringMapEnd eases the panel there instead of setting it directly.
		float movePosY = position + gab;
		
		if( dragDistanceY > mMinDragDistance ) {
			mMapLoading = MoveDirection.Up;
			MapLoading(mMapLoading);
		}
		else if( dragDistanceY < -mMinDragDistance ) {
			mMapLoading = MoveDirection.Down;
			MapLoading(mMapLoading);
		}
		else {
			return; // 움직일 필요 없음.
		}
		
		
		if ( -movePosY < checkPosDown ) {
			movePosY = -checkPosDown;
		} else if ( -movePosY > checkPosUp) {
			movePosY = -checkPosUp;
		}
		
		SpringMapEnd( movePosY );
    }
	
    /// <summary>
    /// Works in positive map distance. A position already out of range springs straight back to the
    /// nearest limit. Otherwise chapters are requested when position plus acc comes within one map
    /// of either limit, and the panel eases to position plus acc, clamped to the range.
    /// </summary>
    private void AccPosition( float acc )
    {
		float position = -Panel_Stage_Transform.localPosition.y;
		
		float checkPosDown = 0;
		float checkPosUp = 0;
		GetCheckPos( ref checkPosDown, ref checkPosUp );
		
		if ( position < checkPosDown)
		{
			SpringMapEnd( -checkPosDown );
            return;
        }
		else if( position > checkPosUp)
		{
			SpringMapEnd( -checkPosUp );
			return;
		}
			
		if( position + acc > checkPosUp - mapSizeY )
		{
			MapLoading( MoveDirection.Up );
		}
		else if( position + acc < checkPosDown + mapSizeY )
		{
			MapLoading( MoveDirection.Down );
		}
		
		if ( position + acc < checkPosDown ) {
			SpringMapEnd( -checkPosDown );
		} else if ( position + acc > checkPosUp ) {
			SpringMapEnd( -checkPosUp );
		} else {
			float finalPosY = position + acc;
        	SpringMapEnd( -finalPosY );
		}
    }
	

	/// <summary>
	/// Stops any running tween first so it cannot overwrite the jump. A set LastPalyedChapter wins
	/// over level_zone for one call and leaves the home button visible; otherwise the button is
	/// hidden.
	/// </summary>
	public void MoveHome()
	{
		KillHotTween();
		
		int level_zone = Convert.ToInt32( PP_GamePlayDatas.GAMEINFOs.level_zone );
		
		if( LastPalyedChapter != -1 )
		{
			level_zone = LastPalyedChapter;
			LastPalyedChapter = -1;
			
			ShowHomeButton();
		}
		else
		{
			HideHomeButton();
		}
		
		MoveChapter( level_zone );
	}
	
	/// <summary>
	/// The panel position is set only inside the AdjustMap callback, from the center map's local Y,
	/// and the same callback hides the loading screen.
	/// </summary>
	public void MoveChapter( int chapter )
	{
		mWorldMapLoader.AdjustMap( chapter, delegate {
			Panel_Stage_Transform.transform.SetLocalPosY( -mWorldMapLoader.CenterMapTrans.localPosition.y );
			GameObject.Find( "PP_SceneManager" ).GetComponent<PP_SceneManager>().ShowLoading( false );	
		} );
	}
	
	/// <summary>
	/// Clamps game_level so it never exceeds StaticSet.MaxLevel.
	/// </summary>
	private static int CheckAndCorrectMaxLevel()
	{
		int level = Convert.ToInt32( PP_GamePlayDatas.GAMEINFOs.game_level );
		if( StaticSet.MaxLevel < level )
		{
			level = StaticSet.MaxLevel;
		}
		
		return level;
	}
	
	/// <summary>
	/// True only for levels strictly between 0 and StaticSet.MaxLevel, so MaxLevel itself is
	/// rejected.
	/// </summary>
	private static bool IsValidLevel( int level )
	{
		if( level < StaticSet.MaxLevel && level > 0 )
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Offsets movePos by the world Y of the object named "Stage_" plus the clamped level. When no
	/// such object exists, movePos is left unchanged.
	/// </summary>
	private void SetMapToLevelBallPos( ref float movePos )
	{
		int level = CheckAndCorrectMaxLevel();
		
		GameObject levelball = GameObject.Find( "Stage_" + level );
		
		if( levelball == null )
		{
			return;
		}
		
		movePos = movePos - levelball.transform.position.y;
	}
	
	/// <summary>
	/// Converts panel Y to a 1-based chapter by truncating distance over map height. For example, Y
	/// = -1300 gives 1300/609 = 2.13, truncated to 2, plus 1 gives chapter 3, which then goes
	/// through WorldMapLoader.CorrectChapter.
	/// </summary>
	public int GetCenteredChapter()
	{
		float realMapPos = -Panel_Stage_Transform.localPosition.y;
		int index = (int)(realMapPos*oneDevidMapSizeY)+1;
		
		WorldMapLoader.CorrectChapter( ref index );
		
		return index;
	}
	
	/// <summary>
	/// Jumps without a tween or any loading; for example, level_zone 4 places the panel at -1827.
	/// </summary>
	public void MoveHome_Force( int level_zone )
	{	
		float movePos = GetMapPosY( level_zone );   
		
		SetStageMovePos( movePos );
	}
	
	private void MoveHomeComplete()
	{
		SetStageNormalPos();
	}
	
	public void BroadcastMessage_ChangeOrientation()
	{
		MoveHome();
	}
	
	/// <summary>
	/// Up loads past the highest loaded stage while it is below StaticSet.MaxStage, triggering
	/// within two maps. Down loads below the lowest loaded stage while it is above 1, triggering
	/// within one map.
	/// </summary>
	private void MapLoading(MoveDirection type)
	{
		if(type == MoveDirection.Up)
		{
			if(mWorldMapLoader.CurrentMaxStage < StaticSet.MaxStage)
			{
				LoadMap(type, mWorldMapLoader.CurrentMaxStage, StaticSet.MaxStage, 2);
			}
		}
		else if(type == MoveDirection.Down)
		{
			if(mWorldMapLoader.CurrentMinStage > 1)
			{
				LoadMap(type, mWorldMapLoader.CurrentMinStage, 1, 1);
			}
		}
	}
	
	
	/// <summary>
	/// Does nothing while mWorldMapLoader.isLoading is true, so repeated requests from drag events
	/// during a load are ignored. The distance check compares panel Y with the edge stage's
	/// position: currentMax 5 sits at -2436, a panel at -1900 is 536 away, which is under 2*609, so
	/// loading starts.
	/// </summary>
	private void LoadMap(MoveDirection type, int currentMax, int max, int remainCount)
	{
		float cameraMovePosY = Panel_Stage_Transform.localPosition.y;
		float checkPosY = 0;
		float checkDiffrentY = 0;
		
		if(!mWorldMapLoader.isLoading)
		{ 
			if(mIsLoadingForce)
			{
				if(currentMax < stageLimit)
				{
					mWorldMapLoader.LoadMap(currentMax, MapLoadingComplete, type);	
				}
			}		
			else
			{		
				checkPosY = -(currentMax-1) * 609;
				checkDiffrentY = checkPosY - cameraMovePosY;
				checkDiffrentY = Mathf.Abs(checkDiffrentY);
			
				if(checkDiffrentY < 609 * remainCount)
				{
					mWorldMapLoader.LoadMap(currentMax, MapLoadingComplete, type);
				}
			}
		}
	}
	
	/// <summary>
	/// Restarts the key box manager after each chapter load finishes.
	/// </summary>
	private void MapLoadingComplete()
	{
		mKeyboxManager.Managed_Start();
	}
	
	/// <summary>
	/// The previous tween is killed first so two tweens never drive localPosition together. X is
	/// pinned to the screen center value, Z is kept, and TweenComplete runs on arrival.
	/// </summary>
	private void SpringMapEnd( float movePosY )
	{
		KillHotTween();

		hotTweener = HOTween.To( Panel_Stage_Transform, 0.3f, new TweenParms()
			.Prop("localPosition", new Vector3(GetScreenCenterPos(), movePosY, Panel_Stage_Transform.localPosition.z))
			.Ease(EaseType.EaseOutQuad)
			.OnComplete(TweenComplete));	
	}
	
	private float GetScreenCenterPos()
	{
		return 360f;
	}
	
	/// <summary>
	/// Panel Y for a chapter: chapter 1 is 0 and chapter 3 is -1218.
	/// </summary>
	private static float GetMapPosY( int level_zone )
	{
		return -(mapSizeY * (level_zone-1));
	}
	
	private void SetStageNormalPos()
	{
		Panel_Stage_Transform.SetLocalPosX( GetScreenCenterPos() );
	}
	
	private void SetStageMovePos( float movePosY )
	{
		Panel_Stage_Transform.SetLocalPosXY( GetScreenCenterPos(), movePosY );
	}
	
	/// <summary>
	/// Computes the home position: level_zone, reduced by one when IsOpenedLevel finds an unopened
	/// box for the current level, clamped to StaticSet.MaxStage, then turned into a panel Y.
	/// </summary>
	private static float GetMovePosByLevelZone()
	{
		int level_zone = Convert.ToInt32( PP_GamePlayDatas.GAMEINFOs.level_zone );
		
		bool isOpendedLevel = IsOpenedLevel( ref level_zone );
		
		CheckAndCorrectLevelZone( ref level_zone );
	
		return GetChapterPos( level_zone );
	}
	
	private static float GetChapterPos(int chapter)
	{
		float result = GetMapPosY( chapter );
		
		return result;
	}
	
	private static void  CheckAndCorrectLevelZone( ref int level_zone )
	{
		if( level_zone > StaticSet.MaxStage )
		{
			level_zone = StaticSet.MaxStage;
		}
	}
	
	/// <summary>
	/// Repeats the load request for the last drag direction, and does nothing while no direction
	/// has been set.
	/// </summary>
	private void TweenUpdate()
	{
		if(mMapLoading == MoveDirection.None)
		{
			return;
		}
		
		MapLoading(mMapLoading);
	}
	/// <summary>
	/// Runs after every SpringMapEnd tween; it clears forced loading and re-evaluates the home
	/// button from the resting position.
	/// </summary>
	private void TweenComplete()
	{
		 mIsLoadingForce = false;
		
		CheckFirstShowHome();
		
		int centerChapter = PP_ChapterMover.Instance.GetCenteredChapter();
		
		// 로딩되기 전인 보이지 않는 스테이지로 갔는지 체크
		Transform checkObject = mWorldMapLoader.FindChapterObject( centerChapter );
		// When the chapter under the panel has no object, MoveChapter has the loader adjust the
		// map to it and re-centers the panel.
		if( null == checkObject )
		{
			MoveChapter( centerChapter );
		}
	}
	
	/// <summary>
	/// Applies only when the previous scene was Loader or GamePlay. It checks the first box, in
	/// list order, whose opened is "false", and the loop stops there either way. If that box's
	/// level requirement matches game_level, the zone drops by one and false is returned, so
	/// level_zone 4 becomes 3.
	/// </summary>
	private static bool IsOpenedLevel( ref int level_zone )
	{
		bool result = true;
		
		if( PP_SceneManager.BeforeSceneName.Equals( "Loader" ) || PP_SceneManager.BeforeSceneName.Equals( "GamePlay" ) )
		{
			
		foreach( PP_TBOX tbox in PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs )
			{
				if( tbox.opened.Equals( "false" ) )
				{
					if( tbox.level_requirement.Equals( PP_GamePlayDatas.GAMEINFOs.game_level ) )
					{	
						level_zone = level_zone-1;
						result = false;
					}
					
					break;
				}
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// Stops the current map tween, if one has been started.
	/// </summary>
	private void KillHotTween()
	{
		if( hotTweener != null )
		{
			hotTweener.Kill();
		}
	}
}
