/*
 * Drives the slide-out chapter navigator, its dimming overlay, the Home button and the star total.
 * HOTween moves TransNaviMain and tweens alphaValue, which TweenUpdate copies to the black screen
 * sprite each frame. mIsMoving blocks a second toggle during a tween. OnMoveComplete shows or
 * hides the overlay, releases the touch lock when the navigator closes, and runs any queued action
 * once. SetNavigatorSize fits the panel to the screen height.
 */
using UnityEngine;
using Holoville.HOTween;

public class WorldMapNavigatorManager : Singleton<WorldMapNavigatorManager>, IInitObject{
    delegate void OnCloseNavigatorDelegate();

    public GameObject ButtonHome;
    public GameObject ButtonNavigator;
    public GameObject StarPoint;
    public Transform TransNaviMain;
    public SpriteRenderer SpriteBalckScreen;
    public tk2dSlicedSprite SpriteBackGround;
    public tk2dSlicedSprite SpriteInnerBackGround;
    public EasyFontTextMesh TotalStarPoint;
    public Transform UIMaskTop;
    public Transform UIMaskButtom;
    public BoxCollider NaviBoxCollider;

    private OnCloseNavigatorDelegate mOnCloseNavigatorDelegate;

    private bool mIsMoving;
    private bool mIsOpened;

    private const float mPosXIn = 0f;
    private const float mPosXOut = 100f;

    /// <summary>
    /// The open position slides the panel 275 units left.
    /// </summary>
    private Vector3 mPosOpen = new Vector3(-275, 0, 0);
    private Vector3 mPosClose = new Vector3(0, 0, 0);

    private const float mMoveTime = 0.3f;
    private const float mAlphaMax = 0.39f;
    private const float mAlphaMin = 0f;
    private const float mInnerBackGroundGab = 130f;
    private const float mGabWithInnerAndButtomMask = 140f;
    /// <summary>
    /// HOTween tweens this by the name "alphaValue", so renaming it breaks the fade.
    /// </summary>
    public float alphaValue = 0;
    void Start(){
        Init();

        SetNavigatorSize();
        SetTotalStarCount();
    }
    
    public void Init(){
        mIsMoving = false;
        mIsOpened = false;
        mOnCloseNavigatorDelegate = null;
        TransNaviMain.localPosition = mPosClose;
        SpriteBalckScreen.gameObject.SetActive(false);
        alphaValue = 0;
      }
    
    /// <summary>
    /// When the navigator is open it closes first, and the queued action sends the map home once
    /// the close finishes. When it is closed the map goes home immediately, and the queued action
    /// waits for the next completed move.
    /// </summary>
    public void OnClickButtonHome(){
        if (mIsOpened)
        {
            OnClickButtonNaviOnOff();
        }
        else
        {
            PP_SoundManager.PlaySound_ButtonClick();
                
            PP_ChapterMover.Instance.MoveHome();
        }
        mOnCloseNavigatorDelegate = () => {
            if (!mIsOpened) {
                PP_ChapterMover.Instance.MoveHome();
            }
        };
    }

    /// <summary>
    /// The click sound plays even while a tween is running and the click is ignored. The touch key
    /// added on opening must match the one OnMoveComplete removes.
    /// </summary>
    public void OnClickButtonNaviOnOff(){
        PP_SoundManager.PlaySound_ButtonClick();
            
        if (!mIsMoving)
        {
            mIsMoving = true;
            if (!mIsOpened){	
                mIsOpened = true;
                PP_ChapterMover.AddTouch("WorldMapNave");
                AdjustNaviPos();
                alphaValue = mAlphaMin;
                NaviMove(mPosOpen, mAlphaMax);
                PP_GamePlay.RefreshAllSceneText(gameObject);
            }else{
                mIsOpened = false;
                alphaValue = mAlphaMax;
                NaviMove(mPosClose, mAlphaMin);
            }
        }
    }

    /// <summary>
    /// The list runs from the highest chapter down, so the value is inverted. With MaxChpater 20,
    /// centred chapter 15 shifts to 17 and gives 0.85, so Value becomes 0.15. Chapter 1 shifts to
    /// -1 and is clamped to 0, giving Value 1.
    /// </summary>
    private static void AdjustNaviPos(){
        int chapter = Singleton<PP_ChapterMover>.Instance.GetCenteredChapter();
        if(chapter > WorldMapLoader.MaxChpater * 0.5f ){
            chapter += 2;
        } else {
            chapter -= 2;
        }
        float prgval = ((float)chapter / WorldMapLoader.MaxChpater );
        if(prgval > 1f){
            prgval = 1f;
        }
        if(prgval < 0f){
            prgval = 0;
        }
        Singleton<WorldMapNavigatorList>.Instance.ScrollableArea.Value = 1 - prgval;    
        
    }
    
    /// <summary>
    /// Both tweens last 0.3 seconds, and only the position tween reports completion.
    /// </summary>
    void NaviMove(Vector3 moveTo, float alphaTo){
        Holoville.HOTween.HOTween.To(TransNaviMain, mMoveTime, new TweenParms().Prop("localPosition",moveTo).Ease(EaseType.EaseOutBack).OnComplete(OnMoveComplete));
        HOTween.To(this, mMoveTime, new TweenParms().Prop("alphaValue", alphaTo).OnUpdate(TweenUpdate).Ease(EaseType.Linear));
    }
    
    void TweenUpdate(){
        SpriteBalckScreen.SetAlpha(alphaValue);        
    }
    
    void OnMoveComplete(){
        mIsMoving = false;
        SpriteBalckScreen.gameObject.SetActive(mIsOpened);
        
        if (!mIsOpened){
            PP_ChapterMover.RemoveTouch("WorldMapNave");
        }
            
        if(mOnCloseNavigatorDelegate != null){
            mOnCloseNavigatorDelegate();
            mOnCloseNavigatorDelegate = null;
        }
    }
    
    public void BroadcastMessage_ChangeOrientation(){
        SetNavigatorSize();
    }    
    
    /// <summary>
    /// A screen height of 960 gives an inner height of 830 and puts the bottom mask at y -820. The
    /// WorldMapNavigatorList on the same object must be present.
    /// </summary>
    public void SetNavigatorSize(){
        float screenExtentsHeight = Singleton<OrientationManager>.Instance.GetScreenExtentsHeight();
         
        float innerbgSize = screenExtentsHeight - mInnerBackGroundGab;
        
        if(innerbgSize < 0){
            innerbgSize = 0;
        }
        
        SpriteBackGround.dimensions = new Vector2(SpriteBackGround.dimensions.x, screenExtentsHeight);
        SpriteInnerBackGround.dimensions = new Vector2(SpriteInnerBackGround.dimensions.x, innerbgSize);
        
        UIMaskButtom.SetLocalPosY(- screenExtentsHeight + mGabWithInnerAndButtomMask );
        NaviBoxCollider.size = new Vector3(NaviBoxCollider.size.x, innerbgSize, NaviBoxCollider.size.z);
        GetComponent<WorldMapNavigatorList>().SetNaviScrollSize();
    }
    
    public void SetTotalStarCount(){
        TotalStarPoint.Text = string.Format("{0}/{1}", PP_PreferenceManager.GetUserTotalStarCount(), StaticSet.MaxStarCount);
    }
    
}
