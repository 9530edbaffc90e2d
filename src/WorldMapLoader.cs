using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps at most eight chapter map objects under Panel_Stage, loaded around the player's chapter
/// and reused in place once that cap is hit.
/// </summary>
public class WorldMapLoader : MonoBehaviour {
    public delegate void LoadMapCompleteDelegate();
    public GameObject       Panel_Stage;
    public int              CurrentMaxStage;
    /// <summary>
    /// 10000 is a sentinel above any real chapter, so the first loaded chapter always becomes the
    /// minimum.
    /// </summary>
    public int              CurrentMinStage = 10000;
    public KeyboxManager mKeyboxManager;
    public PP_LockedManager mPP_LockedManager;
    
    /// <summary>
    /// Cap on instantiated chapter maps; ReLoadMapCoroutineOnStart asks for exactly eight chapters,
    /// from stage-3 to stage+4.
    /// </summary>
    const int mMaxLoadableChapterCount = 8;
    static int mMaxChpater = StaticSet.MaxStage;
    static int mMinChapter = 1;
    
    private bool                   isFirst = true;
    private int                    mCurLodedChpater = 0;
    public bool                     isLoading = false;
    public LoadMapCompleteDelegate mLoadMapCompleteDelegate;
    public PP_ChapterMover mChapterMover;
    public ChapterManager CurrentCenterChapter;
   
    private List<GameObject>           mChapterObjectList;
                        
    [HideInInspector]
    public static  int MinChapter{
        get{
            return mMinChapter;
        }
    }
    
    [HideInInspector]
    public static  int MaxChpater{
        get{
            return mMaxChpater;
        }
    }
    
    /// <summary>
    /// Clears any loaded chapters but loads none itself; the callback fires at once, and chapter
    /// objects come later through AdjustMap or LoadMap.
    /// </summary>
    public void Managed_Start(LoadMapCompleteDelegate loadMapCompleteDelegate){     
        // The static initializer may have run before the game info came, when the chapter count
        // was not known yet, so it is read again here.
        mMaxChpater = StaticSet.MaxStage;
        ResetChapterObjectList();
        mChapterObjectList       = new List<GameObject>();     
        int chapter = System.Convert.ToInt32( PP_GamePlayDatas.GAMEINFOs.level_zone );
        CorrectChapter(ref chapter);     
        
        if(loadMapCompleteDelegate != null){
            loadMapCompleteDelegate();
        }
    }
    
    private int mJumpChapter;
    
    /// <summary>
    /// Chapters below 1 are ignored and larger ones are clamped to MaxChpater, then the loading
    /// overlay is shown until LoadMapEndProcess hides it.
    /// </summary>
    public void AdjustMap( int chapter,  LoadMapCompleteDelegate _LoadMapCompleteDelegate ){        
        if (chapter < 1){
            return;
        }
        
        if (chapter > MaxChpater){
            chapter = MaxChpater;
        }
        
        mLoadMapCompleteDelegate = _LoadMapCompleteDelegate;  
        GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().ShowLoading(true);
        StartCoroutine("ReLoadMapCoroutineOnStart", chapter); 
    }
    
    /// <summary>
    /// Loads the neighbour of the given chapter, one above for Up and one below for Down. Any other
    /// direction starts nothing and leaves isLoading true.
    /// </summary>
    public void LoadMap(int chapter,  LoadMapCompleteDelegate loadMapCompleteDelegate, PP_ChapterMover.MoveDirection moveDirection ){ 
        if (chapter < 1){
            return;
        }
        isLoading = true;        
        mLoadMapCompleteDelegate = loadMapCompleteDelegate;  
        if(moveDirection == PP_ChapterMover.MoveDirection.Up){
            StartCoroutine("LoadMapCoroutine", chapter + 1 );
        } else if(moveDirection == PP_ChapterMover.MoveDirection.Down){ 
            StartCoroutine("LoadMapCoroutine", chapter - 1 );
        }   
    }
    
    private IEnumerator LoadMapCoroutine(int chapter){
        CheckFindInsert(chapter, false);
        LoadMapEndProcess();
        yield return null;
    }
    
    /// <summary>
    /// The callback runs before keyboxes and the lock are refreshed, and isLoading is cleared last
    /// so callers see loading until the whole step finishes.
    /// </summary>
    private void LoadMapEndProcess(){       
        if(mLoadMapCompleteDelegate != null){
            mLoadMapCompleteDelegate();
        }
        
        KeyboxManager.Instance.KeyBoxInit();
        AdjustLock();
        GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
        isLoading = false;        
    }
    
