/*
 * Runs the ghosts' turn on the pudding grid as a coroutine. MoveGhost scans every tile. A ghost
 * with no stun moves to a random free neighbor, preferring TARGET or BRING tiles to NORMAL or
 * EMPTY_2 ones, and a stunned ghost counts its stun down instead. A move reserves the destination
 * and tweens the ghost object there; on completion, TweenComplete passes the coordinates to the
 * destroyer and rotator managers and resets the ghost sprites. Stun sets the counter and shows the
 * stunned sprite.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class GhostManager : MonoBehaviour {

    public PP_RotatorManager mPP_RotatorManager;
    public PP_Pudding_Destroyer mPP_Pudding_Destroyer;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    public IEnumerator MoveGhost()
    {
        // True if at least one ghost started a move during this pass.
        bool isMove = false;

        for (int posX = 0; posX < PP_GamePlayDatas.PuddingTile.GetLength(0); ++posX)
        {
            for (int posY = 0; posY < PP_GamePlayDatas.PuddingTile.GetLength(1); ++posY)
            {
                if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.GHOST && PP_GamePlayDatas.PuddingTile[posX, posY].GhostIsStun == 0)
                {
                    // The second set of targets is tried only when no TARGET or BRING neighbor is
                    // free.
                    bool moveActive = CheckAround(posX, posY, PP_DefType.PUDDING_TYPE.TARGET, PP_DefType.PUDDING_TYPE.BRING);

                    if (!moveActive)
                        moveActive = CheckAround(posX, posY, PP_DefType.PUDDING_TYPE.NORMAL, PP_DefType.PUDDING_TYPE.EMPTY_2);

                    if (moveActive)
                        isMove = true;
                }
                else if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType == PP_DefType.PUDDING_TYPE.GHOST && PP_GamePlayDatas.PuddingTile[posX, posY].GhostIsStun > 0)
                {
                    // Example: Stun sets 2, so the first pass lowers it to 1, and the second
                    // lowers it to 0 and restores the idle sprite; the ghost can move again on the
                    // third pass.
                    --PP_GamePlayDatas.PuddingTile[posX, posY].GhostIsStun;

                    if(PP_GamePlayDatas.PuddingTile[posX, posY].GhostIsStun == 0)
                    {
                        PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.Ghost_Normal.SetActive(true);
                        PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.Ghost_Move.SetActive(false);
                        PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.Ghost_Stun.SetActive(false);
                    }
                }
            }
        }

        // The 0.3 s wait outlasts the 0.2 s move tweens, so a caller yielding on this coroutine
        // resumes after they end; with no move, it finishes without waiting.
        if(isMove)
        {
            yield return new WaitForSeconds(0.3f);
        }
    }


    /// <summary>
    /// Draws random directions (0 is x - 1, 1 is x + 1, 2 is y + 1, 3 is y - 1) and skips those
    /// already tried. It stops when it finds a matching neighbor that no other ghost has reserved,
    /// or when all four directions are spent. Random.Range with int arguments excludes 4, so every
    /// draw hits a direction and the loop ends once each flag is set.
    /// </summary>
    private bool CheckAround(int posX, int posY, PP_DefType.PUDDING_TYPE pType_A, PP_DefType.PUDDING_TYPE pType_B)
    {
        bool moveActive = false;

        bool firstCheck = false;
        bool secondCheck = false;
        bool thirdCheck = false;
        bool forthCheck = false;

        while (true)
        {
            int num = UnityEngine.Random.Range(0, 4);

            if (num == 0 && !firstCheck)
            {
                firstCheck = true;

                // A direction off the grid still counts as tried.
                if (posX - 1 >= 0)
                {
                    if (PP_GamePlayDatas.PuddingTile[posX - 1, posY].PuddingType == pType_A || PP_GamePlayDatas.PuddingTile[posX - 1, posY].PuddingType == pType_B)
                    {
                        if (!PP_GamePlayDatas.PuddingTile[posX - 1, posY].WillMoveGhost)
                        {
                            moveActive = true;
                            MoveTween(posX, posY, posX - 1, posY);
                            break;
                        }
                    }
                }
            }
            else if (num == 1 && !secondCheck)
            {
                secondCheck = true;

                if (posX + 1 < PP_GamePlayDatas.PuddingTile.GetLength(0))
                {
                    if (PP_GamePlayDatas.PuddingTile[posX + 1, posY].PuddingType == pType_A || PP_GamePlayDatas.PuddingTile[posX + 1, posY].PuddingType == pType_B)
                    {
                        if (!PP_GamePlayDatas.PuddingTile[posX + 1, posY].WillMoveGhost)
                        {
                            moveActive = true;
                            MoveTween(posX, posY, posX + 1, posY);
                            break;
                        }
                    }
                }
            }
            else if (num == 2 && !thirdCheck)
            {
                thirdCheck = true;

                if (posY + 1 < PP_GamePlayDatas.PuddingTile.GetLength(1))
                {
                    if (PP_GamePlayDatas.PuddingTile[posX, posY + 1].PuddingType == pType_A || PP_GamePlayDatas.PuddingTile[posX, posY + 1].PuddingType == pType_B)
                    {
                        if (!PP_GamePlayDatas.PuddingTile[posX, posY + 1].WillMoveGhost)
                        {
                            moveActive = true;
                            MoveTween(posX, posY, posX, posY + 1);
                            break;
                        }
                    }
                }
            }
            else if (num == 3 && !forthCheck)
            {
                forthCheck = true;

                if (posY - 1 >= 0)
                {
                    if (PP_GamePlayDatas.PuddingTile[posX, posY - 1].PuddingType == pType_A || PP_GamePlayDatas.PuddingTile[posX, posY - 1].PuddingType == pType_B)
                    {
                        if (!PP_GamePlayDatas.PuddingTile[posX, posY - 1].WillMoveGhost)
                        {
                            moveActive = true;
                            MoveTween(posX, posY, posX, posY - 1);
                            break;
                        }
                    }
                }
            }

            // Ends the loop when every direction has failed; a success breaks out earlier.
            if(firstCheck && secondCheck && thirdCheck && forthCheck)
            {
                break;
            }
        }

        return moveActive;
    }


    private void MoveTween(int srcX, int srcY, int dstX, int dstY)
    {
        PP_SoundManager.PlaySound_PuddingGhost();

        // Moving onto a BRING tile lowers BringDownCount by one.
        if (PP_GamePlayDatas.PuddingTile[dstX, dstY].PuddingType == PP_DefType.PUDDING_TYPE.BRING)
        {
            --PP_GamePlayDatas.BringDownCount;
        }

        // The destination is changed and flagged at once, before the tween ends, so later ghosts
        // in the same scan see it as reserved and no longer as TARGET or BRING.
        PP_GamePlayDatas.PuddingTile[dstX, dstY].PuddingType = PP_DefType.PUDDING_TYPE.EMPTY_2;
        PP_GamePlayDatas.PuddingTile[dstX, dstY].WillMoveGhost = true;

        // The four coordinates are passed in the order source x, source y, destination x,
        // destination y, and TweenComplete reads them back as parms 0 to 3.
        HOTween.To(PP_GamePlayDatas.PuddingTile[srcX, srcY]
            .PuddingGameObject.transform, 0.2f, new TweenParms()
            .Prop("localPosition", PP_Utils.GetPos(dstX, dstY))
            .Ease(EaseType.EaseOutQuad)
            .OnComplete(TweenComplete, srcX, srcY, dstX, dstY));

        PP_GamePlayDatas.PuddingTile[srcX, srcY].PuddingClass.Ghost_Normal.SetActive(false);

        // The moving sprite faces by its x scale: -1 for a move to a larger x, and 1 for any other
        // move, including vertical ones.
        if (srcX < dstX)
        {
            PP_GamePlayDatas.PuddingTile[srcX, srcY].PuddingClass.Ghost_Move.transform.localScale = new Vector3(-1f, PP_GamePlayDatas.PuddingTile[srcX, srcY].PuddingClass.Ghost_Move.transform.localScale.y, PP_GamePlayDatas.PuddingTile[srcX, srcY].PuddingClass.Ghost_Move.transform.localScale.z);
        }
        else
        {
            PP_GamePlayDatas.PuddingTile[srcX, srcY].PuddingClass.Ghost_Move.transform.localScale = new Vector3(1f, PP_GamePlayDatas.PuddingTile[srcX, srcY].PuddingClass.Ghost_Move.transform.localScale.y, PP_GamePlayDatas.PuddingTile[srcX, srcY].PuddingClass.Ghost_Move.transform.localScale.z);
        }

        PP_GamePlayDatas.PuddingTile[srcX, srcY].PuddingClass.Ghost_Move.SetActive(true);
        PP_GamePlayDatas.PuddingTile[srcX, srcY].PuddingClass.Ghost_Stun.SetActive(false);
    }


    public void TweenComplete(TweenEvent data)
    {
        // The destination's data is reset before ChangePuddingData is called with the source and
        // destination coordinates.
        mPP_Pudding_Destroyer.ResetPuddingData(System.Convert.ToInt32(((object[])data.parms)[2]), System.Convert.ToInt32(((object[])data.parms)[3]));
        mPP_RotatorManager.ChangePuddingData(System.Convert.ToInt32(((object[])data.parms)[0]), System.Convert.ToInt32(((object[])data.parms)[1]), System.Convert.ToInt32(((object[])data.parms)[2]), System.Convert.ToInt32(((object[])data.parms)[3]));

        // The destination tile's PuddingClass then shows the idle ghost sprite and hides the
        // moving and stunned ones.
        PP_GamePlayDatas.PuddingTile[System.Convert.ToInt32(((object[])data.parms)[2]), System.Convert.ToInt32(((object[])data.parms)[3])].PuddingClass.Ghost_Normal.SetActive(true);
        PP_GamePlayDatas.PuddingTile[System.Convert.ToInt32(((object[])data.parms)[2]), System.Convert.ToInt32(((object[])data.parms)[3])].PuddingClass.Ghost_Move.SetActive(false);
        PP_GamePlayDatas.PuddingTile[System.Convert.ToInt32(((object[])data.parms)[2]), System.Convert.ToInt32(((object[])data.parms)[3])].PuddingClass.Ghost_Stun.SetActive(false);
    }


    public void Stun(int posX, int posY)
    {
        // A stun of 2 keeps the ghost still through the next two MoveGhost passes.
        PP_GamePlayDatas.PuddingTile[posX, posY].GhostIsStun = 2;

        PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.Ghost_Normal.SetActive(false);
        PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.Ghost_Move.SetActive(false);
        PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.Ghost_Stun.SetActive(true);
    }
}
