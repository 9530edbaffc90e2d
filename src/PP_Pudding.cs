/*
 * Drives one board piece: it shows and hides overlay objects, plays Animator states, runs a short
 * squash tween, and keeps the piece's stripe type in PP_GamePlayDatas.PuddingTile at PosX, PosY.
 * ResetData returns the visuals to a plain piece, and the SetXxxState methods show one clip per
 * creature and hand it back to the caller. It also runs a tap-and-settle cycle. ClickBlock
 * destroys a group or fires a bomb, then CheckMoving starts a batch of fall or slide-left tweens.
 * Each tween reports to TweenComplete, and when tweenCount reaches zero the next phase starts,
 * until AllTweenComplete scrolls the view, decides the game and refills blanks. The fields
 * tweenCount, tweenType and isCheckMoving carry that cycle's state between callbacks, and
 * BlockTouchManager touches block other input while a step runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class PP_Pudding : MonoBehaviour
{
    /// <summary>
    /// Child sprites and objects, one per overlay or special look. ResetData hides most of them,
    /// and the Show, SetEnable and SetState methods turn single ones back on.
    /// </summary>
    public tk2dSlicedSprite Img_Pudding;
    public Animator mAnimator;
    public tk2dSlicedSprite Img_Eye;
    public GameObject Img_Horizontal;
    public GameObject Img_Vertical;

    public tk2dSlicedSprite Img_Ice;
    public tk2dSlicedSprite Img_Hat;

    public tk2dSlicedSprite Img_TimeBomb;
    public tk2dSlicedSprite Img_Light_3;
    public tk2dSlicedSprite Img_Light_4;
    public tk2dSlicedSprite Img_Light_5;

    public tk2dSprite Img_Bacteria_2;
    public tk2dSlicedSprite Img_Cheese;
    public tk2dSlicedSprite Img_Ink;
    public GameObject Img_BackEffect;
    public GameObject Img_BacteriaFactory;
    public GameObject Pumpkin;
    public GameObject Ninja;
    public GameObject NinjaGO;
    public GameObject TimePudding;
    public EasyFontTextMesh TimePudding_Count;
    public GameObject TimePudding_bomb_alert;

    public GameObject SnowIce;
    public GameObject ButterFly;
    public GameObject ButterFly_Idle;
    public GameObject ButterFly_Move;

    public GameObject Img_Ice_Start;
    public GameObject Img_Ice_Break;

    public GameObject SnowBomb;

    public GameObject Ob_Snowman_magic;
    public GameObject Ob_Snowman_idle_3;
    public GameObject Ob_Snowman_idle_2;
    public GameObject Ob_Snowman_idle_1;
    public GameObject Ob_Snowman_hammer;

    public GameObject Ob_Defeat;

    public int SnowBombCount = 0;
    public bool isChangeSnowBomb = false;



    /// <summary>
    /// Cannon root and its clips; ResetCannon hides the root and five of the clips.
    /// </summary>
    public GameObject Cannon;

    public GAF.Core.GAFMovieClip cannon_1turn_idle;
    public GAF.Core.GAFMovieClip cannon_1turn_start;

    public GAF.Core.GAFMovieClip cannon_2turn_idle;

    public GAF.Core.GAFMovieClip cannon_idle;
    public GAF.Core.GAFMovieClip cannon_shot;
    public GAF.Core.GAFMovieClip cannon_shot_ef;

    public void SetEnableEye(bool isEnable)
    {
        Img_Eye.gameObject.SetActive(isEnable);
    }

    /// <summary>
    /// Spider root and one clip per state; SetSpiderState hides them all and then shows at most
    /// one.
    /// </summary>
    public GameObject Spider;
    public GAF.Core.GAFBakedMovieClip spider_idle;
    public GAF.Core.GAFBakedMovieClip spider_shot;
    public GAF.Core.GAFBakedMovieClip spider_move;
    public GAF.Core.GAFBakedMovieClip spider_stun;
    public GAF.Core.GAFBakedMovieClip spider_dead;

    /// <summary>
    /// Last state passed to SetSpiderState; SetEnableSpider(false) hides the clips but leaves this
    /// value as it was.
    /// </summary>
    public SpiderManager.SpiderState CurSpiderState = SpiderManager.SpiderState.Idle;

    /// <summary>
    /// Web root and one clip per state, handled by SetWebState the same way as the spider clips.
    /// </summary>
    public GameObject Web;
    public GAF.Core.GAFBakedMovieClip web_generation;
    public GAF.Core.GAFBakedMovieClip web_shot;
    public GAF.Core.GAFBakedMovieClip web_normal;
    public GAF.Core.GAFBakedMovieClip web_break;

    /// <summary>
    /// Last state passed to SetWebState; disabling the web does not reset it.
    /// </summary>
    public WebManager.WebState CurWebState = WebManager.WebState.Normal;

    public GameObject Ghost;
    public GameObject Ghost_Normal;
    public GameObject Ghost_Stun;
    public GameObject Ghost_Move;

    /// <summary>
    /// Grid coordinates of this piece. They index PuddingTile and BlockTile and give
    /// PP_Utils.GetPos the resting local position that the squash tweens return to. SetPosAndType
    /// sets them.
    /// </summary>
    public int PosX;
    public int PosY;
    public PP_DefType.PUDDING_COLOR PuddingColor;

    /// <summary>
    /// Backing field for the pudding type. The property only writes it, so reads go through
    /// GetPuddingType, and the EllaFen coroutine checks it before animating.
    /// </summary>
    PP_DefType.PUDDING_TYPE mPuddingType;
    public PP_DefType.PUDDING_TYPE PuddingType
    {
        set
        {
            mPuddingType = value;
        }
    }

    public void SetPuddingType(PP_DefType.PUDDING_TYPE puddingType)
    {
        mPuddingType = puddingType;
    }

    public PP_DefType.PUDDING_TYPE GetPuddingType()
    {
        return mPuddingType;
    }

    /// <summary>
    /// Shows the ice-forming clip and plays it, then after 0.77 s the coroutine swaps it for the
    /// still Img_Ice sprite. If the object is deactivated first, Unity stops the coroutine and the
    /// swap never happens.
    /// </summary>
    public void ShowIce()
    {
        Img_Ice_Start.SetActive(true);
        Img_Ice_Start.GetComponent<GAF.Core.GAFMovieClip>().play();
        StartCoroutine(DespawnEffect_ForIce(this, 0.77f));
    }

    /// <summary>
    /// Called only with this piece from ShowIce; the delay matches the forming clip so the still
    /// ice appears as it ends.
    /// </summary>
    public IEnumerator DespawnEffect_ForIce(PP_Pudding go, float dTime)
    {
        yield return new WaitForSeconds(dTime);
        go.Img_Ice_Start.SetActive(false);
        go.Img_Ice.gameObject.SetActive(true);
    }


    /// <summary>
    /// Playing the three idle state names on enable and on disable means a piece that is turned
    /// back on starts idle and does not resume an earlier effect.
    /// </summary>
    private void OnEnable()
    {
        mAnimator.Play("Idle_Layer3");
        mAnimator.Play("Idle_Layer2");
        mAnimator.Play("Idle");
    }

    private void OnDisable()
    {
        mAnimator.Play("Idle_Layer3");
        mAnimator.Play("Idle_Layer2");
        mAnimator.Play("Idle");
    }

    /// <summary>
    /// Resets only visuals; the stripe type in PuddingTile is untouched, and SetNoMagicPudding is
    /// what clears it. The animator is enabled first because PuddingDisableAnimator may have frozen
    /// it, and ToIdle would not play otherwise.
    /// </summary>
    public void ResetData()
    {
        mAnimator.enabled = true;
        mAnimator.Play("ToIdle");
        SetEnableEye(false);
        Img_Bacteria_2.gameObject.SetActive(false);
        Img_Horizontal.SetActive(false);
        Img_Vertical.SetActive(false);
        Img_Cheese.gameObject.SetActive(false);
        Img_TimeBomb.gameObject.SetActive(false);
        Img_BacteriaFactory.SetActive(false);
        Pumpkin.SetActive(false);
        Img_BackEffect.SetActive(false);
        Ninja.SetActive(false);
        NinjaGO.SetActive(false);
        Img_Hat.gameObject.SetActive(false);
        Ghost.SetActive(false);
        TimePudding.SetActive(false);

        SnowIce.SetActive(false);
        ButterFly.SetActive(false);
        ButterFly_Idle.SetActive(false);
        ButterFly_Move.SetActive(false);

        SnowBomb.SetActive(false);

        ResetCannon();
        // Puts the sprite's rotation back to zero, since an earlier state may have left it turned.
        Img_Pudding.transform.eulerAngles = new Vector3(0, 0, 0);
        HideIce();

        // Each of these calls also hides that object's state clips, not only its root.
        SetEnableSpider(false);
        SetEnableWeb(false);
        SetEnableInk(false);

    }


    public void HideIce()
    {
        Img_Ice.gameObject.SetActive(false);
    }

    public void ShowHat()
    {
        Img_Hat.gameObject.SetActive(true);
    }

    public void HideHat()
    {
        Img_Hat.gameObject.SetActive(false);
    }

    /// <summary>
    /// Freezes the current pose. PuddingPush, TimeBomb_1, Change, ChangeBacteria and the EllaFen
    /// coroutine turn the animator back on themselves; the other PlayAnim methods only call Play.
    /// </summary>
    public void PuddingDisableAnimator()
    {
        mAnimator.enabled = false;
    }

    public void PuddingEnableAnimator()
    {
        mAnimator.enabled = true;
    }

    public void PlayAnim_Bacteria()
    {
        mAnimator.Play("Bacteria");
    }

    public void PlayAnim_Rotator()
    {
        mAnimator.Play("Rotator");
    }

    public void PlayAnim_SnowBomb_Defeat()
    {

        mAnimator.Play("SnowBomb_Defeat");
    }

    public void PlayAnim_Rotator_Scale()
    {
        mAnimator.Play("Rotator_Scale");
    }

    public void PlayAnim_InkRotation()
    {
        mAnimator.Play("Ink_Rotation");
    }

    public void PlayAnim_InkLeft()
    {
        mAnimator.Play("Ink_Left");
    }

    public void PlayAnim_BacteriaFactory()
    {
        mAnimator.Play("Anim_BacteriaFactory_1");
    }

    public void PlayAnim_BacteriaFactory_Shake()
    {
        mAnimator.Play("BacteriaFactory_Shake");
    }

    public void PlayAnim_InkRight()
    {
        mAnimator.Play("Ink_Right");
    }

    public void StopAnim()
    {
        mAnimator.Play("Idle");
    }

    public void Anim_NinjaIdle()
    {
        mAnimator.Play("Ninja_Idle");
    }

    public void Anim_NinjaShoot()
    {
        mAnimator.Play("Ninja_Shoot");
    }

    /// <summary>
    /// Plays Idle and Idle_Layer2 first, so those layers are reset before the ink shot starts.
    /// </summary>
    public void Ink_Shoot()
    {
        mAnimator.Play("Idle");
        mAnimator.Play("Idle_Layer2");
        mAnimator.Play("Ink_Shoot");
    }

    /// <summary>
    /// Starts both side animations in the same call.
    /// </summary>
    public void Ink_Shoot_Side()
    {
        mAnimator.Play("Ink_Left");
        mAnimator.Play("Ink_Right");
    }

    #region EllaFen
    /// <summary>
    /// Start of a hint. It shows the eye and back effect, and EllaFen hides them again.
    /// </summary>
    public void PlayAnim_PuddingPush()
    {
        mAnimator.enabled = true;
        mAnimator.Play("Pudding_Push");
        Img_Eye.gameObject.SetActive(true);
        Img_BackEffect.SetActive(true);
    }

    /// <summary>
    /// Starts by name so that StopCoroutine(string) can cancel a running copy first. The active
    /// check is there because Unity cannot start a coroutine on an inactive object.
    /// </summary>
    public void PlayAnim_EllaFen()
    {
        StopCoroutine("PlayAnim_EllaFen_Coroutine");
        if (this.gameObject.activeSelf)
        {
            StartCoroutine("PlayAnim_EllaFen_Coroutine");
        }
    }

    /// <summary>
    /// All the work happens before the single yield. For a type that CheckPudding says can't be
    /// animated, nothing changes, so the eye and back effect shown by PuddingPush stay visible.
    /// </summary>
    IEnumerator PlayAnim_EllaFen_Coroutine()
    {
        if (CheckPudding.IsAnimatablePudding(mPuddingType))
        {
            mAnimator.enabled = true;
            mAnimator.Play("EllaFen");
            SetEnableEye(false);
            Img_BackEffect.SetActive(false);
            yield return null;
        }
    }
    #endregion

    /// <summary>
    /// Handles for the scale tween (A) and the position tween (B). Each start kills and clears both
    /// first, so two tweens never drive the same property.
    /// </summary>
    Tweener PuddingDownTweener_A;
    Tweener PuddingDownTweener_B;
    /// <summary>
    /// Cancels any squash and snaps the piece back to scale 1 at its grid position from GetPos.
    /// </summary>
    public void StopAnim_PuddingDown()
    {
        if (PuddingDownTweener_A != null)
        {
            PuddingDownTweener_A.Kill();
            PuddingDownTweener_A = null;
        }

        if (PuddingDownTweener_B != null)
        {
            PuddingDownTweener_B.Kill();
            PuddingDownTweener_B = null;
        }

        this.gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        this.gameObject.transform.localPosition = PP_Utils.GetPos(PosX, PosY);
    }

    /// <summary>
    /// Squash in two steps. Over 0.05 s the piece goes to 70% height and sinks 10 units; for
    /// example, if GetPos gives (x, y, z) the target is (x, y - 10, z). Only the position tween has
    /// the completion callback, since both tweens last the same time.
    /// </summary>
    public void PlayAnim_PuddingDown()
    {
        if (PuddingDownTweener_A != null)
        {
            PuddingDownTweener_A.Kill();
            PuddingDownTweener_A = null;
        }
        if (PuddingDownTweener_B != null)
        {
            PuddingDownTweener_B.Kill();
            PuddingDownTweener_B = null;
        }

        PuddingDownTweener_A = HOTween.To(this.gameObject.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1.0f, 0.7f, 1.0f)).Ease(EaseType.Linear));
        PuddingDownTweener_B = HOTween.To(this.gameObject.transform, 0.05f, new TweenParms().Prop("localPosition", new Vector3(PP_Utils.GetPos(PosX, PosY).x, PP_Utils.GetPos(PosX, PosY).y - 10, PP_Utils.GetPos(PosX, PosY).z)).Ease(EaseType.Linear).OnComplete(PlayAnim_PuddingDown_Complete_A));
    }
    /// <summary>
    /// Kills the two finished tweens, then bounces back to full scale and the exact grid position
    /// over 0.3 s.
    /// </summary>
    void PlayAnim_PuddingDown_Complete_A()
    {

        if (PuddingDownTweener_A != null)
        {
            PuddingDownTweener_A.Kill();
            PuddingDownTweener_A = null;
        }

        if (PuddingDownTweener_B != null)
        {
            PuddingDownTweener_B.Kill();
            PuddingDownTweener_B = null;
        }
        PuddingDownTweener_A = HOTween.To(this.gameObject.transform, 0.3f, new TweenParms().Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f)).Ease(EaseType.EaseOutBounce));
        PuddingDownTweener_B = HOTween.To(this.gameObject.transform, 0.3f, new TweenParms().Prop("localPosition", PP_Utils.GetPos(PosX, PosY)).Ease(EaseType.EaseOutBounce));
    }

    public void PlayAnim_Mold()
    {
        mAnimator.Play("Mold");
    }

    public void PlayAnim_TimeBomb_1()
    {
        mAnimator.enabled = true;
        mAnimator.Play("TimeBomb_1");
    }

    public void PlayAnim_Cheese_1()
    {
        mAnimator.Play("Cheese_1");
    }

    public void PlayAnim_Cheese_2()
    {
        mAnimator.Play("Cheese_2");
    }

    public void PlayAnim_TimeBomb_2()
    {
        mAnimator.Play("TimeBomb_2");
    }

    public void PlayAnim_TimeBomb_3()
    {
        mAnimator.Play("TimeBomb_3");
    }


    public void PlayAnim_Change()
    {
        mAnimator.enabled = true;
        mAnimator.Play("MagicHat");
    }

    public void PlayAnim_PumkinAction()
    {
        mAnimator.Play("Pumpkin_Action");
    }

    public void PlayAnim_PumkinStart()
    {
        mAnimator.Play("Pumpkin_Start");
    }

    public void ChangeBacteria()
    {
        mAnimator.enabled = true;
        mAnimator.Play("Bacteria_Open");
    }

    /// <summary>
    /// Restarts the hint: push now, then EllaFen 0.5 s later. Nothing happens while the object is
    /// inactive.
    /// </summary>
    public void ShowHint()
    {
        if (this.gameObject.activeSelf)
        {
            StopCoroutine("ShowHint_Coroutine");
            StartCoroutine("ShowHint_Coroutine");
        }
    }

    IEnumerator ShowHint_Coroutine()
    {
        PlayAnim_PuddingPush();

        yield return new WaitForSeconds(0.5f);

        PlayAnim_EllaFen();
    }

    /// <summary>
    /// Only stops the pending EllaFen step. If the push already ran, the eye and back effect stay
    /// until EllaFen or ResetData hides them.
    /// </summary>
    public void StopHint()
    {
        StopCoroutine("ShowHint_Coroutine");
    }

    /// <summary>
    /// Sets exactly the given stripe at the given cell and shows its image. NORMAL, CROSS and other
    /// values change nothing, and the other stripe image is not hidden.
    /// </summary>
    public void SetMagicPudding_Spec(int _posX, int _posY, PP_DefType.PUDDING_MAGIC magicType)
    {
        if (magicType == PP_DefType.PUDDING_MAGIC.HORIZONTAL)
        {
            PP_GamePlayDatas.PuddingTile[_posX, _posY].PuddingMagicType = PP_DefType.PUDDING_MAGIC.HORIZONTAL;
            Img_Horizontal.SetActive(true);
        }
        else if (magicType == PP_DefType.PUDDING_MAGIC.VERTICAL)
        {
            PP_GamePlayDatas.PuddingTile[_posX, _posY].PuddingMagicType = PP_DefType.PUDDING_MAGIC.VERTICAL;
            Img_Vertical.SetActive(true);
        }
    }


    /// <summary>
    /// Upgrades the stripe at the given cell; the argument is the current type, not the target.
    /// NORMAL becomes HORIZONTAL or VERTICAL at random (Random.Range(0, 2) yields 0 or 1).
    /// HORIZONTAL or VERTICAL becomes CROSS by adding the missing image, so both show. Other values
    /// change nothing.
    /// </summary>
    public void SetMagicPudding(int _posX, int _posY, PP_DefType.PUDDING_MAGIC magicType)
    {
        if (magicType == PP_DefType.PUDDING_MAGIC.NORMAL)
        {
            var rndKey = Random.Range(0, 2);
            if (rndKey == 0)
            {
                PP_GamePlayDatas.PuddingTile[_posX, _posY].PuddingMagicType = PP_DefType.PUDDING_MAGIC.HORIZONTAL;
                Img_Horizontal.SetActive(true);
            }
            else if (rndKey == 1)
            {
                PP_GamePlayDatas.PuddingTile[_posX, _posY].PuddingMagicType = PP_DefType.PUDDING_MAGIC.VERTICAL;
                Img_Vertical.SetActive(true);
            }
        }
        else if (magicType == PP_DefType.PUDDING_MAGIC.HORIZONTAL)
        {
            PP_GamePlayDatas.PuddingTile[_posX, _posY].PuddingMagicType = PP_DefType.PUDDING_MAGIC.CROSS;
            Img_Vertical.SetActive(true);
        }
        else if (magicType == PP_DefType.PUDDING_MAGIC.VERTICAL)
        {
            PP_GamePlayDatas.PuddingTile[_posX, _posY].PuddingMagicType = PP_DefType.PUDDING_MAGIC.CROSS;
            Img_Horizontal.SetActive(true);
        }
    }

    /// <summary>
    /// Same upgrade rule as the overload above, applied to this piece's own cell.
    /// </summary>
    public void SetMagicPudding(PP_DefType.PUDDING_MAGIC magicType)
    {
        if (magicType == PP_DefType.PUDDING_MAGIC.NORMAL)
        {
            var rndKey = Random.Range(0, 2);
            if (rndKey == 0)
            {
                PP_GamePlayDatas.PuddingTile[PosX, PosY].PuddingMagicType = PP_DefType.PUDDING_MAGIC.HORIZONTAL;
                Img_Horizontal.SetActive(true);
            }
            else if (rndKey == 1)
            {
                PP_GamePlayDatas.PuddingTile[PosX, PosY].PuddingMagicType = PP_DefType.PUDDING_MAGIC.VERTICAL;
                Img_Vertical.SetActive(true);
            }
        }
        else if (magicType == PP_DefType.PUDDING_MAGIC.HORIZONTAL)
        {
            PP_GamePlayDatas.PuddingTile[PosX, PosY].PuddingMagicType = PP_DefType.PUDDING_MAGIC.CROSS;
            Img_Vertical.SetActive(true);
        }
        else if (magicType == PP_DefType.PUDDING_MAGIC.VERTICAL)
        {
            PP_GamePlayDatas.PuddingTile[PosX, PosY].PuddingMagicType = PP_DefType.PUDDING_MAGIC.CROSS;
            Img_Horizontal.SetActive(true);
        }
    }

    /// <summary>
    /// Brings the stripe images in line with the tile data. CROSS and any other value leave both
    /// images as they are.
    /// </summary>
    public void CheckMagicPudding_ForView()
    {
        if (PP_GamePlayDatas.PuddingTile[PosX, PosY].PuddingMagicType == PP_DefType.PUDDING_MAGIC.NORMAL)
        {
            Img_Horizontal.SetActive(false);
            Img_Vertical.SetActive(false);
        }
        else if (PP_GamePlayDatas.PuddingTile[PosX, PosY].PuddingMagicType == PP_DefType.PUDDING_MAGIC.HORIZONTAL)
        {
            Img_Horizontal.SetActive(true);
            Img_Vertical.SetActive(false);
        }
        else if (PP_GamePlayDatas.PuddingTile[PosX, PosY].PuddingMagicType == PP_DefType.PUDDING_MAGIC.VERTICAL)
        {
            Img_Horizontal.SetActive(false);
            Img_Vertical.SetActive(true);
        }
    }

    public void ResetCannon()
    {
        Cannon.SetActive(false);
        cannon_1turn_idle.gameObject.SetActive(false);
        cannon_1turn_start.gameObject.SetActive(false);
        cannon_shot.gameObject.SetActive(false);
        cannon_idle.gameObject.SetActive(false);
        cannon_shot_ef.gameObject.SetActive(false);
    }

    /// <summary>
    /// SetLocalPosXY(0, 0) runs on both enable and disable. Disabling also hides every spider state
    /// clip, so a later enable shows none until SetSpiderState picks one.
    /// </summary>
    public void SetEnableSpider(bool isEnable)
    {
        Spider.SetActive(isEnable);

        Spider.transform.SetLocalPosXY(0, 0);

        if (!isEnable)
        {
            DisableAllSpiderAnimation();
        }
    }

    public void SetEnableWeb(bool isEnable)
    {
        Web.SetActive(isEnable);

        if (!isEnable)
        {
            DisableAllWebAnimation();
        }
    }

    /// <summary>
    /// Disabling also hides every entry in InkAnimationObject.
    /// </summary>
    private void SetEnableInk(bool isEnable)
    {
        Img_Ink.gameObject.SetActive(isEnable);
        if (!isEnable)
        {
            DisableAllInkAnimationObject();
        }
    }

    /// <summary>
    /// Extra ink objects hidden when ink is disabled; null entries are skipped.
    /// </summary>
    [SerializeField]
    public GameObject[] InkAnimationObject;
    private void DisableAllInkAnimationObject()
    {
        foreach (GameObject animationObject in InkAnimationObject)
        {
            if (null != animationObject)
            {
                animationObject.SetActive(false);
            }
        }
    }
    public void DisableAllWebAnimation()
    {
        web_generation.gameObject.SetActive(false);
        web_shot.gameObject.SetActive(false);
        web_normal.gameObject.SetActive(false);
        web_break.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the web root, hides every clip, records the state, then shows and returns the clip for
    /// that state so the caller can play or follow it. Shot shows the normal clip under the shot
    /// clip and returns the shot clip. An unknown state returns null with the root active and no
    /// clip shown.
    /// </summary>
    public GAF.Core.GAFBakedMovieClip SetWebState(WebManager.WebState WebState)
    {
        Web.SetActive(true);
        DisableAllWebAnimation();

        CurWebState = WebState;
        switch (WebState)
        {
            case WebManager.WebState.Break:
                {
                    web_break.gameObject.SetActive(true);
                    return this.web_break;
                }
            case WebManager.WebState.Generateion:
                {
                    web_generation.gameObject.SetActive(true);
                    return this.web_generation;
                }
            case WebManager.WebState.Normal:
                {
                    web_normal.gameObject.SetActive(true);
                    return this.web_normal;
                }
            case WebManager.WebState.Shot:
                {
                    web_normal.gameObject.SetActive(true);
                    web_shot.gameObject.SetActive(true);
                    return this.web_shot;
                }
            default:
                return null;
        }
    }

    public void DisableAllSpiderAnimation()
    {
        spider_idle.gameObject.SetActive(false);
        spider_shot.gameObject.SetActive(false);
        spider_move.gameObject.SetActive(false);
        spider_stun.gameObject.SetActive(false);
        spider_dead.gameObject.SetActive(false);
    }

    /// <summary>
    /// Same pattern as SetWebState. WaitTrun reuses the stun clip. None leaves the root active with
    /// every clip hidden and returns null through the final return.
    /// </summary>
    public GAF.Core.GAFBakedMovieClip SetSpiderState(SpiderManager.SpiderState spiderState)
    {
        Spider.SetActive(true);
        DisableAllSpiderAnimation();

        CurSpiderState = spiderState;
        switch (spiderState)
        {
            case SpiderManager.SpiderState.None:
                {
                    break;
                }
            case SpiderManager.SpiderState.Idle:
                {
                    spider_idle.gameObject.SetActive(true);
                    return this.spider_idle;
                }
            case SpiderManager.SpiderState.Shot:
                {
                    spider_shot.gameObject.SetActive(true);
                    return this.spider_shot;
                }
            case SpiderManager.SpiderState.Move:
                {
                    spider_move.gameObject.SetActive(true);
                    return this.spider_move;
                }
            case SpiderManager.SpiderState.Stun:
                {
                    spider_stun.gameObject.SetActive(true);
                    return this.spider_stun;
                }
            case SpiderManager.SpiderState.WaitTrun:
                {
                    spider_stun.gameObject.SetActive(true);
                    return this.spider_stun;
                }
            default:
                return null;
        }
        return null;
    }

    /// <summary>
    /// Resets the stripe in the tile data and hides both images, unlike ResetData, which only hides
    /// the images.
    /// </summary>
    public void SetNoMagicPudding()
    {
        PP_GamePlayDatas.PuddingTile[PosX, PosY].PuddingMagicType = PP_DefType.PUDDING_MAGIC.NORMAL;
        Img_Horizontal.SetActive(false);
        Img_Vertical.SetActive(false);
    }


    /// <summary>
    /// Stores the grid coordinates that later tile lookups and GetPos use.
    /// </summary>
    public void SetPosAndType(int _posX, int _posY, DefType.BlockColor _blockColor, DefType.BlockType _blockType)
    {
        PosX = _posX;
        PosY = _posY;
        SetBlockImgPos();
        SetBlockTypeImgPos();
    }

    void SetBlockImgPos()
    {
    }

    void SetBlockTypeImgPos()
    {
    }

    public BoxCollider mCollider;

    /// <summary>
    /// Collaborators used by the tap and settle cycle below.
    /// </summary>
    DropModeManager mDropModeManager;
    BlockPercentChecker mBlockPercentChecker;
    PP_GameMoveManager mGameMoveManager;
    BlockChecker mBlockChecker;
    PP_GamePuddingSetter mGameBlockSetter;
    BlockDestroyer mBlockDestroyer;
    BlockMover mBlockMover;
    GameViewer mGameViewer;
    PP_GameClearManager mGameClearManager;
    BombManager mBombManager;

    /// <summary>
    /// Number of move tweens still running in the current batch. Each batch start adds the batch
    /// size and each TweenComplete subtracts one; for example, three falling blocks give 3, and the
    /// third callback brings it to 0 and starts the next phase.
    /// </summary>
    private int tweenCount = 0;
    /// <summary>
    /// Direction of the last batch started. TweenComplete uses it to decide whether ice can be
    /// hammered and which phase comes next.
    /// </summary>
    private DefType.TweenType tweenType;
    /// <summary>
    /// True from the start of a cycle in CheckMoving until AllTweenComplete. It makes nested
    /// CheckMoving calls return at once.
    /// </summary>
    private bool isCheckMoving = false;

    /// <summary>
    /// The guards return in order when another touch is in progress, the cell can't be touched, the
    /// row is outside the view window StartPosY..EndPosY, the touch mode isn't Piece, or a
    /// move-limited level has no move to spend. A move is spent only when a bomb fires or
    /// CheckPoint returns a group. A null group means no match, so nothing is spent and no cycle
    /// starts.
    /// </summary>
    public void ClickBlock()
    {
        if (BlockTouchManager.IsTouch())
        {
            return;
        }

        if (!GamePlayDatas.BlockTile[PosX, PosY].isTouch)
        {
            return;
        }

        if (mGameViewer.StartPosY > PosY || mGameViewer.EndPosY < PosY)
        {
            return;
        }

        if (DefType.TouchType.Piece != GamePlayDatas.TouchType)
        {
            return;
        }

        if (mGameClearManager.ClearMoveSwitch)
        {
            if (!mGameMoveManager.CheckMoves())
            {
                return;
            }
        }

        // Held only while this method runs. The tweens it starts finish later, under their own
        // touch handling.
        BlockTouchManager.AddTouch("ClickBlock");

        if (mBlockChecker.IsBombBlock(PosX, PosY))
        {
            mGameMoveManager.UseMoves();
            mBombManager.ExcuteBomb(PosX, PosY);
        }
        else
        {
            List<Data_Block> mDestroyBlocks = mBlockChecker.CheckPoint(PosX, PosY);
            if (mDestroyBlocks != null)
            {
                mGameMoveManager.UseMoves();
                mBlockDestroyer.DestroyBlocks(mDestroyBlocks);

                CheckMoving();
            }
        }

        BlockTouchManager.RemoveTouch("ClickBlock");
    }

    /// <summary>
    /// Tries a fall first, then a slide left. If neither finds anything it goes straight to
    /// AllTweenComplete, which clears the flag. Both checks must return lists, not null, because
    /// their Count is read.
    /// </summary>
    public void CheckMoving()
    {
        if (!isCheckMoving)
        {
            isCheckMoving = true;

            BlockTouchManager.AddTouch("CheckMoving");

            List<Data_DownMove> mDownDatas = mBlockChecker.CheckAllHowDoMoveDown();
            if (mDownDatas.Count > 0)
            {
                tweenCount = tweenCount + mDownDatas.Count;
                tweenType = DefType.TweenType.DownMove;
                mBlockMover.MoveBlocks(mDownDatas, TweenComplete);
            }
            else
            {
                List<Data_LeftMove> mLeftDatas = mBlockChecker.CheckAllHowDoMoveLeft();
                if (mLeftDatas.Count > 0)
                {
                    tweenCount = tweenCount + mLeftDatas.Count;
                    tweenType = DefType.TweenType.LeftMove;
                    mBlockMover.MoveBlocks(mLeftDatas, TweenComplete);
                }
                else
                {
                    AllTweenComplete();
                }

            }

            BlockTouchManager.RemoveTouch("CheckMoving");
        }
    }

    /// <summary>
    /// Clears the level if CheckGameClear passes; otherwise the game is over.
    /// </summary>
    void CheckGameClear()
    {
        if (mGameClearManager.CheckGameClear())
        {
            mGameClearManager.GameClear();
        }
        else
        {
            mGameClearManager.GameOver();
        }
    }

    /// <summary>
    /// Without a match from Check2UpMatchBlock and with the view not at the top (StartPosY other
    /// than 0), it scrolls one row and destroys the blocks pushed over the edge. In destroy mode
    /// those blocks count as misses, and null counts as 0. It then calls itself, repeating until a
    /// match exists or StartPosY reads 0.
    /// </summary>
    void CheckIsDestroyBlock()
    {
        if (!mBlockChecker.Check2UpMatchBlock())
        {
            if (mGameViewer.StartPosY == 0)
            {
                // When the last move is used, CheckMoveCount has already decided the game.
                if (!mGameClearManager.ClearMoveSwitch || mGameMoveManager.GetCurrentMoves() > 0)
                {
                    CheckGameClear();
                }
            }
            else
            {
                mGameViewer.MoveDown_XPoint(1);
                List<Data_Block> data = mBlockChecker.CheckOverBlock(1);
                if (mGameClearManager.ClearDestroySwitch)
                {
                    if (data == null)
                    {
                        mBlockPercentChecker.AddMissBlockCount(0);
                    }
                    else
                    {
                        mBlockPercentChecker.AddMissBlockCount(data.Count);
                    }
                }

                mBlockDestroyer.DestroyOverBlocks(data);

                CheckIsDestroyBlock();
                return;
            }
        }
        else
        {
            mGameViewer.CheckTopBlock();
        }

        // This check runs only in the innermost call, so the miss percentage is checked once
        // per pass.
        if (mGameClearManager.ClearDestroySwitch)
        {
            if (!mGameClearManager.CheckPercentForMiss())
            {
                mGameClearManager.GameOver();
            }
        }
    }

    /// <summary>
    /// Called once per finished block tween, with that block's cell.
    /// </summary>
    public void TweenComplete(int posX, int posY)
    {
        if (tweenType == DefType.TweenType.DownMove)
        {
            // Only a downward landing can hammer ice. A hit starts CheckMoving again, but
            // isCheckMoving stays true until AllTweenComplete, so that call is usually skipped and
            // the fall check after the batch drops into the opened space.
            List<Data_BlockPos> hammeringBlockList = mBlockChecker.CheckHammeringIceBlock(posX, posY);
            if (hammeringBlockList != null)
            {
                mBlockDestroyer.SubtractHitForIceBlock(hammeringBlockList);

                CheckMoving();
            }
        }

        tweenCount--;

        // Phase order: after a down batch, collect materials, then drop again if anything can
        // fall, otherwise slide left.
        // After a left batch, always drop again. The cycle ends when a check finds nothing to move
        // and AllTweenComplete runs.
        if (tweenCount == 0)
        {
            if (tweenType == DefType.TweenType.DownMove)
            {
                // Collected materials and ice broken by a landing block open space, so a fall
                // comes before a slide left.
                CheckMaterial();
                if (mBlockChecker.CheckAllHowDoMoveDown().Count > 0)
                {
                    DownMovePlay();
                }
                else
                {
                    LeftMovePlay();
                }
            }
            else if (tweenType == DefType.TweenType.LeftMove)
            {
                DownMovePlay();
            }
        }

        // Removes one "MoveBlock" touch on every callback, including the one that starts the next
        // batch.
        BlockTouchManager.RemoveTouch("MoveBlock");
    }

    /// <summary>
    /// Starts a slide-left batch, or ends the cycle when nothing can slide.
    /// </summary>
    private void LeftMovePlay()
    {
        List<Data_LeftMove> mLeftDatas = mBlockChecker.CheckAllHowDoMoveLeft();
        if (mLeftDatas.Count > 0)
        {
            tweenCount = tweenCount + mLeftDatas.Count;
            tweenType = DefType.TweenType.LeftMove;
            mBlockMover.MoveBlocks(mLeftDatas, TweenComplete);
        }
        else
        {
            AllTweenComplete();
        }
    }

    /// <summary>
    /// Returns true only when a fall batch started; otherwise it ends the cycle through
    /// AllTweenComplete.
    /// </summary>
    private bool DownMovePlay()
    {
        bool result = false;
        List<Data_DownMove> mDownDatas = mBlockChecker.CheckAllHowDoMoveDown();
        if (mDownDatas.Count > 0)
        {
            result = true;

            tweenCount = tweenCount + mDownDatas.Count;
            tweenType = DefType.TweenType.DownMove;
            mBlockMover.MoveBlocks(mDownDatas, TweenComplete);
        }
        else
        {
            AllTweenComplete();
        }

        return result;
    }

    /// <summary>
    /// Counts the collected materials toward the goal and destroys them. While the cycle runs,
    /// isCheckMoving is still true, so the CheckMoving call here returns at once and the fall check
    /// right after it in TweenComplete fills the gap.
    /// </summary>
    private bool CheckMaterial()
    {
        bool result = false;
        List<Data_Block> mMaterialDatas = mBlockChecker.CheckGetMaterial();
        if (mMaterialDatas != null)
        {
            result = true;
            mGameClearManager.AddCollectMaterial(mMaterialDatas.Count);
            mBlockDestroyer.DestroyBlocks(mMaterialDatas);
            CheckMoving();
        }
        else
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Only levels limited by moves. When moves reach zero or below, the outcome is decided here,
    /// and CheckIsDestroyBlock then skips its own decision.
    /// </summary>
    private void CheckMoveCount()
    {
        if (mGameClearManager.ClearMoveSwitch)
        {
            if (mGameMoveManager.GetCurrentMoves() <= 0)
            {
                CheckGameClear();
            }
        }
    }

    /// <summary>
    /// Scans the view window. The loop variable named Y runs from StartPosX to EndPosX and is the
    /// first tile index. Where the pollution layer has a Pollution cell over an empty block cell,
    /// it creates a Basic block of Pollution color and clears that pollution cell. Any new block
    /// starts the settle cycle.
    /// </summary>
    void CheckBlankForPollutionJail()
    {
        BlockTouchManager.AddTouch("CheckBlankForPollutionJail");

        bool isExistNewBlock = false;
        for (int Y = mGameViewer.StartPosX; Y <= mGameViewer.EndPosX; Y++)
        {
            for (int X = mGameViewer.StartPosY; X <= mGameViewer.EndPosY; X++)
            {
                if (PP_GamePlayDatas.IsValidPuddingTilePos(Y, X))
                {
                    if (GamePlayDatas.BlockTile_Pollution[Y, X].BlockType == DefType.BlockType.Pollution)
                    {
                        if (GamePlayDatas.BlockTile[Y, X].BlockColor == DefType.BlockColor.NoBlock)
                        {
                            isExistNewBlock = true;
                            mGameBlockSetter.CreateDomino(Y, X);
                            GamePlayDatas.BlockTile[Y, X].BlockClass.SetPosAndType(Y, X, DefType.BlockColor.Pollution, DefType.BlockType.Basic);
                            GamePlayDatas.BlockTile[Y, X].BlockColor = DefType.BlockColor.Pollution;
                            GamePlayDatas.BlockTile[Y, X].BlockType = DefType.BlockType.Basic;
                            GamePlayDatas.BlockTile_Pollution[Y, X].BlockClass.SetPosAndType(Y, X, DefType.BlockColor.NoBlock, DefType.BlockType.NoBlock);
                            GamePlayDatas.BlockTile_Pollution[Y, X].BlockColor = DefType.BlockColor.NoBlock;
                            GamePlayDatas.BlockTile_Pollution[Y, X].BlockType = DefType.BlockType.NoBlock;
                        }
                    }
                }
            }
        }

        if (isExistNewBlock)
        {
            CheckMoving();
        }

        BlockTouchManager.RemoveTouch("CheckBlankForPollutionJail");
    }


    /// <summary>
    /// Ends a cycle. The flag is cleared first so the next tap can start one. The move count is
    /// checked before the scroll and match check, and then empty areas found by the drop mode are
    /// refilled; null means none.
    /// </summary>
    public void AllTweenComplete()
    {
        isCheckMoving = false;

        CheckMoveCount();
        CheckIsDestroyBlock();
        List<Data_Blank> datas = mDropModeManager.CheckNoBlockArea();
        if (datas != null)
        {
            mDropModeManager.InsertRandomBlockFromDatas(datas);
        }
    }

    /// <summary>
    /// Only plays the ice appearance; tile data is not changed.
    /// </summary>
    public void ChageNormalToSnow()
    {
        ShowIce();
    }

    public void ChageSnowToNormal()
    {
    }
}