    /// <summary>
    /// Reattaches the stage lock to the player's current chapter object if it is loaded; otherwise
    /// the lock parent stays as it was.
    /// </summary>
    private void AdjustLock(){
        int  chapterZone = System.Convert.ToInt32( PP_GamePlayDatas.GAMEINFOs.level_zone );
        CorrectChapter(ref chapterZone);     
        Transform lockTrans =  Panel_Stage.transform.FindChild("Chapter_" + chapterZone );
        GameObject lockObj = null;
        if(null != lockTrans){
            lockObj = lockTrans.gameObject;
            PP_LockedManager.Instance.SetStageLockParent(lockObj );
        }
    }
   
    /// <summary>
    /// Detaches the lock before destroying chapters so it is not destroyed along with its parent.
    /// DestroyImmediate removes the objects at once, so the name lookups that follow cannot find
    /// them.
    /// </summary>
    private void ResetChapterObjectList(){
        PP_LockedManager.Instance.SetStageLockParent(null );
        if(mChapterObjectList != null) {
            foreach(var delObject in mChapterObjectList) {
                DestroyImmediate(delObject);
            }
            mChapterObjectList.Clear();
        }
        
        mCurLodedChpater = 0;
        CurrentMinStage = 10000;
        CurrentMaxStage = 0;  
    }
   
    /// <summary>
    /// Rebuilds the window of chapters around stageNum; out-of-range or still-locked chapters are
    /// skipped by CheckValidChapter.
    /// </summary>
    private IEnumerator ReLoadMapCoroutineOnStart( int stageNum ){
        ResetChapterObjectList();
        CheckFindInsert(stageNum  - 3 , true);
        CheckFindInsert(stageNum  - 2 , true);
        CheckFindInsert(stageNum  - 1 , true);
        // The centre chapter is assumed valid; if CheckFindInsert returns null here, reading
        // .transform throws.
        CenterMapTrans = CheckFindInsert(stageNum  , true).transform;
        CheckFindInsert(stageNum  + 1 , true);
        CheckFindInsert(stageNum  + 2 , true);
        CheckFindInsert(stageNum  + 3 , true);
        CheckFindInsert(stageNum  + 4 , true);
        LoadMapEndProcess();
        yield return null;  
    }
    
    /// <summary>
    /// Vertical spacing between chapter maps in local units; chapter 3 sits at y = 2 * 609 = 1218.
    /// </summary>
    public const int MapSize = 609;
    public Transform CenterMapTrans;
    
    public static void CorrectChapter(ref int chapter){
        if(chapter < mMinChapter){
            chapter = mMinChapter;
        }
        if(chapter > mMaxChpater){
            chapter = mMaxChpater;
        }
    }
    
    /// <summary>
    /// A chapter is valid when it is in range and no more than one past the player's zone, so the
    /// next locked chapter still shows. With zone 5, chapters 1 to 6 are valid.
    /// </summary>
    public static bool CheckValidChapter(int chapter){
        int maxAvailableLockLevel = System.Convert.ToInt32( PP_GamePlayDatas.GAMEINFOs.level_zone );
        if(chapter >= mMinChapter && chapter <= mMaxChpater && chapter <= maxAvailableLockLevel + 1){
            return true;
        }
        return false;
    }
    
    void CheckAndSetMinStage(int addChapter){
        if(CurrentMinStage > addChapter){
            CurrentMinStage = addChapter;
        }  
    }
    
    void CheckAndSetMaxStage(int addChapter){
        if(CurrentMaxStage < addChapter){
            CurrentMaxStage = addChapter;
        }   
    }
    
    private bool isLoadNew;  
    
    /// <summary>
    /// Places a chapter object, re-sorts the list and rescales for orientation. The lock goes on
    /// the chapter at or above the player's clamped zone, so the last chapter processed at or above
    /// the zone ends up holding it.
    /// </summary>
    private GameObject CheckFindInsert(int chapter, bool jumpStage){
        GameObject retGameObject = null;
        if( CheckValidChapter(chapter) ) {                      
            retGameObject = GetChapterObject(chapter);
            retGameObject = SetMapInfo(retGameObject, chapter);
            SortChapterObjectList();
            SetScaleByOrientation() ;
            int maxAvailableLockLevel = System.Convert.ToInt32( PP_GamePlayDatas.GAMEINFOs.level_zone );
            CorrectChapter(ref maxAvailableLockLevel);     
            if(chapter >= maxAvailableLockLevel){
                GameObject lockObj = null;
                PP_LockedManager.Instance.SetStageLockParent(retGameObject);
            } else {
                Transform lockTrans =  retGameObject.transform.FindChild("Stage_Lock");
                if(null != lockTrans){
                    PP_LockedManager.Instance.SetStageLockParent(null );
                }
            }
        }
        
        return retGameObject;
    }
    
