/*
 * Spreads bacteria by at most one tile per pass: after a frame it gathers every BACTERIA tile,
 * then tries random bacteria in random directions until one NORMAL neighbour is converted or every
 * option is used up. IsChange gates the work and is shared with the dish logic, which clears it
 * after its own infection, while IsInfect reports whether this pass spread anything. InfectPudding
 * performs the conversion for both spreaders, updating the shared board data, the bacteria counter
 * and the tile's visuals.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PP_GamePlay_BacteriaManager : MonoBehaviour {
    public PP_GamePuddingSetter mPP_GamePuddingSetter;
    /// <summary>
    /// Set false at the start of a pass that finds bacteria and true only when that pass infects;
    /// when no bacteria exist it keeps its previous value.
    /// </summary>
    public bool IsInfect;
    /// <summary>
    /// Starts true so the first checks run; the dish logic sets it false after infecting.
    /// </summary>
    public bool IsChange = true;
    public IEnumerator CheckEffectBacteria()
    {
        // Yields before reading the board, so the scan sees the state one frame after the
        // coroutine starts.
        yield return null;
        if (IsChange)
        {
            // Holds references to the live board tiles, so PosX and PosY read from them are their
            // real coordinates.
            List<PP_Data_Pudding> bacterias = new List<PP_Data_Pudding>();

            for (int i = 0; i < PP_GamePlayDatas.PuddingTile.GetLength(0); i++)
            {
                for (int j = 0; j < PP_GamePlayDatas.PuddingTile.GetLength(1); j++)
                {
                    if (PP_GamePlayDatas.PuddingTile[i, j].PuddingType == PP_DefType.PUDDING_TYPE.BACTERIA)
                    {
                        bacterias.Add(PP_GamePlayDatas.PuddingTile[i, j]);
                    }
                }
            }

            if (bacterias.Count > 0)
            {
                int rand = 0;
                int way = 0;
                int x = 0;
                int y = 0;
                bool isLeft = false;
                bool isRight = false;
                bool isUp = false;
                bool isDown = false;
                IsInfect = false;
                // Each round picks a random remaining bacterium; if none of its four sides can be
                // infected it is removed, so n bacteria give at most n rounds.
                do
                {
                    rand = Random.Range(0, bacterias.Count);
                    isLeft = false;
                    isRight = false;
                    isUp = false;
                    isDown = false;
                    // Draws a direction 0 to 3 at random until each BACTERIA_DIR value has been
                    // tried once; a repeated draw of an already tried direction does nothing, and
                    // a successful infection breaks out early.
                    do
                    {
                        way = Random.Range(0, 4);
                        if (way == (int)PP_DefType.BACTERIA_DIR.UP && isUp == false)
                        {
                            isUp = true;
                            x = bacterias[rand].PosX;
                            y = bacterias[rand].PosY + 1;
                            // UP means y + 1 and is checked against the board height; DOWN, RIGHT
                            // and LEFT below check y - 1 >= 0, x + 1 < width and x - 1 >= 0.
                            if (PP_GamePlayDatas.PuddingTile.GetLength(1) > y &&
                                PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL)
                            {
                                IsInfect = true;
                                InfectPudding(x, y);
                                break;
                            }
                        }

                        if (way == (int)PP_DefType.BACTERIA_DIR.DOWN && isDown == false)
                        {
                            isDown = true;
                            x = bacterias[rand].PosX;
                            y = bacterias[rand].PosY - 1;
                            if (0 <= y &&
                                PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL)
                            {
                                IsInfect = true;
                                InfectPudding(x, y);
                                break;
                            }
                        }

                        if (way == (int)PP_DefType.BACTERIA_DIR.RIGHT && isRight == false)
                        {
                            isRight = true;
                            x = bacterias[rand].PosX + 1;
                            y = bacterias[rand].PosY;
                            if (PP_GamePlayDatas.PuddingTile.GetLength(0) > x &&
                                PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL)
                            {
                                IsInfect = true;
                                InfectPudding(x, y);
                                break;
                            }
                        }

                        if (way == (int)PP_DefType.BACTERIA_DIR.LEFT && isLeft == false)
                        {
                            isLeft = true;
                            x = bacterias[rand].PosX - 1;
                            y = bacterias[rand].PosY;
                            if (0 <= x &&
                                PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL)
                            {
                                IsInfect = true;
                                InfectPudding(x, y);
                                break;
                            }
                        }
                    }
                    while ((isLeft == false || isRight == false || isUp == false || isDown == false));

                    // The break inside the direction loop only leaves that loop, so the outer loop
                    // stops here after one infection.
                    if (IsInfect)
                    {
                        break;
                    }
                    else
                    {
                        bacterias.Remove(bacterias[rand]);
                    }
                } while (bacterias.Count > 0);
            }
	    }
    }
    public void InfectPudding(int posX, int posY)
    {
        // Counted once per call, whether the spread came from bacteria or from a dish.
        PP_GamePlayDatas.BacteriaPuddingCount++;

        //이미지를 노말푸딩 크기로 초기화
        PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.SetNoMagicPudding();
        // 데이터 정의.==
        PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType = PP_DefType.PUDDING_TYPE.BACTERIA;
        // Colour NONE keeps the tile out of colour checks such as IsNormalColor, which accept only
        // the seven listed colours.
        PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor = PP_DefType.PUDDING_COLOR.NONE;

        // 좌표 정의.==
        PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.PuddingType = PP_DefType.PUDDING_TYPE.BACTERIA;
        PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.PuddingColor = PP_DefType.PUDDING_COLOR.NONE;

        // 이동 불가 세팅.==
        mPP_GamePuddingSetter.SetPuddingAllowMove(posX, posY);
        mPP_GamePuddingSetter.SetPuddingAllowTouch(posX, posY);

        // The animator is enabled before the bacteria sprites are set up; the sprite names,
        // positions and sizes that follow are fixed values for the bacteria look.
        PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.mAnimator.enabled = true;

        PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.ChangeBacteria();
        PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.Img_Bacteria_2.gameObject.SetActive(true);
        PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.Img_Bacteria_2.gameObject.transform.localPosition = new Vector3(0,1.5f,-1);
        PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.SetEnableEye(true);
        PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.Img_Eye.SetSprite("Bacteria_3");
        PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.Img_Eye.anchor = tk2dBaseSprite.Anchor.MiddleCenter;
        PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.Img_Eye.gameObject.transform.localPosition = new Vector3(0, 2.1f, -3);
        PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.Img_Eye.dimensions = new Vector2(55,20);
        PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.Img_Pudding.anchor = tk2dBaseSprite.Anchor.MiddleCenter;
        PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.Img_Pudding.gameObject.transform.localPosition = new Vector3(0,1,-1);
        
        PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.Img_Pudding.dimensions = new Vector2(85,80);

        PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.Img_Pudding.SetSprite("Bacteria_1");
    }
}
