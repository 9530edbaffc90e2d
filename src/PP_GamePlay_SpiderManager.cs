/*
 * Spawns a pooled "Spider" effect on the effect canvas at a grid cell and plays its animation. A
 * coroutine returns it to the pool half a second later, so each ShowEffect call takes one pooled
 * instance and gives it back.
 */
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

public class PP_GamePlay_SpiderManager : MonoBehaviour
{
    public PP_GamePuddingSetter mPP_GamePuddingSetter;
    public GameObject PuddingEffectCanvas;

    public void ShowEffect(int posX, int posY)
    {
        GameObject mPuddinEffect;

        mPuddinEffect = PoolManager.Pools["PoolManager"].Spawn("Spider").gameObject;
        mPuddinEffect.transform.parent = PuddingEffectCanvas.transform;

        Vector3	startPos = PP_Utils.GetPos(posX, posY);

        mPuddinEffect.transform.localPosition = startPos;
        mPuddinEffect.GetComponent<Animator>().enabled = true;
        mPuddinEffect.GetComponent<Animator>().Play("Anim_Spider");

        StartCoroutine(ReturnEffect(mPuddinEffect));
    }

    /// <summary>
    /// Sets the animator back to "Idle" and disables it before despawning, so a reused instance
    /// starts from a clean state.
    /// </summary>
    IEnumerator ReturnEffect(GameObject  go){
        yield return new WaitForSeconds(0.5f);
        go.GetComponent<Animator>().Play("Idle");

        go.GetComponent<Animator>().enabled = false;
        PoolManager.Pools["PoolManager"].Despawn(go.transform);
    }
}
