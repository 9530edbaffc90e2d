/*
 * Lets bacteria dishes spread infection to a neighbouring NORMAL pudding when no bacteria are on
 * the board, or when bacteria have been counted but the bacteria manager's last pass infected
 * nothing. The coroutine is gated by the manager's IsChange flag and clears it after infecting,
 * and it reads the manager's IsInfect result, so it belongs after CheckEffectBacteria for the same
 * turn. All work happens before its single yield, and at most one pudding is infected per call.
 * ForceActive plays the dish shake on its own.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PP_GamePlay_BacteriaFactory : MonoBehaviour {

    public PP_GamePlay_BacteriaManager mPP_GamePlay_BacteriaManager = null;
    public PP_GamePuddingSetter mPP_GamePuddingSetter = null;
    public GameObject PuddingEffectCanvas = null;
    /// <summary>
    /// Dish coordinates, rebuilt on each gated run; entries are new objects carrying only PosX and
    /// PosY, not the board tiles themselves.
    /// </summary>
    public List<PP_Data_Pudding> bacteriaFactoryPos = new List<PP_Data_Pudding>();
    /// <summary>
    /// Candidate NORMAL neighbours of the dish picked in the current attempt.
    /// </summary>
    public List<PP_Data_Pudding> targetPos = new List<PP_Data_Pudding>();

    public IEnumerator CheckBacteriaFactory()
    {
        if (mPP_GamePlay_BacteriaManager.IsChange)
        {
            bacteriaFactoryPos.Clear();
            bool isExist = false;

            for (int i = 0; i < PP_GamePlayDatas.PuddingTile.GetLength(0); i++)
            {
                for (int j = 0; j < PP_GamePlayDatas.PuddingTile.GetLength(1); j++)
                {
                    if (PP_GamePlayDatas.PuddingTile[i,j].PuddingType == PP_DefType.PUDDING_TYPE.BACTERIA)
                    {
                        isExist = true;
                    }
                    else if (PP_GamePlayDatas.PuddingTile[i,j].PuddingType == PP_DefType.PUDDING_TYPE.BACTERIADISH)
                    {
                        PP_Data_Pudding temp = new PP_Data_Pudding();

                        temp.PosX = i;
                        temp.PosY = j;

                        bacteriaFactoryPos.Add(temp);
                    }
                }
            }

            // Spreads from a dish either when no bacteria remain on the board, or when the counter
            // shows bacteria but the manager's last pass infected nothing.
            if (isExist == false || (PP_GamePlayDatas.BacteriaPuddingCount > 0 && mPP_GamePlay_BacteriaManager.IsInfect == false))
            {
                int count = 0;
                bool isInfect = false;

                // Each attempt picks a random dish; the loop ends through a break when there are
                // no dishes, when a neighbour is infected, or once count passes 50, which is after
                // 51 attempts.
                do
                {
                    count++;
                    targetPos.Clear();
                    if ((bacteriaFactoryPos == null) || bacteriaFactoryPos.Count == 0)
                    {
                        break;
                    }
                    int rand = UnityEngine.Random.Range(0, bacteriaFactoryPos.Count);
					
                    int x = bacteriaFactoryPos[rand].PosX;
                    int y = bacteriaFactoryPos[rand].PosY;
					
                    // Checks right, left, up (y + 1) and down (y - 1), keeping only in-bounds
                    // NORMAL tiles; a dish at (0, 4) can offer (1, 4), (0, 5) and (0, 3) but never
                    // a left side.
                    if (PP_GamePlayDatas.PuddingTile.GetLength(0) > x + 1 &&
                        PP_GamePlayDatas.PuddingTile[x + 1, y].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL)
                    {
                        PP_Data_Pudding temp = new PP_Data_Pudding();
                        temp.PosX = x + 1;
                        temp.PosY = y;
                        targetPos.Add(temp);
                    }
                    if (0 <= x - 1 &&
                        PP_GamePlayDatas.PuddingTile[x - 1, y].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL)
                    {
                        PP_Data_Pudding temp = new PP_Data_Pudding();
                        temp.PosX = x - 1;
                        temp.PosY = y;
                        targetPos.Add(temp);
                    }
                    if (PP_GamePlayDatas.PuddingTile.GetLength(1) > y + 1 &&
                        PP_GamePlayDatas.PuddingTile[x, y + 1].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL)
                    {
                        PP_Data_Pudding temp = new PP_Data_Pudding();
                        temp.PosX = x;
                        temp.PosY = y + 1;
                        targetPos.Add(temp);
                    }
                    if (0 <= y - 1 &&
                        PP_GamePlayDatas.PuddingTile[x, y - 1].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL)
                    {
                        PP_Data_Pudding temp = new PP_Data_Pudding();
                        temp.PosX = x;
                        temp.PosY = y - 1;
                        targetPos.Add(temp);
                    }
					
                    if (targetPos != null && targetPos.Count > 0)
                    {
                        rand = UnityEngine.Random.Range(0, targetPos.Count);
                        if (targetPos[rand] != null)
                        {
                            mPP_GamePlay_BacteriaManager.InfectPudding(targetPos[rand].PosX, targetPos[rand].PosY);
                            // Clearing IsChange stops both this method and the manager's spread
                            // check from doing work until something sets it back.
                            mPP_GamePlay_BacteriaManager.IsChange = false;
                        }
						
                        if (PP_GamePlayDatas.PuddingTile[x, y] != null)
                        {
                            // Shakes the dish that was picked, using its real board tile rather
                            // than the coordinate copy.
                            PP_GamePlayDatas.PuddingTile[x, y].PuddingClass.PlayAnim_BacteriaFactory_Shake();
                        }
                        break;
                    }
					
                    if (count > 50)
                    {
                        break;
                    }
                } while ((isInfect == false));
            }

        }
        yield return null;
    }

    /// <summary>
    /// Plays the dish shake at the given tile without any infection; posX and posY must be on the
    /// board, since they index the array directly.
    /// </summary>
    public void ForceActive(int posX , int posY)
    {
        if (PP_GamePlayDatas.PuddingTile[posX, posY] != null)
        {
            PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.PlayAnim_BacteriaFactory_Shake();
        }
    }
}
