/*
 * Runs the ninja pudding turn: each ninja tile on the shared PP_GamePlayDatas.PuddingTile board
 * throws one shuriken at a neighbouring tile, chosen by priority and at random among equal
 * candidates. CheckAroundNinja scans the board and starts one ShootSuri coroutine per ninja.
 * ShootSuri asks SearchAround for candidates and reserves them through the tiles' IsNinJaTarget
 * flag, so ninjas launched close together do not pick the same tile. It then runs
 * ShowEffectShuriken, which animates the throw and destroys or clears the hit tile. The end of the
 * volley is signalled by isLoopForAllDestroyPudding going false, which CheckAroundNinja polls
 * every frame so a caller yielding on it resumes after the throws land.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using PathologicalGames;

public class PP_GamePlay_NinjaManager : MonoBehaviour
{
    public PP_GameClearManager mPP_GameClearManager;
    public PP_MagicPuddingManager mPP_MagicPuddingManager;
    public GameObject PuddingEffectCanvas;                              //푸딩 EffectCanvas
    public PP_Pudding_Destroyer mPP_Pudding_Destroyer;                  //푸딩 파괴 관리자
    /// <summary>
    /// CheckAroundNinja scans the board only while this is false, and that scan sets it to true; no
    /// code in this class sets it back to false.
    /// </summary>
    public bool IsCheck;                                                    //닌자 체크 시작
    public PP_GamePlay_EffectManager mPP_GamePlay_EffectManager;
    /// <summary>
    /// Set true when CheckAroundNinja starts a volley and set false when either counter below is
    /// decremented to zero, which ends CheckAroundNinja's wait loop.
    /// </summary>
    public bool isLoopForAllDestroyPudding;                             //닌자 코루틴 끝 체크

    //#1.Initialize
    private int surikenCount;                                           //표창 개수
    /// <summary>
    /// Number of ShowEffectShuriken flights still running. surikenCount, declared above, counts the
    /// ninjas started by ShootSuri. CheckAroundNinja resets both, and each clears
    /// isLoopForAllDestroyPudding at the point where it is decremented to zero.
    /// </summary>
    private int showEffectShurikenCount;
    public void Start()
    {
    }

    /// <summary>
    /// Clears the completion flag so the manager starts idle; Start itself does nothing.
    /// </summary>
    public void Managed_Start()
    {
        isLoopForAllDestroyPudding = false;
    }

    /// <summary>
    /// Coroutine for one ninja volley. It finishes only after isLoopForAllDestroyPudding goes
    /// false, so a caller that yields on it waits for the throws to resolve. When IsCheck is
    /// already true it skips the scan and ends at once.
    /// </summary>
    public IEnumerator CheckAroundNinja()
    {
        // Raised before any ShootSuri starts. The scan yields one frame per ninja, so setting the
        // flag after the loop could overwrite a clear already made by a throw that finished during
        // the scan.
        isLoopForAllDestroyPudding = true;
        surikenCount = 0;
        showEffectShurikenCount = 0;
        if (IsCheck == false)
        {
            IsCheck = true;
            // Dimension 0 is x and dimension 1 is y, matching how SearchAround and PP_Utils.GetPos
            // are indexed here, so ninjas are visited x-major.
            for (int i = 0; i < PP_GamePlayDatas.PuddingTile.GetLength(0); i++)
            {
                for (int j = 0; j < PP_GamePlayDatas.PuddingTile.GetLength(1); j++)
                {
                    if (PP_GamePlayDatas.PuddingTile[i, j].PuddingType == PP_DefType.PUDDING_TYPE.NINJA)
                    {
                        StartCoroutine(ShootSuri(i, j));
                        // One frame between ninjas. Each StartCoroutine runs ShootSuri
                        // synchronously up to ShowEffectShuriken's first wait, so this ninja's
                        // target is picked and reserved before the next ninja searches.
                        yield return null;
                    }
                }
            }
            // Polls once per frame until a counter reaching zero clears the flag.
            while (true)
            {
                if (isLoopForAllDestroyPudding == false)
                    break;
                yield return null;
            }
        }
    } 

    //닌자표창 날리기
    private IEnumerator ShowEffectShuriken(int posX, int posY,int targetPosX, int targetPosY)
    { 
        // Counted before the first wait, so a ninja launched a frame later already sees the raised
        // count. For example, two ninjas with targets push it to 2, and the flag clears only when
        // the second non-magic hit brings it back to 0.
        showEffectShurikenCount += 1;
        // During this 0.3 s delay, ninjas started afterwards still pick targets against the
        // reservations.
        yield return new WaitForSeconds(0.3f);

        //파괴예약 확인했던거 초기화
        for (int i = 0; i < PP_GamePlayDatas.PuddingTile.GetLength(0); i++)
        {
            // After the delay this clears every reservation on the board, not only this shot's;
            // targets are already chosen by then, and the next volley searches an unreserved
            // board.
            for (int j = 0; j < PP_GamePlayDatas.PuddingTile.GetLength(1); j++)
            {
                if (PP_GamePlayDatas.PuddingTile[i, j].IsNinJaTarget == true)
                {
                    PP_GamePlayDatas.PuddingTile[i, j].IsNinJaTarget = false;
                }
            }
        }
        PP_SoundManager.PlaySound_NinJa();
        // Board coordinates become positions local to PuddingEffectCanvas, which is why the effect
        // is parented there before localPosition is set.
        Vector3 srcPos = PP_Utils.GetPos(posX, posY);
        Vector3 targetPos = PP_Utils.GetPos(targetPosX, targetPosY);
        // The effect comes from the shared pool named PoolManager. Every branch below sets its
        // animator back to Idle and returns it with Despawn.
        GameObject effect_Shuriken = PoolManager.Pools["PoolManager"].Spawn("Effect_Shuriken").gameObject;
        effect_Shuriken.transform.parent = PuddingEffectCanvas.transform;
        effect_Shuriken.transform.localPosition = srcPos;
        effect_Shuriken.GetComponent<Animator>().Play("Anim_Shuriken");
        // Moves the shuriken to the target in 0.4 s with EaseInQuad; the 0.4 s wait below matches
        // this duration, so the hit is handled when it arrives.
        HOTween.To(effect_Shuriken.transform, 0.4f, new TweenParms().Prop("localPosition",targetPos ).Ease(EaseType.EaseInQuad));

        yield return new WaitForSeconds(0.4f);
        // The tile's type is read when the shuriken arrives, not when the tile was chosen. A tile
        // changed during the 0.7 s before arrival is handled by its new type.
        if (PP_GamePlayDatas.PuddingTile[targetPosX, targetPosY].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL)
        {
            // The HORIZONTAL, VERTICAL and CROSS branches share one path: after SetStartPoint, the
            // hit tile is passed as a one-element list to Destroy_Puddings with Switch_OnceDestroy
            // set. These branches do not decrement showEffectShurikenCount or touch the completion
            // flag.
            if (PP_GamePlayDatas.PuddingTile[targetPosX, targetPosY].PuddingMagicType == PP_DefType.PUDDING_MAGIC.HORIZONTAL)
            {
                mPP_MagicPuddingManager.SetStartPoint();
                //가로지르기
                List<PP_Data_Pudding> destroyPuddingList = new List<PP_Data_Pudding>();
                destroyPuddingList.Add(PP_GamePlayDatas.PuddingTile[targetPosX, targetPosY]);
                mPP_Pudding_Destroyer.Switch_OnceDestroy = true;
                mPP_Pudding_Destroyer.Destroy_Puddings(destroyPuddingList);
                yield return new WaitForSeconds(0.1f);
                effect_Shuriken.GetComponent<Animator>().Play("Idle");
                PoolManager.Pools["PoolManager"].Despawn(effect_Shuriken.transform); 
            }
            else if (PP_GamePlayDatas.PuddingTile[targetPosX, targetPosY].PuddingMagicType == PP_DefType.PUDDING_MAGIC.VERTICAL)
            {
                //세로  폭파
                mPP_MagicPuddingManager.SetStartPoint();
                List<PP_Data_Pudding> destroyPuddingList = new List<PP_Data_Pudding>();
                destroyPuddingList.Add(PP_GamePlayDatas.PuddingTile[targetPosX, targetPosY]);
                mPP_Pudding_Destroyer.Switch_OnceDestroy = true;
                mPP_Pudding_Destroyer.Destroy_Puddings(destroyPuddingList);
                yield return new WaitForSeconds(0.1f);
                effect_Shuriken.GetComponent<Animator>().Play("Idle");
                PoolManager.Pools["PoolManager"].Despawn(effect_Shuriken.transform);
            }
            else if (PP_GamePlayDatas.PuddingTile[targetPosX, targetPosY].PuddingMagicType ==  PP_DefType.PUDDING_MAGIC.CROSS)
            {
                //+폭파
                mPP_MagicPuddingManager.SetStartPoint(); 
                List<PP_Data_Pudding> destroyPuddingList = new List<PP_Data_Pudding>();
                destroyPuddingList.Add(PP_GamePlayDatas.PuddingTile[targetPosX, targetPosY]);
                mPP_Pudding_Destroyer.Switch_OnceDestroy = true;
                mPP_Pudding_Destroyer.Destroy_Puddings(destroyPuddingList);
                yield return new WaitForSeconds(0.1f);
                effect_Shuriken.GetComponent<Animator>().Play("Idle");
				PoolManager.Pools["PoolManager"].Despawn(effect_Shuriken.transform); 
            }
            else
            {
				// Plain normal pudding: plays an explosion in the tile's own colour and clears the
				// tile data directly rather than going through Destroy_Puddings.
				mPP_GamePlay_EffectManager.Play_Effect_PuddingExplosion(targetPosX, targetPosY, PP_GamePlayDatas.PuddingTile[targetPosX, targetPosY].PuddingColor);
                mPP_Pudding_Destroyer.ResetPuddingData(targetPosX, targetPosY);
                yield return new WaitForSeconds(0.1f);
                effect_Shuriken.GetComponent<Animator>().Play("Idle");
				PoolManager.Pools["PoolManager"].Despawn(effect_Shuriken.transform);

                // Extra 0.2 s after the despawn, so the whole throw takes about 0.3 + 0.4 + 0.1 +
                // 0.2 = 1.0 s before the counter drops.
                yield return new WaitForSeconds(0.2f);
                showEffectShurikenCount -= 1;
                if (showEffectShurikenCount == 0)
                {
                    isLoopForAllDestroyPudding = false;
                }
            }
        }
        else if (PP_GamePlayDatas.PuddingTile[targetPosX, targetPosY].PuddingType == PP_DefType.PUDDING_TYPE.BRING)
        {
            //브링
            PP_GamePlayDatas.BringDownCount--;
			// Bring tiles lower PP_GamePlayDatas.BringDownCount by one per hit and explode in the
			// rainbow colour rather than the tile's own.
			mPP_GamePlay_EffectManager.Play_Effect_PuddingExplosion(targetPosX, targetPosY, PP_DefType.PUDDING_COLOR.RAINBOW);
            mPP_Pudding_Destroyer.ResetPuddingData(targetPosX, targetPosY);
            yield return new WaitForSeconds(0.1f);
            effect_Shuriken.GetComponent<Animator>().Play("Idle");
            PoolManager.Pools["PoolManager"].Despawn(effect_Shuriken.transform);

            yield return new WaitForSeconds(0.2f);
            showEffectShurikenCount -= 1;
            if (showEffectShurikenCount == 0)
            {
                isLoopForAllDestroyPudding = false;
            }
        }
        else
        {
            //푸딩파괴
			mPP_GamePlay_EffectManager.Play_Effect_PuddingExplosion(targetPosX, targetPosY, PP_DefType.PUDDING_COLOR.RAINBOW);
            // Any other type, including a TARGET tile that ShootSuri picked first, gets a rainbow
            // explosion and a data reset.
            mPP_Pudding_Destroyer.ResetPuddingData(targetPosX, targetPosY);
            yield return new WaitForSeconds(0.1f);
            effect_Shuriken.GetComponent<Animator>().Play("Idle");
			PoolManager.Pools["PoolManager"].Despawn(effect_Shuriken.transform);

            yield return new WaitForSeconds(0.2f);
            showEffectShurikenCount -= 1;
            if (showEffectShurikenCount == 0)
            {
                isLoopForAllDestroyPudding = false;
            }
        } 
    }
     
    //닌자표창 날리기
    private IEnumerator ShootSuri(int posX, int posY)
    {
        // Counts this ninja. The count comes back down only in the no-target branch at the end;
        // for example, three ninjas with no neighbours count 1, 2, 3 and then 2, 1, 0, each 0.1 s
        // after its start, clearing the flag on the last.
        surikenCount += 1;
        List<PP_Data_Pudding> aroundPuddingList = new List<PP_Data_Pudding>();
        // Targets go by priority: TARGET neighbours first, then BRING, then NORMAL tiles with a
        // magic type, then any NORMAL tile. Each later search runs only when the earlier one found
        // nothing, and SearchAround empties the list before each search.
        SearchAround(posX, posY, ref aroundPuddingList, PP_DefType.PUDDING_TYPE.TARGET, false);
        if (aroundPuddingList.Count > 0)
        {
            PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.Anim_NinjaShoot();
            // Random.Range with int bounds excludes the upper bound, so ranInt is a valid index;
            // three candidates give 0, 1 or 2.
            int ranInt = UnityEngine.Random.Range(0, aroundPuddingList.Count); 
            // Candidates not picked are released so other ninjas can still choose them. Only the
            // chosen tile stays reserved until ShowEffectShuriken's board-wide reset.
            for (int i = 0; i < aroundPuddingList.Count; i++)
            {
                if (ranInt != i)
                {
                    PP_GamePlayDatas.PuddingTile[aroundPuddingList[i].PosX, aroundPuddingList[i].PosY].IsNinJaTarget = false;
                }
            }
            // Yielding on the nested coroutine keeps this ShootSuri alive until the throw
            // finishes; the counter bookkeeping for a throw happens inside ShowEffectShuriken.
            yield return StartCoroutine(ShowEffectShuriken(posX, posY, aroundPuddingList[ranInt].PosX, aroundPuddingList[ranInt].PosY));
        }
        else
        {
            SearchAround(posX, posY, ref aroundPuddingList, PP_DefType.PUDDING_TYPE.BRING, false);
            if (aroundPuddingList.Count > 0)
            {
                PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.Anim_NinjaShoot();
                int ranInt = UnityEngine.Random.Range(0, aroundPuddingList.Count);
                for (int i = 0; i < aroundPuddingList.Count; i++)
                {
                    if (ranInt != i)
                    {
                        PP_GamePlayDatas.PuddingTile[aroundPuddingList[i].PosX, aroundPuddingList[i].PosY].IsNinJaTarget = false;
                    }
                } 
                yield return StartCoroutine(ShowEffectShuriken(posX, posY, aroundPuddingList[ranInt].PosX, aroundPuddingList[ranInt].PosY));
            }
            else
            {
                // With isMagic true, only NORMAL tiles whose magic type is not NORMAL qualify, so
                // a magic neighbour is preferred over a plain one.
                SearchAround(posX, posY, ref aroundPuddingList, PP_DefType.PUDDING_TYPE.NORMAL, true);
                if (aroundPuddingList.Count > 0)
                {
                    PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.Anim_NinjaShoot();
                    int ranInt = UnityEngine.Random.Range(0, aroundPuddingList.Count);
                    for (int i = 0; i < aroundPuddingList.Count; i++)
                    {
                        if (ranInt != i)
                        {
                            PP_GamePlayDatas.PuddingTile[aroundPuddingList[i].PosX, aroundPuddingList[i].PosY].IsNinJaTarget = false;
                        }
                    } 
                    yield return StartCoroutine(ShowEffectShuriken(posX, posY, aroundPuddingList[ranInt].PosX, aroundPuddingList[ranInt].PosY));
                }
                else
                {
                    // Last resort: any unreserved NORMAL neighbour. The magic search just above
                    // found none, so only plain ones can match here.
                    SearchAround(posX, posY, ref aroundPuddingList, PP_DefType.PUDDING_TYPE.NORMAL, false);
                    if (aroundPuddingList.Count > 0)
                    {
                        PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.Anim_NinjaShoot();
                        int ranInt = UnityEngine.Random.Range(0, aroundPuddingList.Count);
                        for (int i = 0; i < aroundPuddingList.Count; i++)
                        {
                            if (ranInt != i)
                            {
                                PP_GamePlayDatas.PuddingTile[aroundPuddingList[i].PosX, aroundPuddingList[i].PosY].IsNinJaTarget = false;
                            }
                        }
                        yield return StartCoroutine(ShowEffectShuriken(posX, posY, aroundPuddingList[ranInt].PosX, aroundPuddingList[ranInt].PosY));
                    }
                    else
                    {
                        // No unreserved neighbour of any wanted type: no shoot animation plays,
                        // and after 0.1 s the ninja is taken out of surikenCount.
                        yield return new WaitForSeconds(0.1f);
                        surikenCount -= 1;
                        if (surikenCount == 0)
                        {
                            isLoopForAllDestroyPudding = false;
                        }
                    }
                }
            }
        } 
    } 

    void ExcuteMagicPudding()
    {
    }

    /// <summary>
    /// Fills the list with up to eight unreserved neighbours of the given type around (posX, posY),
    /// checking right, left, up, down and then the four diagonals, and reserves each one it finds.
    /// A neighbour is skipped when it lies off the board, has another type, is already reserved,
    /// or, with isMagic, has magic type NORMAL. For example, a ninja at (0, 0) checks only (1, 0),
    /// (0, 1) and (1, 1).
    /// </summary>
    void SearchAround(int posX, int posY, ref List<PP_Data_Pudding> aroundPuddingList, PP_DefType.PUDDING_TYPE type, bool isMagic)
    {
        // Cleared first, so callers can reuse one list across successive searches.
        aroundPuddingList.Clear();
        if (posX + 1 < PP_GamePlayDatas.PuddingTile.GetLength(0))//우
        {
            if (isMagic)
            {
                if (PP_GamePlayDatas.PuddingTile[posX + 1, posY].PuddingType == type && PP_GamePlayDatas.PuddingTile[posX + 1, posY].PuddingMagicType != PP_DefType.PUDDING_MAGIC.NORMAL && PP_GamePlayDatas.PuddingTile[posX + 1, posY].IsNinJaTarget == false)
                {
                    // Reservation happens during the search, so every candidate is held until
                    // ShootSuri releases the ones it does not pick.
                    PP_GamePlayDatas.PuddingTile[posX + 1, posY].IsNinJaTarget = true;
                    // The list holds new objects carrying only PosX and PosY, not the board
                    // entries, so callers look the tile up again in PuddingTile by these
                    // coordinates.
                    PP_Data_Pudding data = new PP_Data_Pudding();
                    data.PosX = posX + 1;
                    data.PosY = posY;
                    aroundPuddingList.Add(data);
                }
            }
            else
            {
                if (PP_GamePlayDatas.PuddingTile[posX + 1, posY].PuddingType == type && PP_GamePlayDatas.PuddingTile[posX + 1, posY].IsNinJaTarget == false)
                {
                    PP_GamePlayDatas.PuddingTile[posX + 1, posY].IsNinJaTarget = true;
                    PP_Data_Pudding data = new PP_Data_Pudding();
                    data.PosX = posX + 1;
                    data.PosY = posY;
                    aroundPuddingList.Add(data);
                }
            }
        }
        if (posX - 1 >= 0)//좌
        {
            if (isMagic)
            {
                if (PP_GamePlayDatas.PuddingTile[posX - 1, posY].PuddingType == type && PP_GamePlayDatas.PuddingTile[posX - 1, posY].PuddingMagicType != PP_DefType.PUDDING_MAGIC.NORMAL && PP_GamePlayDatas.PuddingTile[posX - 1, posY].IsNinJaTarget == false)
                {
                    PP_GamePlayDatas.PuddingTile[posX - 1, posY].IsNinJaTarget = true;
                    PP_Data_Pudding data = new PP_Data_Pudding();
                    data.PosX = posX - 1;
                    data.PosY = posY;
                    aroundPuddingList.Add(data);
                }
            }
            else
            {
                if (PP_GamePlayDatas.PuddingTile[posX - 1, posY].PuddingType == type && PP_GamePlayDatas.PuddingTile[posX - 1, posY].IsNinJaTarget == false)
                {
                    PP_GamePlayDatas.PuddingTile[posX - 1, posY].IsNinJaTarget = true;
                    PP_Data_Pudding data = new PP_Data_Pudding();
                    data.PosX = posX - 1;
                    data.PosY = posY;
                    aroundPuddingList.Add(data);
                }
            }
        }
        if (posY + 1 < PP_GamePlayDatas.PuddingTile.GetLength(1))//위
        {
            if (isMagic)
            {
                if (PP_GamePlayDatas.PuddingTile[posX, posY + 1].PuddingType == type && PP_GamePlayDatas.PuddingTile[posX, posY + 1].PuddingMagicType != PP_DefType.PUDDING_MAGIC.NORMAL && PP_GamePlayDatas.PuddingTile[posX, posY + 1].IsNinJaTarget == false)
                {
                    PP_GamePlayDatas.PuddingTile[posX, posY + 1].IsNinJaTarget = true;
                    PP_Data_Pudding data = new PP_Data_Pudding();
                    data.PosX = posX;
                    data.PosY = posY + 1;
                    aroundPuddingList.Add(data);
                }
            }
            else
            {
                if (PP_GamePlayDatas.PuddingTile[posX, posY + 1].PuddingType == type && PP_GamePlayDatas.PuddingTile[posX, posY + 1].IsNinJaTarget == false)
                {
                    PP_GamePlayDatas.PuddingTile[posX, posY + 1].IsNinJaTarget = true;
                    PP_Data_Pudding data = new PP_Data_Pudding();
                    data.PosX = posX;
                    data.PosY = posY + 1;
                    aroundPuddingList.Add(data);
                }
            }
        }
        if (posY - 1 >= 0)//아래
        {
            if (isMagic)
            {
                if (PP_GamePlayDatas.PuddingTile[posX, posY - 1].PuddingType == type && PP_GamePlayDatas.PuddingTile[posX, posY - 1].PuddingMagicType != PP_DefType.PUDDING_MAGIC.NORMAL && PP_GamePlayDatas.PuddingTile[posX, posY - 1].IsNinJaTarget == false)
                {
                    PP_GamePlayDatas.PuddingTile[posX, posY - 1].IsNinJaTarget = true;
                    PP_Data_Pudding data = new PP_Data_Pudding();
                    data.PosX = posX;
                    data.PosY = posY - 1;
                    aroundPuddingList.Add(data);
                }
            }
            else
            {
                if (PP_GamePlayDatas.PuddingTile[posX, posY - 1].PuddingType == type && PP_GamePlayDatas.PuddingTile[posX, posY - 1].IsNinJaTarget == false)
                {
                    PP_GamePlayDatas.PuddingTile[posX, posY - 1].IsNinJaTarget = true;
                    PP_Data_Pudding data = new PP_Data_Pudding();
                    data.PosX = posX;
                    data.PosY = posY - 1;
                    aroundPuddingList.Add(data);
                }
            }
        }

        // Diagonals are checked after the four straight neighbours. Their order only affects list
        // order, because ShootSuri picks by random index.
        if (posX + 1 < PP_GamePlayDatas.PuddingTile.GetLength(0) && posY + 1 < PP_GamePlayDatas.PuddingTile.GetLength(1))//우상
        {
            if (isMagic)
            {
                if (PP_GamePlayDatas.PuddingTile[posX + 1, posY + 1].PuddingType == type && PP_GamePlayDatas.PuddingTile[posX + 1, posY + 1].PuddingMagicType != PP_DefType.PUDDING_MAGIC.NORMAL && PP_GamePlayDatas.PuddingTile[posX + 1, posY + 1].IsNinJaTarget == false)
                {
                    PP_GamePlayDatas.PuddingTile[posX + 1, posY + 1].IsNinJaTarget = true;
                    PP_Data_Pudding data = new PP_Data_Pudding();
                    data.PosX = posX + 1;
                    data.PosY = posY + 1;
                    aroundPuddingList.Add(data);
                }
            }
            else
            {
                if (PP_GamePlayDatas.PuddingTile[posX + 1, posY + 1].PuddingType == type && PP_GamePlayDatas.PuddingTile[posX + 1, posY + 1].IsNinJaTarget == false)
                {
                    PP_GamePlayDatas.PuddingTile[posX + 1, posY + 1].IsNinJaTarget = true;
                    PP_Data_Pudding data = new PP_Data_Pudding();
                    data.PosX = posX + 1;
                    data.PosY = posY + 1;
                    aroundPuddingList.Add(data);
                }
            }
        }
        if (posX + 1 < PP_GamePlayDatas.PuddingTile.GetLength(0) && posY - 1 >= 0)//우하
        {
            if (isMagic)
            {
                if (PP_GamePlayDatas.PuddingTile[posX + 1, posY - 1].PuddingType == type && PP_GamePlayDatas.PuddingTile[posX + 1, posY - 1].PuddingMagicType != PP_DefType.PUDDING_MAGIC.NORMAL && PP_GamePlayDatas.PuddingTile[posX + 1, posY - 1].IsNinJaTarget == false)
                {
                    PP_GamePlayDatas.PuddingTile[posX + 1, posY - 1].IsNinJaTarget = true;
                    PP_Data_Pudding data = new PP_Data_Pudding();
                    data.PosX = posX + 1;
                    data.PosY = posY - 1;
                    aroundPuddingList.Add(data);
                }
            }
            else
            {
                if (PP_GamePlayDatas.PuddingTile[posX + 1, posY - 1].PuddingType == type && PP_GamePlayDatas.PuddingTile[posX + 1, posY - 1].IsNinJaTarget == false)
                {
                    PP_GamePlayDatas.PuddingTile[posX + 1, posY - 1].IsNinJaTarget = true;
                    PP_Data_Pudding data = new PP_Data_Pudding();
                    data.PosX = posX + 1;
                    data.PosY = posY - 1;
                    aroundPuddingList.Add(data);
                }
            }
        }
        if (posX - 1 >= 0 && posY + 1 < PP_GamePlayDatas.PuddingTile.GetLength(1))//좌상
        {
            if (isMagic)
            {
                if (PP_GamePlayDatas.PuddingTile[posX - 1, posY + 1].PuddingType == type && PP_GamePlayDatas.PuddingTile[posX - 1, posY + 1].PuddingMagicType != PP_DefType.PUDDING_MAGIC.NORMAL && PP_GamePlayDatas.PuddingTile[posX - 1, posY + 1].IsNinJaTarget == false)
                {
                    PP_GamePlayDatas.PuddingTile[posX - 1, posY + 1].IsNinJaTarget = true;
                    PP_Data_Pudding data = new PP_Data_Pudding();
                    data.PosX = posX - 1;
                    data.PosY = posY + 1;
                    aroundPuddingList.Add(data);
                }
            }
            else
            {
                if (PP_GamePlayDatas.PuddingTile[posX - 1, posY + 1].PuddingType == type && PP_GamePlayDatas.PuddingTile[posX - 1, posY + 1].IsNinJaTarget == false)
                {
                    PP_GamePlayDatas.PuddingTile[posX - 1, posY + 1].IsNinJaTarget = true;
                    PP_Data_Pudding data = new PP_Data_Pudding();
                    data.PosX = posX - 1;
                    data.PosY = posY + 1;
                    aroundPuddingList.Add(data);
                }
            }
        }
        if (posX - 1 >= 0 && posY - 1 >= 0)//좌하
        {
            if (isMagic)
            {
                if (PP_GamePlayDatas.PuddingTile[posX - 1, posY - 1].PuddingType == type && PP_GamePlayDatas.PuddingTile[posX - 1, posY - 1].PuddingMagicType != PP_DefType.PUDDING_MAGIC.NORMAL && PP_GamePlayDatas.PuddingTile[posX - 1, posY - 1].IsNinJaTarget == false)
                {
                    PP_GamePlayDatas.PuddingTile[posX - 1, posY - 1].IsNinJaTarget = true;
                    PP_Data_Pudding data = new PP_Data_Pudding();
                    data.PosX = posX - 1;
                    data.PosY = posY - 1;
                    aroundPuddingList.Add(data);
                }
            }
            else
            {
                if (PP_GamePlayDatas.PuddingTile[posX - 1, posY - 1].PuddingType == type && PP_GamePlayDatas.PuddingTile[posX - 1, posY - 1].IsNinJaTarget == false)
                {
                    PP_GamePlayDatas.PuddingTile[posX - 1, posY - 1].IsNinJaTarget = true;
                    PP_Data_Pudding data = new PP_Data_Pudding();
                    data.PosX = posX - 1;
                    data.PosY = posY - 1;
                    aroundPuddingList.Add(data);
                }
            }
        }
    }

}
