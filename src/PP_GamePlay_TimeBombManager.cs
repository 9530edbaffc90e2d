/*
 * Advances every time-bomb tile on the pudding grid by one level per call and makes level-5 bombs
 * explode. An explosion clears or unfreezes the eight surrounding cells, queues magic puddings for
 * the shared destroyer, and resets the bomb to level 1 after a delay. CheckTimeBomb is meant to be
 * yielded on by a caller. It waits until isLoopForAllDestroyPudding is cleared, either by the
 * cloudCount countdown in DeletePudding or by outside code, since the field is public.
 */
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

public class PP_GamePlay_TimeBombManager : MonoBehaviour
{
    public GameObject PuddingEffectCanvas;
    public PP_GamePuddingSetter mPP_GamePuddingSetter;
    public PP_Pudding_Destroyer mPP_Pudding_Destroyer;

    /// <summary>
    /// Guards the grid scan: it runs only while this is false, and the scan sets it to true.
    /// </summary>
    public bool IsCheck = false;

    public PP_MagicPuddingManager mPP_MagicPuddingManager;

    /// <summary>
    /// Wait flag for CheckTimeBomb; true while an explosion or a queued destruction is still in
    /// progress.
    /// </summary>
    public bool isLoopForAllDestroyPudding = false;
    /// <summary>
    /// Number of neighbour cells an exploding bomb still has to process. It starts at 8, and only
    /// the non-magic outcomes of DeletePudding count it down.
    /// </summary>
    int cloudCount;

	public void Start () {
	}

    public void Managed_Start()
    {
        isLoopForAllDestroyPudding = false;
    }

    /// <summary>
    /// Clears the flag first, so that without an explosion or a queued destruction the final loop
    /// ends at once.
    /// </summary>
    public IEnumerator CheckTimeBomb()
    {
        isLoopForAllDestroyPudding = false;

        if(IsCheck == false)
        {
            IsCheck = true;

            List<PP_Data_Pudding> destroyPuddingList = new List<PP_Data_Pudding>();

            for(int i = 0; i < PP_GamePlayDatas.PuddingTile.GetLength(0); i++)
            {
                for(int j = 0; j < PP_GamePlayDatas.PuddingTile.GetLength(1); j++)
                {
                    if(PP_GamePlayDatas.PuddingTile[i,j].PuddingType == PP_DefType.PUDDING_TYPE.TIME_BOMB)
                    {
                        // Levels 1 to 4 step up by one and refresh the tile's visuals. The chain
                        // is if/else, so a tile moves at most one level per call.
                        if(PP_GamePlayDatas.PuddingTile[i,j].PuddingLevel == 1)
                        {
                            PP_GamePlayDatas.PuddingTile[i,j].PuddingLevel = 2;
                            mPP_GamePuddingSetter.SetPuddingTypeAndColor(i,j);
                        }
                        else if(PP_GamePlayDatas.PuddingTile[i,j].PuddingLevel == 2)
                        {
                            PP_GamePlayDatas.PuddingTile[i,j].PuddingLevel = 3;
                            mPP_GamePuddingSetter.SetPuddingTypeAndColor(i,j);
                        }
                        else if(PP_GamePlayDatas.PuddingTile[i,j].PuddingLevel == 3)
                        {
                            PP_GamePlayDatas.PuddingTile[i,j].PuddingLevel = 4;
                            mPP_GamePuddingSetter.SetPuddingTypeAndColor(i,j);

                        }
                        else if(PP_GamePlayDatas.PuddingTile[i,j].PuddingLevel == 4)
                        {
                            PP_GamePlayDatas.PuddingTile[i,j].PuddingLevel = 5;
                            mPP_GamePuddingSetter.SetPuddingTypeAndColor(i,j);

                        }
                        else if(PP_GamePlayDatas.PuddingTile[i,j].PuddingLevel == 5)
                        {
                            // A level-5 bomb detonates on this call and stays a TIME_BOMB tile,
                            // because DeletePudding only affects neighbouring cells.
                            PP_GamePlayDatas.PuddingTile[i,j].PuddingClass.PlayAnim_TimeBomb_3();

                            isLoopForAllDestroyPudding = true;

                            // Reset to 8 for each bomb. With two level-5 bombs, the second one
                            // restarts the countdown.
                            cloudCount = 8;

                            // The four orthogonal neighbours and the four diagonal ones. For a
                            // bomb at (0,0), five of them are off the grid and only count down;
                            // (1,0), (0,1) and (1,1) are handled by type.
                            DeletePudding(i + 1, j, destroyPuddingList);
                            DeletePudding(i - 1, j, destroyPuddingList);
                            DeletePudding(i, j + 1, destroyPuddingList);
                            DeletePudding(i, j - 1, destroyPuddingList);

                            DeletePudding(i + 1, j + 1, destroyPuddingList);
                            DeletePudding(i + 1, j - 1, destroyPuddingList);
                            DeletePudding(i - 1, j + 1, destroyPuddingList);
                            DeletePudding(i - 1, j - 1, destroyPuddingList);


                            StartCoroutine(ChangeTimeBomb(i, j));

                        }
                    }
                }
            }

            // Magic puddings collected from all explosions are destroyed in a single batch, and
            // the wait flag is kept set while that runs.
            if(destroyPuddingList.Count > 0)
            {
                mPP_Pudding_Destroyer.Destroy_Puddings(destroyPuddingList);
                isLoopForAllDestroyPudding = true;
            }
        }

        // Polls once per frame until the flag is cleared.
        while(isLoopForAllDestroyPudding)
        {
            yield return null;
        }
    }

