/*
 * Handles cheese blocks, which take two hits: level 1 becomes level 2 with a visual refresh, and
 * level 2 becomes level 3, is cleared and gives 200 points. CheckAroundCheese hits cheese next to
 * a matched ordinary pudding or cheese struck by a magic pudding, DestroyCheese removes cheese in
 * one call, and every hit spawns a pooled explosion effect that is despawned after a short wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

public class PP_GamePlay_CheeseManager : MonoBehaviour {
    public PP_GamePuddingSetter mPP_GamePuddingSetter = null;
    public PP_Pudding_Destroyer mPP_Pudding_Destroyer = null;
    public GameObject PuddingEffectCanvas = null;
    public PP_GameScoreManager mPP_GameScoreManager = null;
    public PP_GamePlay_EffectManager mPP_GamePlay_EffectManager = null;

    public void DestroyCheese( int posX , int posY )
    {
        if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.CHEESE)
        {
            // Forcing level 2 before ChangeCheese makes the cheese finish in one call: level 1 or
            // level 2 both end at level 3, cleared with 200 points.
            PP_GamePlayDatas.PuddingTile[posX, posY].PuddingLevel = 2;
            ChangeCheese(posX, posY);
        }

        return;
    }

    public void CheckAroundCheese(int posX , int posY )
    {
        // DESTROY_TYPE NONE is the plain-match case, where the tile itself is not cheese but may
        // crack cheese beside it.
        if (PP_GamePlayDatas.PuddingTile[posX, posY].DestroyType == PP_DefType.DESTROY_TYPE.NONE)
        {
            // Only these five ordinary types crack orthogonal neighbours, and each adjacent cheese
            // goes up exactly one level.
            if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL ||
            PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.TIME_NORMAL ||
            PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.CHAMELEON ||
            PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.ICE ||
            PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.RAINBOW)
            {
                if (posX + 1 < PP_GamePlayDatas.PuddingTile.GetLength(0) &&
                    PP_GamePlayDatas.PuddingTile[posX + 1, posY].PuddingType == PP_DefType.PUDDING_TYPE.CHEESE)
                {
                    ChangeCheese(posX + 1, posY);
                }
                if (posX - 1 >= 0 &&
                    PP_GamePlayDatas.PuddingTile[posX - 1, posY].PuddingType == PP_DefType.PUDDING_TYPE.CHEESE)
                {
                    ChangeCheese(posX - 1, posY);
                }
                if (posY + 1 < PP_GamePlayDatas.PuddingTile.GetLength(1) &&
                    PP_GamePlayDatas.PuddingTile[posX, posY + 1].PuddingType == PP_DefType.PUDDING_TYPE.CHEESE)
                {
                    ChangeCheese(posX, posY + 1);
                }
                if (posY - 1 >= 0 &&
                    PP_GamePlayDatas.PuddingTile[posX, posY - 1].PuddingType == PP_DefType.PUDDING_TYPE.CHEESE)
                {
                    ChangeCheese(posX, posY - 1);
                }
            }
        }
        else if (PP_GamePlayDatas.PuddingTile[posX, posY].DestroyType == PP_DefType.DESTROY_TYPE.MAGICPUDDING)
        {
            // A magic-pudding hit only affects the tile itself, and only when it is cheese; other
            // destroy types do nothing here.
            if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.CHEESE)
            {
                ChangeCheese(posX, posY);
            }
        }
    }

    public void ChangeCheese(int posX, int posY)
    {
        if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.CHEESE)
        {
            // Levels advance 1 to 2 to 3; at level 3 or any other value nothing happens.
            if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingLevel == 1)
            {
                PP_GamePlayDatas.PuddingTile[posX, posY].PuddingLevel = 2;
                mPP_GamePuddingSetter.SetPuddingTypeAndColor(posX, posY);
                PlayEffect(posX,posY);
            }
            else if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingLevel == 2)
            {
                PP_GamePlayDatas.PuddingTile[posX, posY].PuddingLevel = 3;

                // The animator and cheese image are switched off before the tile data is reset and
                // the score added.
                PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.mAnimator.enabled = false;
                PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.Img_Cheese.gameObject.SetActive(false);
                mPP_Pudding_Destroyer.ResetPuddingData(posX, posY);
                mPP_GameScoreManager.AddScore200_Pudding();
                mPP_GamePlay_EffectManager.Play_Effect_GetPuddingScore(posX, posY, 200);
                PlayEffect(posX, posY);

            }
        }
    }

    private void PlayEffect(int posX, int posY)
    {
        StartCoroutine(PlayExplosionEffect(posX, posY));
    }

    private IEnumerator PlayExplosionEffect(int x, int y)
    {
        // Waits one frame before spawning the effect.
        yield return null;
        // Spawns from the pool named "PoolManager"; the same instance is handed back to that pool
        // after 0.4 seconds.
        GameObject chocoBreakGO = PathologicalGames.PoolManager.Pools["PoolManager"].Spawn("Effect_Cheese").gameObject;
            chocoBreakGO.transform.parent = PuddingEffectCanvas.transform;

        Vector3 pos = PP_Utils.GetPos(x, y);
        pos.z = -10;
        chocoBreakGO.transform.localPosition = pos;

        chocoBreakGO.GetComponent<Animator>().Play("Effect_Cheese");

        yield return new WaitForSeconds(0.40f);
        PathologicalGames.PoolManager.Pools["PoolManager"].Despawn(chocoBreakGO.transform);
    }
}
