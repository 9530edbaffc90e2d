/*
 * Tracks a stage's snow-bomb puddings and moves them through their counting, hit and freeze
 * visuals on the shared PuddingTile grid. Managed_Start clears the ten-slot list and the static
 * IsSnowBombStage flag, and AddSnowBombList then fills slots front to back, so scans stop at the
 * first empty slot. CheckSnowBomb marks bombs touched by a clear and plays their hit animation.
 * AddCountSnowBomb later turns each mark into one count step, showing stages 1 to 3, and on
 * reaching 4 runs ShootIce to freeze the eight neighbours. ResetIsChange drops marks without
 * counting them.
 */
using System.Collections;
using UnityEngine;

public class SnowBombManager : MonoBehaviour
{
    public PP_GamePlay_EffectManager mPP_GamePlay_EffectManager;
    /// <summary>
    /// Static, so it is shared by all instances and keeps its value across scene loads.
    /// Managed_Start sets it to false, and CheckSnowBomb, ResetIsChange and SetSnowBomb do nothing
    /// while it is false.
    /// </summary>
    public static bool IsSnowBombStage = false;

    /// <summary>
    /// Null until the first Managed_Start, so calling AddSnowBombList or AddCountSnowBomb before
    /// that throws a NullReferenceException.
    /// </summary>
    PP_Pudding[] SnowBombList;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Managed_Start()
    {
        IsSnowBombStage = false;

        // The array is created once and afterwards only emptied, so its ten-slot capacity stays
        // the same across stages.
        if (SnowBombList == null)
        {
            SnowBombList = new PP_Pudding[10];
        }
        else
        {
            for (int i = 0; i < SnowBombList.Length; i++)
            {
                SnowBombList[i] = null;
            }
        }
    }

    /// <summary>
    /// Stores the bomb in the first empty slot. With all ten slots full the bomb is not stored and
    /// no error is raised, so an eleventh bomb is never counted by AddCountSnowBomb or reset by
    /// ResetIsChange.
    /// </summary>
    public void AddSnowBombList(PP_Pudding snowBomb)
    {
        for (int i = 0; i < SnowBombList.Length; i++)
        {
            if (SnowBombList[i] == null)
            {
                SnowBombList[i] = snowBomb;
                break;
            }
        }
    }

    /// <summary>
    /// Clears pending hit marks on listed bombs, stopping at the first empty slot because slots are
    /// filled contiguously.
    /// </summary>
    public void ResetIsChange()
    {
        if (IsSnowBombStage)
        {
            for (int i = 0; i < SnowBombList.Length; i++)
            {
                if (SnowBombList[i] != null)
                {
                    SnowBombList[i].isChangeSnowBomb = false;
                }
                else
                {
                    break;
                }
            }
        }
    }

    public void DestroySnowBomb(int _x, int _y)
    {

    }

