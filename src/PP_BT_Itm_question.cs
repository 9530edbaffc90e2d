/*
 * Drives a one-time friend-help button during play. At setup it decides whether the button may
 * appear and picks the helper whose picture it shows. Managed_Start resets the static isUse and
 * supportUid and hides the button. In Facebook mode it then runs CheckView, which picks a helper;
 * ExcuteSupport records that uid, marks it used in preferences and requests its picture through
 * the buffer manager, whose callback SetImg builds a sprite on the button. ShowItemPer reveals the
 * button at a set move count, and Click_Item spends it by asking the magic pudding manager for one
 * passive change.
 */
using System;
using UnityEngine;

public class PP_BT_Itm_question : MonoBehaviour
{
    public PP_Pudding_Mover mPP_Pudding_Mover;

    public GameObject BT_Itm_question;

    public PP_GameMoveManager mPP_GameMoveManager;

    public PP_MagicPuddingManager mPP_MagicPuddingManager;

    public PP_GameClearManager mPP_GameClearManager;

    public bool isOneTouch;

    /// <summary>
    /// Shared by every instance: Managed_Start clears it and Click_Item sets it once the button has
    /// been pressed.
    /// </summary>
    public static bool isUse;

    public PP_PuddingDragManager mPP_PuddingDragManager;

    private bool isActive;

    /// <summary>
    /// Set by Click_Item and never cleared in this class, so once spent, ShowItemPer cannot show
    /// the button again on this instance.
    /// </summary>
    private bool alreadyUse;

    private PP_BufferManager mPP_BufferManager;

    /// <summary>
    /// The helper chosen by CheckView: a friend uid, "AI_01" or "AI_02". Cleared in Managed_Start
    /// and set in ExcuteSupport.
    /// </summary>
    public static string supportUid = string.Empty;

    private void Awake()
    {
        if (this.mPP_BufferManager == null)
        {
            this.mPP_BufferManager = GameObject.Find("PP_BufferManager").GetComponent<PP_BufferManager>();
        }
    }

    public void ShowItemPer()
    {
        // The button appears only when all of these hold: it was not spent here, it is hidden,
        // this object is active, the options hold a FRIEND_HELP_RATE entry, and CurrentMoves is
        // exactly 6. A count of 5 or 7 leaves it hidden, and the option's value is never read.
        if (!this.alreadyUse)
        {
            if (!this.BT_Itm_question.activeSelf)
            {
                if (base.gameObject.activeSelf)
                {
                    foreach (PP_OPTION oPTION in PP_GamePlayDatas.GAMEINFOs.GAMEOPTION.OPTIONs)
                    {
                        if (oPTION.option.Equals("FRIEND_HELP_RATE"))
                        {
                            if (this.mPP_GameMoveManager.CurrentMoves == 6)
                            {
                                this.BT_Itm_question.SetActive(true);
                            }
                            // Only the first FRIEND_HELP_RATE entry is considered, whether or not
                            // the move check passed.
                            break;
                        }
                    }
                }
            }
        }
    }

    private void Start()
    {
    }