    public Transform FindChapterObject(int chapter){
        Transform retTrans   = Panel_Stage.transform.FindChild("Chapter_" + chapter );
        
        return retTrans;
    }
    
    /// <summary>
    /// Below the cap a new map is instantiated. At the cap an existing object is recycled: the
    /// highest one when the new chapter extends the minimum, otherwise the lowest. This relies on
    /// the list being sorted by chapter.
    /// </summary>
    private GameObject GetChapterObject(int chapter){
        Transform reTrans   = FindChapterObject(chapter);                
        GameObject retObj = null;
        if(null != reTrans){
            retObj = reTrans.gameObject;
        }
        if(null == retObj){                      
            CheckAndSetMinStage(chapter);
            CheckAndSetMaxStage(chapter);
            
            // The min and max were already widened above, so the recycle branch can test chapter
            // == CurrentMinStage and then shrink the opposite end.
            if(mCurLodedChpater < mMaxLoadableChapterCount) {
                mCurLodedChpater ++; 
                LoadMapObject(chapter, ref retObj);
                mChapterObjectList.Add(retObj);
            } else { 
                if(chapter == CurrentMinStage) {
                    retObj = mChapterObjectList[mChapterObjectList.Count - 1];
                    CurrentMaxStage --;
                }else {                    
                    retObj = mChapterObjectList[0];
                    CurrentMinStage ++;
                }                
            }
        }
        return retObj;
    }
    
    private void SortChapterObjectList(){
        mChapterObjectList.Sort(
        (GameObject x, GameObject y) => {
            return x.GetComponent<ChapterManager>().ChapterNum.CompareTo(y.GetComponent<ChapterManager>().ChapterNum);
            }
        );
    }
    
    private GameObject SetMapInfo(GameObject mapObject, int chapter){
        mapObject.transform.parent = Panel_Stage.transform;    
        // Each chapter stacks upward by MapSize; z moves 0.01 closer per chapter so higher
        // chapters draw in front where they overlap.
        mapObject.transform.localPosition = new Vector3(0 , (chapter - 1 ) * MapSize , - chapter * 0.01f);        
        mapObject.transform.localScale    = Vector3.one ;
        ChapterManager script = mapObject.GetComponent<ChapterManager>();
        script.ChapterNum = chapter;
        return mapObject;
    }
    
    private static void LoadMapObject(int addChapter, ref GameObject loadGO){              
        // Even and odd chapters alternate between two prefabs, so neighbouring maps use different
        // art.
        if(addChapter % 2 == 0) {
            loadGO = Instantiate(Resources.Load("WorldMap/ChapterEven")) as GameObject;
        } else {
            loadGO = Instantiate(Resources.Load("WorldMap/ChapterOdd")) as GameObject;
        }        
    }
    
    /// <summary>
    /// Rescales every object tagged Stages or Keyboxs scene-wide: full size in portrait, 0.8 in
    /// landscape. Other orientations leave scales untouched.
    /// </summary>
    private static void SetScaleByOrientation(){
        if(OrientationManager.currentOrientation == ScreenOrientation.Portrait){
            GameObject[] references = GameObject.FindGameObjectsWithTag("Stages")  ;
            foreach(GameObject obj in references){
                obj.transform.localScale = new Vector3( 1 ,1 , 1);
            }
            
            GameObject[] keyboxes = GameObject.FindGameObjectsWithTag("Keyboxs")  ;
            foreach(GameObject obj in keyboxes){
                obj.transform.localScale = new Vector3( 1f, 1f, 1f );
            }
            
        } else if(OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft 
        || OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight ){
            GameObject[] references = GameObject.FindGameObjectsWithTag("Stages")  ;
            foreach(GameObject obj in references){
                obj.transform.localScale = new Vector3( 0.8f, 0.8f, 1f);
            }
            
            GameObject[] keyboxes = GameObject.FindGameObjectsWithTag("Keyboxs")  ;
            foreach(GameObject obj in keyboxes){
                obj.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            }      
        }
    }
}