    /// <summary>
    /// After the explosion animation has had half a second, puts the bomb back to level 1 with the
    /// "Cloud_1" sprite.
    /// </summary>
    IEnumerator ChangeTimeBomb(int x, int y)
    {
        yield return new WaitForSeconds(0.5f);
        PP_GamePlayDatas.PuddingTile[x,y].PuddingLevel = 1;

        PP_GamePlayDatas.PuddingTile[x,y].PuddingClass.Img_TimeBomb.SetSprite("Cloud_1");
        PP_GamePlayDatas.PuddingTile[x,y].PuddingClass.PlayAnim_TimeBomb_1();
    }

    void DeletePudding(int posX, int posY, List<PP_Data_Pudding> destroyPuddingList)
    {
        // Out-of-bounds coordinates fall through to the countdown-only branch at the end.
        if(0 <= posX && posX < PP_GamePlayDatas.PuddingTile.GetLength(0)
        && 0 <= posY && posY < PP_GamePlayDatas.PuddingTile.GetLength(1))
        {
            // Normal and timed puddings are destroyed. Magic ones go to the batch list with
            // Switch_OnceDestroy set, while plain ones are reset at once and counted down.
            if(PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL
            || PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType == PP_DefType.PUDDING_TYPE.TIME_NORMAL)
            {

                mPP_Pudding_Destroyer.CheckTimePudding(posX, posY);
                
                StartCoroutine(PlayExplosionEffect(posX, posY));

                if(PP_GamePlayDatas.PuddingTile[posX,posY].PuddingMagicType == PP_DefType.PUDDING_MAGIC.HORIZONTAL)
                {
                    mPP_MagicPuddingManager.SetStartPoint();
                    destroyPuddingList.Add(PP_GamePlayDatas.PuddingTile[posX,posY]);
                    mPP_Pudding_Destroyer.Switch_OnceDestroy = true;
                }
                else if(PP_GamePlayDatas.PuddingTile[posX,posY].PuddingMagicType == PP_DefType.PUDDING_MAGIC.VERTICAL)
                {
                    mPP_MagicPuddingManager.SetStartPoint();
                    destroyPuddingList.Add(PP_GamePlayDatas.PuddingTile[posX,posY]);
                    mPP_Pudding_Destroyer.Switch_OnceDestroy = true;
                }
                else if(PP_GamePlayDatas.PuddingTile[posX,posY].PuddingMagicType == PP_DefType.PUDDING_MAGIC.CROSS)
                {
                    mPP_MagicPuddingManager.SetStartPoint();
                    destroyPuddingList.Add(PP_GamePlayDatas.PuddingTile[posX,posY]);
                    mPP_Pudding_Destroyer.Switch_OnceDestroy = true;

                }
                else
                {
                    // Only this plain-pudding branch counts down among normal puddings. Queued
                    // magic puddings leave cloudCount above zero, so the flag is left to the batch
                    // path.
                    mPP_Pudding_Destroyer.ResetPuddingData(posX, posY);

                    cloudCount--;

                    if(cloudCount == 0)
                    {
                        isLoopForAllDestroyPudding = false;
                    }
                }
            }
            else if(PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType == PP_DefType.PUDDING_TYPE.ICE)
            {
                // Ice is not destroyed. It becomes NORMAL in both the data and the view object,
                // and its ice overlay is hidden.
                StartCoroutine(PlayExplosionEffect(posX, posY));

                PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType = PP_DefType.PUDDING_TYPE.NORMAL;
                PP_GamePlayDatas.PuddingTile[posX,posY].PuddingClass.PuddingType = PP_DefType.PUDDING_TYPE.NORMAL;

                PP_GamePlayDatas.PuddingTile[posX,posY].PuddingClass.HideIce();

                mPP_GamePuddingSetter.SetPuddingTypeAndColor(posX, posY);

                cloudCount--;

                if(cloudCount == 0)
                {
                    isLoopForAllDestroyPudding = false;
                }
            }
            else
            {
                // Any other tile type is left untouched but still counts toward the eight
                // neighbours.
                cloudCount--;

                if(cloudCount == 0)
                {
                    isLoopForAllDestroyPudding = false;
                }
            }
        }
        else
        {
            cloudCount--;

            if(cloudCount == 0)
            {
                isLoopForAllDestroyPudding = false;
            }
        }
    }

    IEnumerator PlayExplosionEffect(int x, int y)
    {
        // Waits one frame before spawning the effect.
        yield return null;

        GameObject chocoBreakGO;

        chocoBreakGO = PoolManager.Pools["PoolManager"].Spawn("Effect_Electric").gameObject;
        chocoBreakGO.transform.parent = PuddingEffectCanvas.transform;

        Vector3  pos  = PP_Utils.GetPos(x, y);
        // Places the effect at local z -10 relative to the canvas; it is despawned after 0.4
        // seconds.
        pos.z = -10f;
        chocoBreakGO.transform.localPosition = pos;
        chocoBreakGO.GetComponent<Animator>().Play("Effect_Electric");

        yield return new WaitForSeconds(0.4f);

        PoolManager.Pools["PoolManager"].Despawn(chocoBreakGO.transform);
    }
}
