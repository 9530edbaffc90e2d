/*
 * Drives the box key display on the world map from the box list in PP_GamePlayDatas. Keybox
 * objects register themselves through SetKeyBox. Managed_Start stores free-key unlock deadlines
 * and builds the kid-to-star-requirement table that those boxes read. CheckView picks an unopened
 * box, sums the stars of its zone, shows earned or sent keys on PP_LockedManager and opens key
 * boxes. CheckAndOpenLocked then raises IsOpenLocked when all three keys are shown and the level
 * requirement is met. After the open-box reply, the coroutine plays the unlock animation, copies
 * the new progress in, marks the box opened and reruns CheckView.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class KeyboxManager : Singleton<KeyboxManager> {

    /// <summary>
    /// Starting value for the search over unopened boxes; it stays 9999 when none is unopened, and
    /// its value after CheckView names the box the open flow marks and navigates to.
    /// </summary>
    public int lastTid = 9999;
    public int lastKid;
    public PP_LockedManager mPP_LockedManager;
    public PP_WorldMap_StartPoint mPP_WorldMap_StartPoint;
    public PP_UI_Coin mPP_UI_Coin;
    public PP_UI_Ruby mPP_UI_Ruby;
    public PP_ChapterMover mChapterMover;
    public PP_StartingPointChecker mPP_StartingPointChecker;

    public GameObject ani_unlock;
    public GameObject Img_lock;

    /// <summary>
    /// Keyed by KeyNum - 1 as passed in by Keybox, so index 0 holds the box with KeyNum 1.
    /// </summary>
    Dictionary<int, GameObject> Keyboxs = new Dictionary<int, GameObject>();
    public Dictionary<int, int> KeyBoxNeedStarDictionary = new Dictionary<int, int>();

    private int keysenderCount;

    public Dictionary<int, GameObject> GetKeybox()
    {
        return Keyboxs;
    }

    public void Managed_Start()
    {
        CheckFreeTime();
        SetKeyBoxNeedStarDictionary();
    }

    public void KeyBoxInit()
    {
        CheckView();
    }

    public long GetUnlockTime()
    {
        long timeInTick = 0;
        // Only a game_level of the form 10n+1 yields a deadline. For example, game_level "21"
        // gives 20, which divides by 10, so temp is 2 and the wait is 180 minutes. Any other level
        // returns 0.
        int mCurrent_Chapter = int.Parse(PP_GamePlayDatas.GAMEINFOs.game_level) - 1;
        if(mCurrent_Chapter % 10 == 0)
        {
            int temp = mCurrent_Chapter / 10;
            string mPP_PreferenceString = PP_PreferenceManager.GetFreeTimeCheck(temp);
            // A stored 0 means no deadline yet, so one is computed and saved; a nonzero stored
            // value is returned unchanged as the saved tick deadline.
            long milliSeconds = long.Parse(mPP_PreferenceString);
            if(milliSeconds == 0)
            {
                if (temp <= 6) //단계별로 시간 조정
                {
                    timeInTick = 180 * 60; //3시간
                }
                else if (temp <= 10)
                {
                    timeInTick = 360 * 60; //6시간
                }
                else if (temp <= 15)
                {
                    timeInTick = 540 * 60; //9시간
                }
                else if (temp <= 20)
                {
                    timeInTick = 720 * 60; //12시간
                }
                else
                {
                    timeInTick = 1080 * 60; //18시간
                }

                // Converts seconds to ticks: one DateTime tick is 100 ns, so there are 10,000,000
                // per second. 10800 s becomes 108,000,000,000 ticks, which are added to UtcNow to
                // get an absolute UTC deadline.
                timeInTick *= 10000000;
                timeInTick = DateTime.UtcNow.Ticks + timeInTick;

                PP_PreferenceManager.SetFreeTimeCheck(temp, timeInTick.ToString());
                Singleton<NotificationChecker>.Instance.ResetUnlockStageNoti();
            }
            else
            {
                timeInTick = milliSeconds;
            }       
        }
        return timeInTick;
    }

    public void RequestFreeKey()
    {
        
        // The request is sent only in the Facebook state, and its response handler does nothing.
        if(SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook)
        {
            Debug.Log("Protocol_Check_Free_Key.Request");
            Protocol_Check_Free_Key.Request(this.gameObject.name, "Protocol_Check_Free_Key_Response");
        }
    }

    private void Protocol_Check_Free_Key_Response()
    {
    }

    void CheckFreeTime()
    {
        // Treats free_key_waiting_time as remaining seconds and turns it into an absolute tick
        // deadline keyed by the box tid, overwriting any saved one. Opened boxes, and boxes whose
        // waiting time is null or "0", keep what was saved.
        if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook)
        {
            foreach (PP_TBOX TBOX in PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs)
            {
                
                if (TBOX.opened.Equals("false") && TBOX.free_key_waiting_time != null)
                {
                    if (!TBOX.free_key_waiting_time.Equals("0"))
                    {
                        Debug.Log(TBOX.free_key_waiting_time);
                        
                        long timeInTick1 = DateTime.UtcNow.Ticks + (long.Parse(TBOX.free_key_waiting_time) * 10000000);
                        PP_PreferenceManager.SetFreeTimeCheck(int.Parse(TBOX.tid), timeInTick1.ToString());
                        Singleton<NotificationChecker>.Instance.ResetUnlockStageNoti();
                    }
                }
            }
        }
    }

    public void SetKeyBox(int keyBoxNum, GameObject keyBoxObject)
    {   
        // Re-registering an index replaces the earlier object, so the last Keybox given that
        // KeyNum wins.
        if (!Keyboxs.ContainsKey(keyBoxNum))
        {
            Keyboxs.Add(keyBoxNum, keyBoxObject);
        }
        else
        {
            Keyboxs[keyBoxNum] = keyBoxObject;
        }
    }

    void CheckKeySender()
    {
        // Counts senders only for the unopened box whose tid is level_zone - 1, and only while
        // game_level is the first level of that zone. For example, level_zone 3 matches tid 2 only
        // at game_level 21. SetKeyView consumes this count one per unearned key.
        keysenderCount = 0;

        for (int i = 0; i < PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs.Length; i++)
        {
            if (PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs[i].KEYSENDERs != null)
            {
                if (PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs[i].KEYSENDERs.SENDERs != null)
                {
                    if (Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.level_zone) == Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs[i].tid) + 1
                        && (Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.level_zone) - 1) * 10 + 1 == Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.game_level)
                        && PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs[i].opened.Equals("false"))
                    {
                        keysenderCount = keysenderCount + (PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs[i].KEYSENDERs.SENDERs.Length);
                    }
                }
            }
        }
    }

    public void SetKeyBoxNeedStarDictionary()
    {
        // Rebuilt from scratch on each call. Entries whose kid or star_requirement fail to parse
        // are skipped, and for a duplicate kid the first one seen stays.
        KeyBoxNeedStarDictionary = new Dictionary<int, int>();
        int kid = 0;
        int starRequirement = 0;
        foreach (var tbox in PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs)
        {
            //Key 갯수
            if (tbox.STARKEYINFO == null)
                continue;
            foreach (PP_STARKEY keyInfo in tbox.STARKEYINFO.STARKEYs)
            {
                if (int.TryParse(keyInfo.kid, out kid) && int.TryParse(keyInfo.star_requirement, out starRequirement))
                {
                    if (!KeyBoxNeedStarDictionary.ContainsKey(kid))
                    {
                        KeyBoxNeedStarDictionary.Add(kid, starRequirement);
                    }
                }
            }
        }
    }

    public void CheckView()
    {
        int zoneLevel = Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.level_zone);
        int pointStar = Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.star_point);
        int starkeyCount = 0;
        bool isShowKeyBox = false;
        lastTid = 9999;

        CheckKeySender();

        // Because of the break, the first unopened box in array order with a tid below 9999 is
        // taken, and its level_zone replaces the player's zone for everything below.
        foreach (PP_TBOX TBOX in PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs)
        {
            if (TBOX.opened.Equals("false"))
            {
                if (lastTid > Convert.ToInt32(TBOX.tid))
                {
                    lastTid = Convert.ToInt32(TBOX.tid);
                    zoneLevel = Convert.ToInt32(TBOX.level_zone);
                    break;
                }
            }
        }

        // Sums saved stars over the zone's ten levels; zone 3 covers levels 21 through 30.
        int zone_star_point = 0;
        int j = 1 + (zoneLevel-1) * 10;
        for (int i = j ; i <= zoneLevel*10 ; i++)
        {
            zone_star_point += PP_PreferenceManager.GetStarCount(i);
        }

        int CheckKeyBoxLock_tid = 0;
        foreach (PP_TBOX TBOX in PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs)
        {
            // An exception while handling one box drops the rest of that box, and the loop goes on
            // with the next one.
            try
            {
                // Keys are displayed only for boxes whose zone is at or below the chosen zone.
                if (zoneLevel < Convert.ToInt32(TBOX.level_zone))
                {
                    isShowKeyBox = false;
                }
                else
                {
                    isShowKeyBox = true;
                }

                starkeyCount = 0;
                // A box without star keys gets an empty array, so the key loop does nothing for
                // it.
                if (TBOX.STARKEYINFO == null)
                {
                    TBOX.STARKEYINFO = new PP_STARKEYINFO();
                    TBOX.STARKEYINFO.STARKEYs = new PP_STARKEY[0];
                }
                foreach (PP_STARKEY STARKEY in TBOX.STARKEYINFO.STARKEYs)
                {
                    // starkeyCount is the 1-based position of this key within its box, and it is
                    // the slot number passed to SetKeyView.
                    starkeyCount++;

                    // Only keys whose Keybox registered under kid - 1 are considered, and the loop
                    // stops at the first kid above StaticSet.MaxKeyBox, for opened boxes too.
                    if (Keyboxs.ContainsKey(Convert.ToInt32(STARKEY.kid) - 1))
                    {
                        if (TBOX.opened.Equals("false"))
                        {
                            if (Convert.ToInt32(STARKEY.kid) - 1 >= StaticSet.MaxKeyBox)
                                break;

                            // Without enough zone stars, the slot may still be filled from
                            // keysenderCount. With enough stars, the slot shows as earned, and a
                            // kid above the saved CheckKeyBoxLock value opens key boxes, unless
                            // the saved value is -1, in which case the kid is only remembered.
                            if (zone_star_point < Convert.ToInt32(STARKEY.star_requirement))
                            {
                                if (isShowKeyBox)
                                    SetKeyView(ref starkeyCount);
                            }
                            else
                            {
                                if (isShowKeyBox)
                                {
                                    mPP_LockedManager.SetKeyView(starkeyCount, true);
                                    
                                    // Open Key Box
                                    if (Convert.ToInt32(STARKEY.kid) > Convert.ToInt32(PP_PreferenceManager.GetCheckKeyBoxLock()))
                                    {
                                        if (Convert.ToInt32(PP_PreferenceManager.GetCheckKeyBoxLock()) == -1)
                                        {
                                            CheckKeyBoxLock_tid = Convert.ToInt32(STARKEY.kid);
                                        }
                                        else
                                        {
                                             OpenKeyBox(STARKEY.kid);
                                        }
                                    }
                                }
                            }
                        }
                        else    // TBOX.opened.Equals("true")
                        {
                            if (Convert.ToInt32(STARKEY.kid) - 1 >= StaticSet.MaxKeyBox)
                                break;
                        }
                    }
                }

                // Both branches write CheckKeyBoxLock_tid whenever the saved value is -1; that is
                // 0 if no earned key was found so far, and later boxes compare against the written
                // value.
                if (Convert.ToInt32(PP_PreferenceManager.GetCheckKeyBoxLock()) == -1 && CheckKeyBoxLock_tid != 0)
                {
                    PP_PreferenceManager.SetCheckKeyBoxLock(CheckKeyBoxLock_tid.ToString());
                }
                else if ((Convert.ToInt32(PP_PreferenceManager.GetCheckKeyBoxLock()) == -1) && 
                        CheckKeyBoxLock_tid == 0)
                {
                    PP_PreferenceManager.SetCheckKeyBoxLock(CheckKeyBoxLock_tid.ToString());
                }
            }
            catch (Exception e)
            {}
        }

        // Runs after the key slots are updated, so it sees the isShowKey flags just set.
        CheckAndOpenLocked();
    }

    void SetKeyView(ref int starkeyCount)
    {
        // Each unearned key consumes one counted sender. While any remain the slot is shown as
        // filled, and if IsKeyReceived is set the lock icons are refreshed.
        if (keysenderCount > 0)
        {
            keysenderCount--;
            mPP_LockedManager.SetKeyView(starkeyCount, true);
            if (mPP_WorldMap_StartPoint.IsKeyReceived)
            {
                BeforeHideKey();
            }
        }
        else
        {
            mPP_LockedManager.SetKeyView(starkeyCount, false);
        }

    }

    void OpenKeyBox(string kid)
    {
        //여기서 key box 숨겨주자, setfalse

        print("OpenKeyBox / kid = " + kid);

        // Hides registered boxes at indexes 0 to kid - 2, which are KeyNum 1 up to kid - 1; kid
        // "4" hides indexes 0, 1 and 2. An index that was never registered throws and is skipped.
        for (int i = 0; i < Convert.ToInt32(kid) - 1; i++)
        {
            try
            {
                Keyboxs[i].SetActive(false);
            }
            catch (Exception e)
            {}
        }

        // Saving kid here means CheckView opens this key only once, since only a kid above the
        // saved value reaches OpenKeyBox.
        PP_PreferenceManager.SetCheckKeyBoxLock(kid);
        mPP_WorldMap_StartPoint.IsKeyReceived = true;
        BeforeHideKey();
    }

    void BeforeHideKey()
    {
        // Maps shown keys to icons. With one key, all three slots show the lock image; with two,
        // the first shows the inlock image; with all three, the first two do. Any other pattern
        // leaves the icons as they were.
        if (mPP_LockedManager.isShowKey_1 && !mPP_LockedManager.isShowKey_2 && !mPP_LockedManager.isShowKey_3)
        {
            mPP_LockedManager.key_inlock001.SetActive(false);
            mPP_LockedManager.key_lock001.SetActive(true);
            mPP_LockedManager.key_inlock002.SetActive(false);
            mPP_LockedManager.key_lock002.SetActive(true);
            mPP_LockedManager.key_inlock003.SetActive(false);
            mPP_LockedManager.key_lock003.SetActive(true);
        }
        else if (mPP_LockedManager.isShowKey_1 && mPP_LockedManager.isShowKey_2 && !mPP_LockedManager.isShowKey_3)
        {
            mPP_LockedManager.key_inlock001.SetActive(true);
            mPP_LockedManager.key_lock001.SetActive(false);
            mPP_LockedManager.key_inlock002.SetActive(false);
            mPP_LockedManager.key_lock002.SetActive(true);
            mPP_LockedManager.key_inlock003.SetActive(false);
            mPP_LockedManager.key_lock003.SetActive(true);
        }
        else if (mPP_LockedManager.isShowKey_1 && mPP_LockedManager.isShowKey_2 && mPP_LockedManager.isShowKey_3)
        {
            mPP_LockedManager.key_inlock001.SetActive(true);
            mPP_LockedManager.key_lock001.SetActive(false);
            mPP_LockedManager.key_inlock002.SetActive(true);
            mPP_LockedManager.key_lock002.SetActive(false);
            mPP_LockedManager.key_inlock003.SetActive(false);
            mPP_LockedManager.key_lock003.SetActive(true);
        }
    }

    public void SetLastKey()
    {
        // lastTid is not reset here, so this can only lower it, to the first unopened box in array
        // order with a smaller tid.
        foreach (PP_TBOX TBOX in PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs)
        {
            if (TBOX.opened.Equals("false"))
            {
                if (lastTid > Convert.ToInt32(TBOX.tid))
                {
                    lastTid = Convert.ToInt32(TBOX.tid);
                    break;
                }
            }
        }
    }

    public void CheckAndOpenLocked()
    {
        foreach (PP_TBOX TBOX in PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs)
        {
            if (TBOX.opened.Equals("false"))
            {
                if (lastTid > Convert.ToInt32(TBOX.tid))
                {
                    lastTid = Convert.ToInt32(TBOX.tid);
                    break;
                }
            }
        }

        // Opens the lock only for the box matching lastTid, and only while it is unopened, all
        // three keys are shown and game_level has reached its level_requirement. The search stops
        // at that box either way.
        for (int i = 0; i < PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs.Length; i++)
        {
            if (PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs[i].tid.Equals(lastTid.ToString()))
            {
                if (PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs[i].opened.Equals("false"))
                {
                    if (mPP_LockedManager.isShowKey_1 && mPP_LockedManager.isShowKey_2 && mPP_LockedManager.isShowKey_3)
                    {
                        if (Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.game_level) >= Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs[i].level_requirement))
                        {
                            OpenLocked();   
                        }
                    }
                }
                break;
            }
        }   
    }

    public bool AllLevelClearInUserMaxChapterButNotOpenKey()
    {
        // Checked only after coming from the Loader or GamePlay scene, and only the first unopened
        // box in array order is compared. The result is true when its level_requirement string
        // equals game_level exactly.
        int gamelevel = int.Parse(PP_GamePlayDatas.GAMEINFOs.game_level);
        bool Result = true;

        if ((PP_SceneManager.BeforeSceneName.Equals("Loader") || PP_SceneManager.BeforeSceneName.Equals("GamePlay")))
        {
            foreach (PP_TBOX temp in PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs)
            {
                if (temp.opened.Equals("false"))
                {
                    if (temp.level_requirement.Equals(PP_GamePlayDatas.GAMEINFOs.game_level))
                    {
                        gamelevel--;
                        Result = false;
                    }
                    break;
                }
            }
        }

        return (Result == false);
    }

    public void OpenLocked()
    {
        // Sets the start point's IsOpenLocked flag and does nothing else here.
        mPP_WorldMap_StartPoint.IsOpenLocked = true;
    }

    public void Protocol_Open_Tbox_Response(SOLITAIRE_Open_Tbox xmlSOLITAIRE_Open_Tbox)
    {
        // The reply is ignored unless all three key slots are shown.
        if (mPP_LockedManager.isShowKey_1 && mPP_LockedManager.isShowKey_2 && mPP_LockedManager.isShowKey_3)
        {
            StartCoroutine("Protocol_Open_Tbox_Response_Coroutine", xmlSOLITAIRE_Open_Tbox);
        }
    }
    
    /// <summary>
    /// The timeline is a 1 s wait, the unlock animation and sound, 0.5 s, TweenUp, another 1 s, and
    /// then the lock image returns and the reply's level, coin, jewel and zone are applied.
    /// </summary>
    public IEnumerator Protocol_Open_Tbox_Response_Coroutine(SOLITAIRE_Open_Tbox xmlSOLITAIRE_Open_Tbox)
    {
        yield return new WaitForSeconds(1.0f);
        
        ani_unlock.SetActive(true);
        Img_lock.SetActive(false);
        ani_unlock.GetComponent<Animator>().Play("Anim_unlock");

        //Sound_Unlock
        PP_SoundManager.PlaySound_UnlockStage();

        yield return new WaitForSeconds(0.5f);
        
        mPP_LockedManager.TweenUp();
        
        yield return new WaitForSeconds(1.0f);

        ani_unlock.SetActive(false);
        Img_lock.SetActive(true);
        PP_GamePlayDatas.GAMEINFOs.game_level = xmlSOLITAIRE_Open_Tbox.game_level;
        PP_GamePlayDatas.GAMEINFOs.coin = xmlSOLITAIRE_Open_Tbox.coin;
        PP_GamePlayDatas.GAMEINFOs.jewel = xmlSOLITAIRE_Open_Tbox.jewel;
        PP_GamePlayDatas.GAMEINFOs.level_zone = xmlSOLITAIRE_Open_Tbox.level_zone;
        mPP_UI_Coin.ResetCount();
        mPP_UI_Ruby.ResetCount();
        

        // The box is marked opened before CheckView so that CheckView's search skips it. CheckView
        // resets lastTid, so the AdjustNavigationChapter call at the end gets the next unopened
        // box's tid, or 9999 if none is left.
        for (int i = 0; i < PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs.Length; i++)
        {
            if (PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs[i].tid.Equals(lastTid.ToString()))
            {
                PP_GamePlayDatas.GAMEINFOs.TBOXINFO.TBOXs[i].opened = "true";
                break;
            }
        }

        CheckView();

        // Clears all three key slots after CheckView, so any slot it just showed is hidden again.
        mPP_LockedManager.SetLockPos();
        mPP_LockedManager.SetKeyView(1, false);
        mPP_LockedManager.SetKeyView(2, false);
        mPP_LockedManager.SetKeyView(3, false);


        // From here the map is refreshed for the new game_level: it moves home, redraws the ball
        // of the Stage_ object with that number, resets the starting point, and saves device data
        // only for guests.
        mChapterMover.MoveHome();

        //Sound_Level Clear
        PP_SoundManager.PlaySound_LevelClear();

        //PP_Stage_X 의 stageX.ballSpirte 바꾸기
        GameObject.Find("Stage_" + PP_GamePlayDatas.GAMEINFOs.game_level).GetComponent<PP_Stage_X>().SetLevelBall();

        mPP_StartingPointChecker.SetStartingPoint();

        //Data 저장
        if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest)
        {
            SyncManager.SaveDeviceGameData();
        }

        Singleton<WorldMapNavigatorList>.Instance.AdjustNavigationChapter(lastTid);
    }

}