    public void Managed_Start()
    {
        // Per-game reset; the button stays hidden until ShowItemPer reveals it.
        this.isActive = false;
        PP_BT_Itm_question.isUse = false;
        PP_BT_Itm_question.supportUid = string.Empty;
        this.BT_Itm_question.SetActive(false);
        // Outside Facebook mode the whole object is switched off and no helper is picked.
        if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook)
        {
            foreach (PP_OPTION oPTION in PP_GamePlayDatas.GAMEINFOs.GAMEOPTION.OPTIONs)
            {
                if (oPTION.option.Equals("MAGIC_PUDDING_LEVEL"))
                {
                    // Stages numbered below the option value hide this object: with value 10,
                    // stage 9 hides it and stage 10 keeps it. Convert.ToInt32 throws if the value
                    // is not an integer string.
                    int num = Convert.ToInt32(oPTION.value);
                    if (PP_GamePlayDatas.GameStageNum < num)
                    {
                        base.gameObject.SetActive(false);
                    }
                    break;
                }
            }
            // Runs even when the object was just switched off, so a helper is still picked and
            // marked used.
            this.CheckView();
        }
        else
        {
            base.gameObject.SetActive(false);
        }
    }

    private void Update()
    {
    }

    /// <summary>
    /// Reads fixed character positions of a yyyy-MM-dd HH:mm:ss shaped string: year at 0-3, month
    /// at 5-6, day at 8-9, hour at 11-12, minute at 14-15, second at 17-18. Separators are skipped,
    /// not checked, and a shorter string makes Substring throw.
    /// </summary>
    private DateTime ConvertStrToTick(string dateStr)
    {
        string s = dateStr.Substring(0, 4);
        string s2 = dateStr.Substring(5, 2);
        string s3 = dateStr.Substring(8, 2);
        string s4 = dateStr.Substring(11, 2);
        string s5 = dateStr.Substring(14, 2);
        string s6 = dateStr.Substring(17, 2);
        return new DateTime(Convert.ToInt32(s), Convert.ToInt32(s2), Convert.ToInt32(s3), Convert.ToInt32(s4), Convert.ToInt32(s5), Convert.ToInt32(s6));
    }

    private void CheckView()
    {
        // Candidates are friends whose wdate is at least seven days before the current UTC time.
        var list = new System.Collections.Generic.List<PP_FRIENDS>();
        foreach (PP_FRIENDS current in PP_GamePlayDatas.GAMEINFOs.FRIENDSINFO.FRIENDSs)
        {
            DateTime t = this.ConvertStrToTick(current.wdate);
            DateTime t2 = DateTime.UtcNow;
            t2 = t2.AddDays(-7.0);
            if (t.Ticks <= t2.Ticks)
            {
                list.Add(current);
            }
        }
        // Drops the player's own entry; only the first match is removed.
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].uid.Equals(PP_GamePlayDatas.MyFBID))
            {
                list.Remove(list[i]);
                break;
            }
        }
        if (list.Count > 0)
        {
            PP_FRIENDS pP_FRIENDS = null;
            // Exchange sort into ascending wdate, so the oldest entry comes first; each comparison
            // parses both strings again. For example, wdates on days 20, 10 and 15 end up ordered
            // 10, 15, 20.
            for (int j = 0; j < list.Count; j++)
            {
                for (int k = j + 1; k < list.Count; k++)
                {
                    if (this.ConvertStrToTick(list[j].wdate).Ticks > this.ConvertStrToTick(list[k].wdate).Ticks)
                    {
                        pP_FRIENDS = list[k];
                        list[k] = list[j];
                        list[j] = pP_FRIENDS;
                    }
                }
            }
        }
        var flag = false;
        // Picks the oldest candidate whose stored mark is "None", meaning not yet used as a
        // helper.
        foreach (PP_FRIENDS current in list)
        {
            string supportMagicPudding = PP_PreferenceManager.GetSupportMagicPudding(current.uid);
            if (supportMagicPudding.Equals("None"))
            {
                flag = true;
                this.ExcuteSupport(current.uid, current.fb_imgsrc);
                break;
            }
        }
        // With no unused friend, the two AI keys are tried in order; an AI helper gets no image
        // path.
        if (!flag)
        {
            string supportMagicPudding2 = PP_PreferenceManager.GetSupportMagicPudding("AI_01");
            if (supportMagicPudding2.Equals("None"))
            {
                flag = true;
                this.ExcuteSupport("AI_01", string.Empty);
            }
            else
            {
                supportMagicPudding2 = PP_PreferenceManager.GetSupportMagicPudding("AI_02");
                if (supportMagicPudding2.Equals("None"))
                {
                    flag = true;
                    this.ExcuteSupport("AI_02", string.Empty);
                }
            }
        }
        // If every candidate and both AI keys are marked, all their marks are set back to "None"
        // and the whole search runs again from the start.
        if (!flag)
        {
            foreach (PP_FRIENDS current2 in list)
            {
                PP_PreferenceManager.SetSupportMagicPudding(current2.uid, "None");
            }
            PP_PreferenceManager.SetSupportMagicPudding("AI_01", "None");
            PP_PreferenceManager.SetSupportMagicPudding("AI_02", "None");
            this.CheckView();
        }
    }

    /// <summary>
    /// Order matters here: supportUid is set before the picture request, and the uid is then marked
    /// "Use" so later CheckView calls skip it until the next reset.
    /// </summary>
    private void ExcuteSupport(string uid, string imgPath)
    {
        this.isActive = true;
        PP_BT_Itm_question.supportUid = uid;
        this.SetMyFace(uid);
        PP_PreferenceManager.SetSupportMagicPudding(uid, "Use");
    }

    public void Click_Item()
    {
        // Ignored during the clear parade, while the mover forbids items, or while any pudding is
        // being dragged.
        if (!(this.mPP_GameClearManager.IsParadePudding || !this.mPP_Pudding_Mover.AllowUseItem))
        {
            if (this.mPP_PuddingDragManager.dragPuddingList.Count <= 0)
            {
                PP_SoundManager.PlaySound_ButtonClick();
                // Marks both the instance and the shared flag as spent, hides the button, then
                // triggers the passive magic change with 1.
                this.alreadyUse = true;
                PP_BT_Itm_question.isUse = true;
                this.BT_Itm_question.SetActive(false);
                this.mPP_MagicPuddingManager.ChangeMagicPuddingForPassive(1);
                DorteRiaAnalytics.Instance.InsertLog_UX_Button_Click(DorteRiaAnalytics.EventScene_GamePlay, null, DorteRiaAnalytics.EventButton_UseFriend2Move);
            }
        }
    }

    public void SetMyFace(string uid)
    {
        // Builds a profile-picture request from the uid. The buffer manager calls SetImg with the
        // texture.
        this.mPP_BufferManager.GetImg("https://graph.facebook.com/" + uid + "/picture", uid, new PP_BufferManager.ResponseImgDelegate(this.SetImg));
    }

    private void SetImg(Texture2D img2D)
    {
        // A null texture is ignored, leaving the button without a picture.
        if (img2D != null)
        {
            img2D.anisoLevel = 0;
            img2D.wrapMode = TextureWrapMode.Clamp;
            tk2dSpriteCollectionSize tk2dSpriteCollectionSize = tk2dSpriteCollectionSize.PixelsPerMeter(1f);
            // The sprite covers the whole texture with its anchor at the centre; a 50x50 image
            // gets an anchor of (25, 25).
            var rect = new Rect(0f, 0f, (float)img2D.width, (float)img2D.height);
            var anchor = new Vector2(rect.width / 2f, rect.height / 2f);
            var gameObject = tk2dSprite.CreateFromTexture(img2D, tk2dSpriteCollectionSize, rect, anchor);
            gameObject.GetComponent<tk2dSprite>().Collection.transform.parent = base.gameObject.transform;
            gameObject.transform.parent = base.gameObject.transform;
            // Of the three parent assignments, the last wins, so the sprite ends up under the
            // button object.
            gameObject.transform.parent = this.BT_Itm_question.transform;
            gameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            // Scaled by 1.5 and set 5 units along local z from the button's origin.
            gameObject.transform.localPosition = new Vector3(0f, 0f, 5f);
            gameObject.name = "Img_MyFace";
            gameObject.layer = LayerMask.NameToLayer("UI");
        }
    }

    public void BroadcastMessage_ChangeOrientation()
    {
        // Orientations other than portrait and the two landscapes leave the position unchanged.
        if (OrientationManager.currentOrientation == ScreenOrientation.Portrait)
        {
            base.transform.localPosition = new Vector3(-23.26971f, 0f, 0f);
        }
        else if (OrientationManager.currentOrientation == ScreenOrientation.LandscapeRight || OrientationManager.currentOrientation == ScreenOrientation.LandscapeLeft)
        {
            base.transform.localPosition = new Vector3(229f, 255f, 0f);
        }
    }
}
