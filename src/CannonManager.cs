/*
 * Runs the countdown cannons on the pudding board: CANNON_2 tiles fire on every second call of
 * AddTurn and CANNON_3 tiles on every third, and each kind keeps its own TurnType counter.
 * FindCannons scans PP_GamePlayDatas.PuddingTile to fill one list per kind, and it must run before
 * AddTurn or ExsistCannon, because both read those lists with no null check. AddTurn moves the
 * counters forward, switches which animation child of each cannon is active and, when a counter
 * reaches Shoot, fires that kind's volley after a short delay. A CANNON_3 volley also sweeps the
 * board in the cannon's direction and applies CheckDestroyRule or a group destroy to each tile it
 * reaches. Each volley ends through a completion callback registered with the action event
 * manager, which puts the counter back to Turn_1 and shows the idle animation, while AddTurn keeps
 * isLogicComplete false until both counters have left Shoot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CannonManager : MonoBehaviour 
{
    /// <summary>
    /// Stages of a cannon countdown. CANNON_3 goes Turn_1, Turn_2, Turn_3, Shoot, and CANNON_2
    /// skips Turn_3, going from Turn_2 straight to Shoot. Shoot_Complete is set only by the
    /// complete methods, just before the reset returns the counter to Turn_1.
    /// </summary>
    public enum TurnType
    {
        Turn_1 = 0,
        Turn_2 = 1,
        Turn_3 = 2,
        Shoot = 3,
        Shoot_Complete = 4
    }

    /// <summary>
    /// AddTurn only moves a counter that is at Turn_1, Turn_2 or Turn_3, so a counter at Shoot or
    /// Shoot_Complete stays there until its reset runs.
    /// </summary>
    public TurnType CurrentTurn3 = TurnType.Turn_1;
    public TurnType CurrentTurn2 = TurnType.Turn_1;

    /// <summary>
    /// FindCannons fills these with references to the board's tile data. A tile's PuddingType can
    /// change after the scan, so the loops that drive animations check each entry's type again.
    /// </summary>
    private List<PP_Data_Pudding> Cannon_3List;
    private List<PP_Data_Pudding> Cannon_2List;


    /// <summary>
    /// AddTurn sets this false when it starts and true when it ends, and each volley reset also
    /// sets it true through LogicComplete.
    /// </summary>
    public bool isLogicComplete = true;

    /// <summary>
    /// Both counters return to Turn_1, but the cannon lists are left as they are, so FindCannons is
    /// still needed to pick up the cannons on the board.
    /// </summary>
    public void Managed_Start()
    {
        CurrentTurn3 = TurnType.Turn_1;
        CurrentTurn2 = TurnType.Turn_1;

        isLogicComplete = true;
    }

    public void LogicComplete()
    {
        isLogicComplete = true;
    }

    public void FindCannons()
    {
        // Every rescan starts a fresh countdown for all cannons, whatever stage they had reached.
        CurrentTurn3 = TurnType.Turn_1;
        CurrentTurn2 = TurnType.Turn_1;

        // The lists are created on the first call and cleared on later calls, so a rescan never
        // keeps cannons from an earlier scan.
        if (Cannon_3List == null)
        {
            Cannon_3List = new List<PP_Data_Pudding>();
        }
        else
        {
            Cannon_3List.Clear();
        }

        if (Cannon_2List == null)
        {
            Cannon_2List = new List<PP_Data_Pudding>();
        }
        else
        {
            Cannon_2List.Clear();
        }

        // Dimension 0 is the X position and dimension 1 the Y position, matching PuddingTile[PosX,
        // PosY] elsewhere. Each cell is read with no null check, so the scan expects every cell to
        // hold data.
        for (int i = 0; i < PP_GamePlayDatas.PuddingTile.GetLength(0); i++)
        {
            for (int j = 0; j < PP_GamePlayDatas.PuddingTile.GetLength(1); j++)
            {
                if (PP_GamePlayDatas.PuddingTile[i, j].PuddingType == PP_DefType.PUDDING_TYPE.CANNON_3)
                {
                    Cannon_3List.Add(PP_GamePlayDatas.PuddingTile[i, j]);
                }
                else if (PP_GamePlayDatas.PuddingTile[i, j].PuddingType == PP_DefType.PUDDING_TYPE.CANNON_2)
                {
                    Cannon_2List.Add(PP_GamePlayDatas.PuddingTile[i, j]);
                }
            }
        }
    }

    /// <summary>
    /// Returns true when at least one entry in the list for 2 or 3 still has the matching cannon
    /// type, and false for any other number. For example, a CANNON_2 tile that has since changed
    /// type stays in the list but no longer counts.
    /// </summary>
    public bool ExsistCannon(int type)
    {
        bool exsist = false;

        if (type == 2)
        {
            for (int i = 0; i < Cannon_2List.Count; i++)
            {
                if (Cannon_2List[i].PuddingType == PP_DefType.PUDDING_TYPE.CANNON_2)
                {
                    exsist = true;
                    break;
                }
            }
        }

        if (type == 3)
        {
            for (int i = 0; i < Cannon_3List.Count; i++)
            {
                if (Cannon_3List[i].PuddingType == PP_DefType.PUDDING_TYPE.CANNON_3)
                {
                    exsist = true;
                    break;
                }
            }
        }

        return exsist;
    }

    /// <summary>
    /// This is a Unity coroutine, so it has to be started with StartCoroutine. It finishes only
    /// after any volley it starts has been reset.
    /// </summary>
    public IEnumerator AddTurn()
    {
        // The flag is cleared first, so code that polls it sees the work as in progress through
        // every wait below.
        isLogicComplete = false;


        // If a kind has no live cannon, its counter is not moved at all, so its countdown pauses
        // instead of restarting.
        if (ExsistCannon(2))
        {
            // Two-step countdown. From Turn_1, the first call moves to Turn_2 and shows the
            // one-turn idle, and the second call moves to Shoot and plays the shot clip.
            if (CurrentTurn2 == TurnType.Turn_1)
            {
                CurrentTurn2 = TurnType.Turn_2;

                for (int i = 0; i < Cannon_2List.Count; i++)
                {
                    if (Cannon_2List[i].PuddingType == PP_DefType.PUDDING_TYPE.CANNON_2)
                    {
                        // Each stage shows exactly one stage child. Every toggle in this class
                        // keeps cannon_1turn_start and cannon_shot_ef hidden.
                        Cannon_2List[i].PuddingClass.cannon_1turn_idle.gameObject.SetActive(true);
                        Cannon_2List[i].PuddingClass.cannon_1turn_start.gameObject.SetActive(false);

                        Cannon_2List[i].PuddingClass.cannon_2turn_idle.gameObject.SetActive(false);
                        Cannon_2List[i].PuddingClass.cannon_idle.gameObject.SetActive(false);
                        Cannon_2List[i].PuddingClass.cannon_shot.gameObject.SetActive(false);
                        Cannon_2List[i].PuddingClass.cannon_shot_ef.gameObject.SetActive(false);

                    }
                }
            }
            else if(CurrentTurn2 == TurnType.Turn_2)
            {
                CurrentTurn2 = TurnType.Shoot;

                for (int i = 0; i < Cannon_2List.Count; i++)
                {
                    if (Cannon_2List[i].PuddingType == PP_DefType.PUDDING_TYPE.CANNON_2)
                    {
                        Cannon_2List[i].PuddingClass.cannon_1turn_idle.gameObject.SetActive(false);
                        Cannon_2List[i].PuddingClass.cannon_1turn_start.gameObject.SetActive(false);

                        Cannon_2List[i].PuddingClass.cannon_2turn_idle.gameObject.SetActive(false);
                        Cannon_2List[i].PuddingClass.cannon_idle.gameObject.SetActive(false);
                        Cannon_2List[i].PuddingClass.cannon_shot_ef.gameObject.SetActive(false);

                        // The shot child is activated before play() is called on its GAFMovieClip.
                        Cannon_2List[i].PuddingClass.cannon_shot.gameObject.SetActive(true);
                        Cannon_2List[i].PuddingClass.cannon_shot.GetComponent<GAF.Core.GAFMovieClip>().play();
                    }
                }
            }
        }


        if (ExsistCannon(3))
        {
            // Three-step countdown. Turn_1 to Turn_2 shows the one-turn idle, Turn_2 to Turn_3
            // shows the two-turn idle, and Turn_3 to Shoot plays the shot. Starting from Turn_1,
            // the volley comes on the third call.
            if (CurrentTurn3 == TurnType.Turn_1)
            {
                CurrentTurn3 = TurnType.Turn_2;

                for (int i = 0; i < Cannon_3List.Count; i++)
                {
                    if (Cannon_3List[i].PuddingType == PP_DefType.PUDDING_TYPE.CANNON_3)
                    {
                        Cannon_3List[i].PuddingClass.cannon_1turn_idle.gameObject.SetActive(true);
                        Cannon_3List[i].PuddingClass.cannon_1turn_start.gameObject.SetActive(false);

                        Cannon_3List[i].PuddingClass.cannon_2turn_idle.gameObject.SetActive(false);
                        Cannon_3List[i].PuddingClass.cannon_idle.gameObject.SetActive(false);
                        Cannon_3List[i].PuddingClass.cannon_shot.gameObject.SetActive(false);
                        Cannon_3List[i].PuddingClass.cannon_shot_ef.gameObject.SetActive(false);
                    }
                }
            }
            else if(CurrentTurn3 == TurnType.Turn_2)
            {
                CurrentTurn3 = TurnType.Turn_3;

                for (int i = 0; i < Cannon_3List.Count; i++)
                {
                    if (Cannon_3List[i].PuddingType == PP_DefType.PUDDING_TYPE.CANNON_3)
                    {
                        Cannon_3List[i].PuddingClass.cannon_1turn_idle.gameObject.SetActive(false);
                        Cannon_3List[i].PuddingClass.cannon_1turn_start.gameObject.SetActive(false);

                        Cannon_3List[i].PuddingClass.cannon_2turn_idle.gameObject.SetActive(true);
                        Cannon_3List[i].PuddingClass.cannon_idle.gameObject.SetActive(false);
                        Cannon_3List[i].PuddingClass.cannon_shot.gameObject.SetActive(false);
                        Cannon_3List[i].PuddingClass.cannon_shot_ef.gameObject.SetActive(false);
                    }
                }
            }
            else if(CurrentTurn3 == TurnType.Turn_3)
            {
                CurrentTurn3 = TurnType.Shoot;

                for (int i = 0; i < Cannon_3List.Count; i++)
                {
                    if (Cannon_3List[i].PuddingType == PP_DefType.PUDDING_TYPE.CANNON_3)
                    {
                        Cannon_3List[i].PuddingClass.cannon_1turn_idle.gameObject.SetActive(false);
                        Cannon_3List[i].PuddingClass.cannon_1turn_start.gameObject.SetActive(false);

                        Cannon_3List[i].PuddingClass.cannon_2turn_idle.gameObject.SetActive(false);
                        Cannon_3List[i].PuddingClass.cannon_idle.gameObject.SetActive(false);
                        Cannon_3List[i].PuddingClass.cannon_shot_ef.gameObject.SetActive(false);

                        Cannon_3List[i].PuddingClass.cannon_shot.gameObject.SetActive(true);
                        Cannon_3List[i].PuddingClass.cannon_shot.GetComponent<GAF.Core.GAFMovieClip>().play();
                    }
                }
            }
        }


        // The counters are checked only after both have been updated. When both kinds reach Shoot
        // in the same call, the CANNON_2 volley starts first and the CANNON_3 volley starts after
        // its own delays.
        if (CurrentTurn2 == TurnType.Shoot)
        {
            // The 0.3 second wait lets the shot animation run before the volley begins.
            yield return new WaitForSeconds(0.3f);
            AttackCannon_Turn2();
        }


        if (CurrentTurn3 == TurnType.Shoot)
        {
            yield return new WaitForSeconds(0.3f);

            // Each entry's PuddingColor gives its firing direction, and the effect starts along
            // that line. The board sweep itself runs after a second 0.3 second wait, in
            // AttackCannon_Turn3.
            for (int i = 0; i < Cannon_3List.Count; i++)
            {
                if (Cannon_3List[i].PuddingColor == PP_DefType.PUDDING_COLOR.CANON_UP)
                {
                    PP_GamePlay.Instance().mPP_MagicPuddingManager.ShootMagicPuddingEffect_Half(Cannon_3List[i].PosX, Cannon_3List[i].PosY, PP_DefType.CANNON_SHOOT_TYPE.UP);
                }
                if (Cannon_3List[i].PuddingColor == PP_DefType.PUDDING_COLOR.CANON_DOWN)
                {
                    PP_GamePlay.Instance().mPP_MagicPuddingManager.ShootMagicPuddingEffect_Half(Cannon_3List[i].PosX, Cannon_3List[i].PosY, PP_DefType.CANNON_SHOOT_TYPE.DOWN);
                }
                if (Cannon_3List[i].PuddingColor == PP_DefType.PUDDING_COLOR.CANON_LEFT)
                {
                    PP_GamePlay.Instance().mPP_MagicPuddingManager.ShootMagicPuddingEffect_Half(Cannon_3List[i].PosX, Cannon_3List[i].PosY, PP_DefType.CANNON_SHOOT_TYPE.LEFT);
                }
                if (Cannon_3List[i].PuddingColor == PP_DefType.PUDDING_COLOR.CANON_RIGHT)
                {
                    PP_GamePlay.Instance().mPP_MagicPuddingManager.ShootMagicPuddingEffect_Half(Cannon_3List[i].PosX, Cannon_3List[i].PosY, PP_DefType.CANNON_SHOOT_TYPE.RIGHT);
                }
            }

            yield return new WaitForSeconds(0.3f);
            AttackCannon_Turn3();
        }


        // Waits only when a volley was fired. The reset method for that volley sets the flag
        // through LogicComplete. When both kinds fire, the loop waits until each reset has moved
        // its counter off Shoot, so both volleys are done.
        if(CurrentTurn2 == TurnType.Shoot || CurrentTurn3 == TurnType.Shoot)
            while(CurrentTurn2 == TurnType.Shoot || CurrentTurn3 == TurnType.Shoot) yield return null;


        // This is reached right away when neither counter hit Shoot this call, or otherwise after
        // both volleys have reset.
        isLogicComplete = true;
    }


    /// <summary>
    /// Applies one cannon hit to a tile according to its PuddingType. AttackCannon_Turn3 calls this
    /// only for tiles whose PuddingMagicType is NORMAL. Types that match no branch, including the
    /// cannon types, are left unchanged, so the cannon tile where a sweep begins is not affected by
    /// it.
    /// </summary>
    private void CheckDestroyRule(PP_Data_Pudding pData)
    {
        // Plain, chameleon and rainbow puddings are destroyed outright. The sound and an explosion
        // in the pudding's color play, the game object is hidden if there is one, the tile is
        // flagged isDestroy, and then its data is reset.
        if (
                pData.PuddingType == PP_DefType.PUDDING_TYPE.NORMAL 
                ||
                pData.PuddingType == PP_DefType.PUDDING_TYPE.CHAMELEON
                ||
                pData.PuddingType == PP_DefType.PUDDING_TYPE.RAINBOW
            )
        {
            PP_SoundManager.PlaySound_PuddingDestroy();

            PP_GamePlay.Instance().mPP_GamePlay_EffectManager.Play_Effect_PuddingExplosion(pData.PosX, pData.PosY, pData.PuddingColor);

            if (PP_GamePlayDatas.PuddingTile[pData.PosX, pData.PosY].PuddingGameObject != null)
            {
                PP_GamePlayDatas.PuddingTile[pData.PosX, pData.PosY].PuddingGameObject.SetActive(false);
            }

            PP_GamePlayDatas.PuddingTile[pData.PosX, pData.PosY].isDestroy = true;
            PP_GamePlay.Instance().mPP_Pudding_Destroyer.ResetPuddingData(pData.PosX, pData.PosY);
        }
        else if(pData.PuddingType == PP_DefType.PUDDING_TYPE.BACTERIA)
        {
            // Bacteria are removed, and the bacteria count drops by one for each tile hit.
            PP_GamePlay.Instance().mPP_GamePlay_EffectManager.Play_Effect_Bacteria(pData.PosX, pData.PosY);
            PP_GamePlay.Instance().mPP_Pudding_Destroyer.ResetPuddingData(pData.PosX, pData.PosY);
            PP_GamePlayDatas.BacteriaPuddingCount--;
        }
        else if (pData.PuddingType == PP_DefType.PUDDING_TYPE.MOLD_1)
        {
            // MOLD_1 is the last layer, so this hit clears the tile.
            PP_GamePlay.Instance().mPP_GamePlay_EffectManager.Play_Effect_Mold(pData.PosX, pData.PosY);
            PP_GamePlay.Instance().mPP_Pudding_Destroyer.ResetPuddingData(pData.PosX, pData.PosY);
        }
        else if (pData.PuddingType == PP_DefType.PUDDING_TYPE.MOLD_2)
        {
            // Each hit peels one mold layer, and the setter then refreshes the look and the move
            // and touch flags for the new type. A MOLD_3 tile goes to MOLD_2, then MOLD_1, then
            // cleared, so it takes three hits.
            PP_GamePlay.Instance().mPP_GamePlay_EffectManager.Play_Effect_Mold(pData.PosX, pData.PosY);
            pData.PuddingType = PP_DefType.PUDDING_TYPE.MOLD_1;
            PP_GamePlay.Instance().mPP_GamePuddingSetter.SetPuddingTypeAndColor(pData.PosX, pData.PosY);
            PP_GamePlay.Instance().mPP_GamePuddingSetter.SetPuddingAllowMove(pData.PosX, pData.PosY);
            PP_GamePlay.Instance().mPP_GamePuddingSetter.SetPuddingAllowTouch(pData.PosX, pData.PosY);
        }
        else if (pData.PuddingType == PP_DefType.PUDDING_TYPE.MOLD_3)
        {
            PP_GamePlay.Instance().mPP_GamePlay_EffectManager.Play_Effect_Mold(pData.PosX, pData.PosY);
            pData.PuddingType = PP_DefType.PUDDING_TYPE.MOLD_2;
            PP_GamePlay.Instance().mPP_GamePuddingSetter.SetPuddingTypeAndColor(pData.PosX, pData.PosY);
            PP_GamePlay.Instance().mPP_GamePuddingSetter.SetPuddingAllowMove(pData.PosX, pData.PosY);
            PP_GamePlay.Instance().mPP_GamePuddingSetter.SetPuddingAllowTouch(pData.PosX, pData.PosY);
        }
        else if (pData.PuddingType == PP_DefType.PUDDING_TYPE.ICE)
        {
            // The ice breaks, but the pudding under it stays. The type is set to NORMAL in both
            // the tile data and its PuddingClass so that the two agree.
            PP_GamePlayDatas.PuddingTile[pData.PosX, pData.PosY].PuddingType = PP_DefType.PUDDING_TYPE.NORMAL;
            PP_GamePlayDatas.PuddingTile[pData.PosX, pData.PosY].PuddingClass.PuddingType = PP_DefType.PUDDING_TYPE.NORMAL;

            PP_GamePlayDatas.PuddingTile[pData.PosX, pData.PosY].PuddingClass.HideIce();
            PP_GamePlay.Instance().mPP_GamePlay_EffectManager.Play_Effect_Ice(pData.PosX, pData.PosY);
        }
        else if (pData.PuddingType == PP_DefType.PUDDING_TYPE.CANDYDISH)
        {
            // Candy dish, ink, ghost, snow and snow-ice tiles pass the hit to their own managers
            // by position. Cheese and snow bomb tiles are not changed by a cannon hit.
            PP_GamePlay.Instance().mPP_GamePlay_PumpkinManager.ForceActive(pData.PosX , pData.PosY);
        }
        else if (pData.PuddingType == PP_DefType.PUDDING_TYPE.CHEESE)
        {
            // Do Nothing
        }
        else if (pData.PuddingType == PP_DefType.PUDDING_TYPE.INK)
        {
            PP_GamePlay.Instance().mPP_GamePlay_InkManager.ForceActive(pData.PosX, pData.PosY);
        }
        else if (pData.PuddingType == PP_DefType.PUDDING_TYPE.GHOST)
        {
            PP_GamePlay.Instance().mGhostManager.Stun(pData.PosX, pData.PosY);
        }
        else if (pData.PuddingType == PP_DefType.PUDDING_TYPE.BUTTERFLY)
        {
            // The butterfly is defeated and the tile becomes a plain pudding, which can be moved
            // and touched again after the setter refreshes it.
            PP_GamePlay.Instance().mButterFlyManager.DefeatButterFly(pData.PosX, pData.PosY);
            
            PP_GamePlayDatas.PuddingTile[pData.PosX , pData.PosY].PuddingType = PP_DefType.PUDDING_TYPE.NORMAL;
            PP_GamePlayDatas.PuddingTile[pData.PosX, pData.PosY].PuddingClass.PuddingType = PP_DefType.PUDDING_TYPE.NORMAL;

            PP_GamePlay.Instance().mPP_GamePuddingSetter.SetPuddingAllowMove(pData.PosX, pData.PosY);
            PP_GamePlay.Instance().mPP_GamePuddingSetter.SetPuddingAllowTouch(pData.PosX, pData.PosY);
        }
        else if (pData.PuddingType == PP_DefType.PUDDING_TYPE.SPIDER_WEB)
        {
            // The web is hidden and the tile becomes a plain pudding, in the same way as the
            // butterfly.
            PP_GamePlay.Instance().mPP_GamePlay_SpiderManager.ShowEffect(pData.PosX, pData.PosY);
            PP_GamePlayDatas.PuddingTile[pData.PosX, pData.PosY].PuddingClass.Web.SetActive(false);
            PP_GamePlayDatas.PuddingTile[pData.PosX, pData.PosY].PuddingType = PP_DefType.PUDDING_TYPE.NORMAL;
            PP_GamePlayDatas.PuddingTile[pData.PosX, pData.PosY].PuddingClass.PuddingType = PP_DefType.PUDDING_TYPE.NORMAL;

            PP_GamePlay.Instance().mPP_GamePuddingSetter.SetPuddingAllowMove(pData.PosX, pData.PosY);
            PP_GamePlay.Instance().mPP_GamePuddingSetter.SetPuddingAllowTouch(pData.PosX, pData.PosY);
        }
        else if (pData.PuddingType == PP_DefType.PUDDING_TYPE.SNOW_BOMB)
        {
            // Do Nothing
        }
        else if (pData.PuddingType == PP_DefType.PUDDING_TYPE.SPIDER)
        {
            // Spiders are stunned through a static call that takes the tile data itself instead of
            // its coordinates.
            SpiderManager.SetSpiderStun(PP_GamePlayDatas.PuddingTile[pData.PosX , pData.PosY]);
        }
        else if (pData.PuddingType == PP_DefType.PUDDING_TYPE.SNOW)
        {
            PP_GamePlay.Instance().mPP_GamePlay_SnowManager.ForceChage( pData.PosX , pData.PosY);
        }
        else if (pData.PuddingType == PP_DefType.PUDDING_TYPE.SNOWICE)
        {
            PP_GamePlay.Instance().mPP_GamePlay_SnowManager.ForceChage_SnowIce(pData.PosX, pData.PosY);
        }
	
    }

    /// <summary>
    /// Starts the CANNON_2 volley. The callback is removed before it is added, so it is registered
    /// only once even if an earlier registration is still in place. Unlike the CANNON_3 volley,
    /// this method sweeps no tiles itself, and the counter leaves Shoot only when the callback
    /// runs.
    /// </summary>
    private void AttackCannon_Turn2()
    {
        PP_GamePlay.Instance().mActionEventManager.Remove_AllEndActionEvent(AttackCannon_Turn2_Complete);
        PP_GamePlay.Instance().mActionEventManager.Add_AllEndActionEvent(AttackCannon_Turn2_Complete);

        // This checks only the color, so every entry with a direction color starts an effect.
        for (int i = 0; i < Cannon_2List.Count; i++)
        {
            if (Cannon_2List[i].PuddingColor == PP_DefType.PUDDING_COLOR.CANON_UP)
            {
                PP_GamePlay.Instance().mPP_MagicPuddingManager.ShootMagicPuddingEffect_Half(Cannon_2List[i].PosX, Cannon_2List[i].PosY, PP_DefType.CANNON_SHOOT_TYPE.UP);
            }
            if (Cannon_2List[i].PuddingColor == PP_DefType.PUDDING_COLOR.CANON_DOWN)
            {
                PP_GamePlay.Instance().mPP_MagicPuddingManager.ShootMagicPuddingEffect_Half(Cannon_2List[i].PosX, Cannon_2List[i].PosY, PP_DefType.CANNON_SHOOT_TYPE.DOWN);
            }
            if (Cannon_2List[i].PuddingColor == PP_DefType.PUDDING_COLOR.CANON_LEFT)
            {
                PP_GamePlay.Instance().mPP_MagicPuddingManager.ShootMagicPuddingEffect_Half(Cannon_2List[i].PosX, Cannon_2List[i].PosY, PP_DefType.CANNON_SHOOT_TYPE.LEFT);
            }
            if (Cannon_2List[i].PuddingColor == PP_DefType.PUDDING_COLOR.CANON_RIGHT)
            {
                PP_GamePlay.Instance().mPP_MagicPuddingManager.ShootMagicPuddingEffect_Half(Cannon_2List[i].PosX, Cannon_2List[i].PosY, PP_DefType.CANNON_SHOOT_TYPE.RIGHT);
            }
        }
    }

    /// <summary>
    /// The callback removes itself, so it runs once per volley. Shoot_Complete is replaced straight
    /// away by the reset.
    /// </summary>
    private void AttackCannon_Turn2_Complete()
    {
        PP_GamePlay.Instance().mActionEventManager.Remove_AllEndActionEvent(AttackCannon_Turn2_Complete);
        CurrentTurn2 = TurnType.Shoot_Complete;
        AttackCannon_Turn2_Reset();
    }

    /// <summary>
    /// Moving the counter off Shoot is what lets the wait loop in AddTurn finish. LogicComplete is
    /// called last, after the idle animation is shown.
    /// </summary>
    private void AttackCannon_Turn2_Reset()
    {
        CurrentTurn2 = TurnType.Turn_1;

        for (int i = 0; i < Cannon_2List.Count; i++)
        {
            if (Cannon_2List[i].PuddingType == PP_DefType.PUDDING_TYPE.CANNON_2)
            {
                Cannon_2List[i].PuddingClass.cannon_1turn_idle.gameObject.SetActive(false);
                Cannon_2List[i].PuddingClass.cannon_1turn_start.gameObject.SetActive(false);

                Cannon_2List[i].PuddingClass.cannon_2turn_idle.gameObject.SetActive(false);
                Cannon_2List[i].PuddingClass.cannon_idle.gameObject.SetActive(true);
                Cannon_2List[i].PuddingClass.cannon_shot.gameObject.SetActive(false);
                Cannon_2List[i].PuddingClass.cannon_shot_ef.gameObject.SetActive(false);
            }
        }

        LogicComplete();
    }

    /// <summary>
    /// Starts the CANNON_3 volley. Registration works as it does for CANNON_2, but this volley also
    /// sweeps the tiles in line with each cannon.
    /// </summary>
    private void AttackCannon_Turn3()
    {
        PP_GamePlay.Instance().mActionEventManager.Remove_AllEndActionEvent(AttackCannon_Turn3_Complete);
        PP_GamePlay.Instance().mActionEventManager.Add_AllEndActionEvent(AttackCannon_Turn3_Complete);

        // Tiles whose PuddingMagicType is not NORMAL are collected here and destroyed together
        // later. Plain tiles are hit one at a time through CheckDestroyRule as the sweep reaches
        // them.
        List<PP_Data_Pudding> TemListDestroy = new List<PP_Data_Pudding>();
        for (int i = 0; i < Cannon_3List.Count; i++)
        {
            if (Cannon_3List[i].PuddingColor == PP_DefType.PUDDING_COLOR.CANON_UP)
            {
                // The up sweep goes toward higher Y, from the cannon's own tile to the last slot,
                // and nothing in the line stops it. A cannon at (2,3) on a board with 9 Y slots
                // visits (2,3) through (2,8).
                for (int j = Cannon_3List[i].PosY; j < PP_GamePlayDatas.PuddingTile.GetLength(1); j++)
                {
                    if (PP_GamePlayDatas.PuddingTile[Cannon_3List[i].PosX, j] != null)
                    {
                        if (PP_GamePlayDatas.PuddingTile[Cannon_3List[i].PosX, j].PuddingMagicType != PP_DefType.PUDDING_MAGIC.NORMAL)
                        {
                            TemListDestroy.Add(PP_GamePlayDatas.PuddingTile[Cannon_3List[i].PosX, j]);
                        }
                        else
                        {
                            CheckDestroyRule(PP_GamePlayDatas.PuddingTile[Cannon_3List[i].PosX, j]);
                        }
                    }
                }
            }
            if (Cannon_3List[i].PuddingColor == PP_DefType.PUDDING_COLOR.CANON_DOWN)
            {
                // The down sweep goes toward Y 0. A cannon at (2,3) visits (2,3), (2,2), (2,1) and
                // (2,0).
                for (int j = Cannon_3List[i].PosY; j >= 0; j--)
                {
                    if (PP_GamePlayDatas.PuddingTile[Cannon_3List[i].PosX, j] != null)
                    {
                        if (PP_GamePlayDatas.PuddingTile[Cannon_3List[i].PosX, j].PuddingMagicType != PP_DefType.PUDDING_MAGIC.NORMAL)
                        {
                            TemListDestroy.Add(PP_GamePlayDatas.PuddingTile[Cannon_3List[i].PosX, j]);
                        }
                        else
                        {
                            CheckDestroyRule(PP_GamePlayDatas.PuddingTile[Cannon_3List[i].PosX, j]);
                        }
                    }
                }
            }
            if (Cannon_3List[i].PuddingColor == PP_DefType.PUDDING_COLOR.CANON_LEFT)
            {
                // The left sweep goes toward X 0 along the cannon's row.
                for (int j = Cannon_3List[i].PosX; j >= 0; j--)
                {
                    if (PP_GamePlayDatas.PuddingTile[j, Cannon_3List[i].PosY] != null)
                    {
                        if (PP_GamePlayDatas.PuddingTile[j, Cannon_3List[i].PosY].PuddingMagicType != PP_DefType.PUDDING_MAGIC.NORMAL)
                        {
                            TemListDestroy.Add(PP_GamePlayDatas.PuddingTile[j, Cannon_3List[i].PosY]);
                        }
                        else
                        {
                            CheckDestroyRule(PP_GamePlayDatas.PuddingTile[j, Cannon_3List[i].PosY]);
                        }
                    }
                }
            }
            if (Cannon_3List[i].PuddingColor == PP_DefType.PUDDING_COLOR.CANON_RIGHT)
            {
                // The right sweep goes toward the highest X along the cannon's row.
                for (int j = Cannon_3List[i].PosX; j < PP_GamePlayDatas.PuddingTile.GetLength(0) ; j++)
                {
                    if (PP_GamePlayDatas.PuddingTile[j, Cannon_3List[i].PosY] != null)
                    {
                        if (PP_GamePlayDatas.PuddingTile[j, Cannon_3List[i].PosY].PuddingMagicType != PP_DefType.PUDDING_MAGIC.NORMAL)
                        {
                            TemListDestroy.Add(PP_GamePlayDatas.PuddingTile[j, Cannon_3List[i].PosY]);
                        }
                        else
                        {
                            CheckDestroyRule(PP_GamePlayDatas.PuddingTile[j, Cannon_3List[i].PosY]);
                        }
                    }
                }
            }
        }
        // If nothing was collected, no destroy action starts, so completion is called directly.
        // This also removes the callback that was just registered.
        if (TemListDestroy.Count == 0)
        {
            AttackCannon_Turn3_Complete();
        }
        else
        {
            // Otherwise completion is left to the registered callback, which runs after the
            // destroyer's work on these tiles.
            PP_GamePlay.Instance().mPP_Pudding_Destroyer.Destroy_ForCannon(TemListDestroy);
        }
    }

    /// <summary>
    /// Works like the CANNON_2 completion: it removes itself, then resets at once.
    /// </summary>
    public void AttackCannon_Turn3_Complete()
    {
        PP_GamePlay.Instance().mActionEventManager.Remove_AllEndActionEvent(AttackCannon_Turn3_Complete);
        CurrentTurn3 = TurnType.Shoot_Complete;
        AttackCannon_Turn3_Reset();
    }

    private void AttackCannon_Turn3_Reset()
    {
        // Moving the counter off Shoot lets AddTurn's wait loop finish. LogicComplete runs after
        // the idle animation is restored.
        CurrentTurn3 = TurnType.Turn_1;

        for (int i = 0; i < Cannon_3List.Count; i++)
        {
            if (Cannon_3List[i].PuddingType == PP_DefType.PUDDING_TYPE.CANNON_3)
            {
                Cannon_3List[i].PuddingClass.cannon_1turn_idle.gameObject.SetActive(false);
                Cannon_3List[i].PuddingClass.cannon_1turn_start.gameObject.SetActive(false);

                Cannon_3List[i].PuddingClass.cannon_2turn_idle.gameObject.SetActive(false);
                Cannon_3List[i].PuddingClass.cannon_idle.gameObject.SetActive(true);
                Cannon_3List[i].PuddingClass.cannon_shot.gameObject.SetActive(false);
                Cannon_3List[i].PuddingClass.cannon_shot_ef.gameObject.SetActive(false);
            }
        }

        LogicComplete();
    }
}
