/*
 * Rerolls the colour of every chameleon pudding, marking it RANDOM and having the pudding setter
 * apply the colour, with a fog effect and a change animation on each tile. All work runs before
 * the single yield, and ChameleonPuddingCount is overwritten with the number of chameleons found,
 * 0 if there are none.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PP_GamePlay_ChameleonManager : MonoBehaviour 
{
    public PP_GamePuddingSetter mPP_GamePuddingSetter = null;
    public PP_GamePlay_EffectManager mPP_GamePlay_EffectManager = null;

    public IEnumerator ChangeChameleonPudding()
    {
        int count = 0;
        for (int x = 0; x < PP_GamePlayDatas.PuddingTile.GetLength(0); x++)
        {
            for (int y = 0; y < PP_GamePlayDatas.PuddingTile.GetLength(1); y++)
            {
                if (PP_GamePlayDatas.PuddingTile [x, y].PuddingType == PP_DefType.PUDDING_TYPE.CHAMELEON)
                {
                    count++;

                    PP_GamePlayDatas.PuddingTile [x, y].PuddingColor = PP_DefType.PUDDING_COLOR.RANDOM;

                    mPP_GamePuddingSetter.SetColorType (x, y, false);
                    mPP_GamePlay_EffectManager.Play_Effect_Fog (x, y);
                    PP_GamePlayDatas.PuddingTile [x, y].PuddingClass.PlayAnim_Change ();
                }
            }
        }

        PP_GamePlayDatas.ChameleonPuddingCount = count;
        yield return null;
    }
}