    /// <summary>
    /// 눈덩어리에 닿았는지 체크(뼈대)
    /// </summary>
    public void CheckSnowBomb(int _x, int _y)
    {
        // Two cases. A snow bomb removed at this tile by a magic destroy is marked itself, while a
        // normal destroy marks any snow bomb in the four orthogonal neighbours. Each neighbour is
        // bounds-checked, x against GetLength(0) and y against GetLength(1); at x 0 the left
        // neighbour is skipped. Marking only sets a bool, so a bomb beside two normal clears in
        // one turn still gains a single count in AddCountSnowBomb.
        if (IsSnowBombStage)
        {
            if (PP_GamePlayDatas.PuddingTile[_x, _y].DestroyType == PP_DefType.DESTROY_TYPE.MAGICPUDDING && PP_GamePlayDatas.PuddingTile[_x, _y].PuddingType == PP_DefType.PUDDING_TYPE.SNOW_BOMB)
            {
                print("CheckSnowBomb");

                PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.isChangeSnowBomb = true;
                SnowBombAttack(_x, _y);
            }
            if (PP_GamePlayDatas.PuddingTile[_x, _y].DestroyType == PP_DefType.DESTROY_TYPE.NORMAL)
            {
                if (_x + 1 < PP_GamePlayDatas.PuddingTile.GetLength(0))
                {
                    if (PP_GamePlayDatas.PuddingTile[_x + 1, _y].PuddingType == PP_DefType.PUDDING_TYPE.SNOW_BOMB)
                    {
                        PP_GamePlayDatas.PuddingTile[_x + 1, _y].PuddingClass.isChangeSnowBomb = true;
                        SnowBombAttack(_x + 1, _y);
                    }
                }
                if (_x - 1 >= 0)
                {
                    if (PP_GamePlayDatas.PuddingTile[_x - 1, _y].PuddingType == PP_DefType.PUDDING_TYPE.SNOW_BOMB)
                    {
                        PP_GamePlayDatas.PuddingTile[_x - 1, _y].PuddingClass.isChangeSnowBomb = true;
                        SnowBombAttack(_x - 1, _y);
                    }
                }
                if (_y + 1 < PP_GamePlayDatas.PuddingTile.GetLength(1))
                {
                    if (PP_GamePlayDatas.PuddingTile[_x, _y + 1].PuddingType == PP_DefType.PUDDING_TYPE.SNOW_BOMB)
                    {
                        PP_GamePlayDatas.PuddingTile[_x, _y + 1].PuddingClass.isChangeSnowBomb = true;
                        SnowBombAttack(_x, _y + 1);
                    }
                }
                if (_y - 1 >= 0)
                {
                    if (PP_GamePlayDatas.PuddingTile[_x, _y - 1].PuddingType == PP_DefType.PUDDING_TYPE.SNOW_BOMB)
                    {
                        PP_GamePlayDatas.PuddingTile[_x, _y - 1].PuddingClass.isChangeSnowBomb = true;
                        SnowBombAttack(_x, _y - 1);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the hit state: the defeat object on, the hammer, magic and three idle objects off,
    /// then the defeat animation plays. The count is not changed here; AddCountSnowBomb does that
    /// later.
    /// </summary>
    public void SnowBombAttack(int _x, int _y)
    {
        PP_SoundManager.PlaySound_SnowBomb_Punch();

        PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.SnowBomb.SetActive(true);

        PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.Ob_Defeat.SetActive(true);
        PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.Ob_Snowman_hammer.SetActive(false);
        PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.Ob_Snowman_magic.SetActive(false);

        PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.Ob_Snowman_idle_2.SetActive(false);
        PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.Ob_Snowman_idle_3.SetActive(false);
        PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.Ob_Snowman_idle_1.SetActive(false);

        PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.PlayAnim_SnowBomb_Defeat();
    }

    /// <summary>
    /// Coroutine that turns each marked bomb into one step: the mark is cleared and SnowBombCount
    /// rises by one. At a count of 4 it waits on ShootIce (0.1 s plus 1.0 s of waits) before moving
    /// to the next bomb; other counts update the visuals at once through SetSnowBomb. For example,
    /// a marked bomb at 3 becomes 4, and ShootIce then freezes its neighbours and writes 1 into the
    /// count of the pudding on that tile.
    /// </summary>
    public IEnumerator AddCountSnowBomb()
    {
        for (int i = 0; i < SnowBombList.Length; i++)
        {
            if (SnowBombList[i] != null)
            {
                if (SnowBombList[i].isChangeSnowBomb)
                {
                    SnowBombList[i].isChangeSnowBomb = false;
                    SnowBombList[i].SnowBombCount++;

                    if (SnowBombList[i].SnowBombCount == 4)
                    {
                        yield return StartCoroutine(ShootIce(SnowBombList[i].PosX, SnowBombList[i].PosY,
                                                             SnowBombList[i].SnowBombCount));
                    }
                    else
                    {
                        SetSnowBomb(SnowBombList[i].PosX, SnowBombList[i].PosY, SnowBombList[i].SnowBombCount);
                    }
                }
            }
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// Shows the idle look for step 1, 2 or 3, writing the same step into the tile's SnowBombCount
    /// and placing the matching idle object at local (5.9, 1.4, 0). The plain pudding image is
    /// hidden first for any step, so a step outside 1 to 3 only hides it.
    /// </summary>
    public void SetSnowBomb(int _x, int _y, int _step)
    {
        if (IsSnowBombStage)
        {
            PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.Img_Pudding.gameObject.SetActive(false);
            
            if (_step == 1)
            {
                PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.SnowBombCount = 1;
                PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.SnowBomb.SetActive(true);

                PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.Ob_Defeat.SetActive(false);
                PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.Ob_Snowman_hammer.SetActive(false);
                PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.Ob_Snowman_magic.SetActive(false);

                PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.Ob_Snowman_idle_2.SetActive(false);
                PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.Ob_Snowman_idle_3.SetActive(false);

                PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.Ob_Snowman_idle_1.SetActive(true);
                PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.Ob_Snowman_idle_1.transform.localPosition =
                    new Vector3(5.9f, 1.4f, 0f);
            }
            else if (_step == 2)
            {
                PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.SnowBombCount = 2;
                PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.SnowBomb.SetActive(true);

                PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.Ob_Defeat.SetActive(false);
                PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.Ob_Snowman_hammer.SetActive(false);
                PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.Ob_Snowman_magic.SetActive(false);

                PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.Ob_Snowman_idle_1.SetActive(false);

                PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.Ob_Snowman_idle_2.SetActive(true);

                PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.Ob_Snowman_idle_3.SetActive(false);
                PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.Ob_Snowman_idle_2.transform.localPosition =
                    new Vector3(5.9f, 1.4f, 0f);
            }
            else if (_step == 3)
            {
                PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.SnowBombCount = 3;
                PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.SnowBomb.SetActive(true);

                PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.Ob_Defeat.SetActive(false);
                PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.Ob_Snowman_hammer.SetActive(false);
                PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.Ob_Snowman_magic.SetActive(false);

                PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.Ob_Snowman_idle_1.SetActive(false);
                PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.Ob_Snowman_idle_2.SetActive(false);

                PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.Ob_Snowman_idle_3.SetActive(true);
                PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.Ob_Snowman_idle_3.transform.localPosition =
                    new Vector3(5.9f, 1.4f, 0f);
            }
        }
    }

    /// <summary>
    /// 주변에 녹은 퍼드링이 있으면 얼리기
    /// </summary>
    private IEnumerator ShootIce(int _x, int _y, int _step)
    {
        // Acts only at step 4. It sets the tile's count back to 1, then plays the magic clip at
        // local (6.3, 1.3, 0) with the blizzard effect and sound. After 0.1 s it tries to freeze
        // all eight surrounding tiles, then holds another 1.0 s so the caller's yield spans the
        // whole effect.
        if (_step == 4)
        {
            PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.SnowBombCount = 1;
            PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.SnowBomb.SetActive(true);

            PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.Ob_Defeat.SetActive(false);
            PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.Ob_Snowman_hammer.SetActive(false);
            PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.Ob_Snowman_magic.SetActive(true);

            PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.Ob_Snowman_idle_1.SetActive(false);
            PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.Ob_Snowman_idle_2.SetActive(false);
            PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.Ob_Snowman_idle_3.SetActive(false);

            PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.Ob_Snowman_magic.transform.localPosition =
                new Vector3(6.3f, 1.3f, 0f);

            PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.Ob_Snowman_magic.GetComponent<GAF.Core.GAFMovieClip>().
                play();

            mPP_GamePlay_EffectManager.Play_Effect_Blizzard(_x, _y);

            PP_SoundManager.PlaySound_SnowBomb_Magic();
            yield return new WaitForSeconds(0.1f);

            // Off-board coordinates are passed through unchanged and rejected inside ChageIce, so
            // a corner bomb at (0,0) affects at most its three in-board neighbours.
            ChageIce(_x + 1, _y);
            ChageIce(_x - 1, _y);
            ChageIce(_x, _y + 1);
            ChageIce(_x, _y - 1);
            ChageIce(_x + 1, _y + 1);
            ChageIce(_x - 1, _y + 1);
            ChageIce(_x + 1, _y - 1);
            ChageIce(_x - 1, _y - 1);

            yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// Freezes one tile if it is on the board, has a pudding object, is NORMAL or TIME_NORMAL and
    /// is not being destroyed. Both the tile record and its pudding get type ICE before
    /// ChageNormalToSnow runs; other types are left alone.
    /// </summary>
    private void ChageIce(int _x, int _y)
    {
        if (_x >= 0 && _y >= 0 && _x < PP_GamePlayDatas.PuddingTile.GetLength(0) &&
            _y < PP_GamePlayDatas.PuddingTile.GetLength(1))
        {
            if (PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass != null)
            {
                if (PP_GamePlayDatas.PuddingTile[_x, _y].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL)
                {
                    if (!PP_GamePlayDatas.PuddingTile[_x, _y].isDestroy)
                    {
                        PP_GamePlayDatas.PuddingTile[_x, _y].PuddingType = PP_DefType.PUDDING_TYPE.ICE;
                        PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.PuddingType = PP_DefType.PUDDING_TYPE.ICE;
                        PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.ChageNormalToSnow();
                    }
                } else
                if (PP_GamePlayDatas.PuddingTile[_x, _y].PuddingType == PP_DefType.PUDDING_TYPE.TIME_NORMAL)
                {
                    if (!PP_GamePlayDatas.PuddingTile[_x, _y].isDestroy)
                    {
                        // A timed pudding first gets its normal object back and loses its timer
                        // visuals. The live time-pudding count also drops by one, and that count
                        // feeds the bomb image check in Slide_NoMoreMoves.
                        PP_GamePlayDatas.PuddingTile[_x, _y].PuddingGameObject.SetActive(true);
                        PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.TimePudding.SetActive(false);
                        PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.TimePudding_bomb_alert.SetActive(false);

                        PP_GamePlayDatas.TimePudding_Current_PuddingCount--;

                        PP_GamePlayDatas.PuddingTile[_x, _y].PuddingType = PP_DefType.PUDDING_TYPE.ICE;
                        PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.PuddingType = PP_DefType.PUDDING_TYPE.ICE;
                        PP_GamePlayDatas.PuddingTile[_x, _y].PuddingClass.ChageNormalToSnow();
                    }
                }
            }
        }
    }
}
