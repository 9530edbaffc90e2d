/*
 * Runs the ink pudding mechanic on the shared PP_GamePlayDatas.PuddingTile grid. CheckInkAround
 * and ForceActive mark ink tiles by setting their IsInkAciton flag and raising IsCheck.
 * StartInkAction is then run as a coroutine: it makes every marked ink shoot, and half a second
 * later clears each flag and turns one random non-black normal pudding black per ink. Each
 * conversion flies a pooled ink ball along a curved HOTween path. When the ball lands,
 * TweenComplete updates the target cell through mPP_GamePuddingSetter and plays a pooled explosion
 * effect, which ReturnEffect hands back to the pool after 0.5 seconds.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class PP_GamePlay_InkManager : MonoBehaviour
{
  /// <summary>
  /// Receives the converted cell in TweenComplete, so it must be assigned before any ink ball
  /// finishes its tween.
  /// </summary>
  public PP_GamePuddingSetter mPP_GamePuddingSetter = null;
  /// <summary>
  /// Parent for the pooled ink balls and explosion effects, whose local positions come from
  /// PP_Utils.GetPos.
  /// </summary>
  public GameObject PuddingEffectCanvas = null;

  /// <summary>
  /// Set to true whenever an ink tile is marked, and reset to false only when StartInkAction
  /// begins.
  /// </summary>
  public bool IsCheck = false;
  public PP_GamePlay_InkManager()
  {
  }

  /// <summary>
  /// Only an undestroyed pudding of one of the five listed types marks its in-bounds INK neighbours
  /// above, below, left and right. Marking an ink twice changes nothing, since the flag is a bool.
  /// </summary>
  public void CheckInkAround(int posX, int posY)
  {
    if (PP_GamePlayDatas.PuddingTile[posX, posY].DestroyType != PP_DefType.DESTROY_TYPE.NONE)
    {
      return;
    }

    if (PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType != PP_DefType.PUDDING_TYPE.NORMAL &&
      PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType != PP_DefType.PUDDING_TYPE.TIME_NORMAL &&
      PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType != PP_DefType.PUDDING_TYPE.CHAMELEON &&
      PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType != PP_DefType.PUDDING_TYPE.ICE &&
      PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType != PP_DefType.PUDDING_TYPE.RAINBOW)
    {
      return;
    }

    // Bounds come from GetLength, so a cell on the grid edge skips the side that lies off the
    // grid.
    if (posX + 1 < PP_GamePlayDatas.PuddingTile.GetLength(0))
    {
      if (PP_GamePlayDatas.PuddingTile[posX + 1, posY].PuddingType == PP_DefType.PUDDING_TYPE.INK)
      {
        IsCheck = true;
        PP_GamePlayDatas.PuddingTile[posX + 1, posY].IsInkAciton = true;
        PP_GamePlayDatas.PuddingTile[posX + 1, posY].PuddingClass.PlayAnim_InkRotation();
      }
    }

    if (posX - 1 >= 0)
    {
      if(PP_GamePlayDatas.PuddingTile[posX - 1, posY].PuddingType == PP_DefType.PUDDING_TYPE.INK)
      {
        IsCheck = true;
        PP_GamePlayDatas.PuddingTile[posX - 1, posY].IsInkAciton = true;
        PP_GamePlayDatas.PuddingTile[posX - 1, posY].PuddingClass.PlayAnim_InkRotation();
      }
    }

    if (posY + 1 < PP_GamePlayDatas.PuddingTile.GetLength(1))
    {
      if (PP_GamePlayDatas.PuddingTile[posX, posY + 1].PuddingType == PP_DefType.PUDDING_TYPE.INK)
      {
        IsCheck = true;
        PP_GamePlayDatas.PuddingTile[posX, posY + 1].IsInkAciton = true;
        PP_GamePlayDatas.PuddingTile[posX, posY + 1].PuddingClass.PlayAnim_InkRotation();
      }
    }

    if (posY - 1 >= 0)
    {
      if (PP_GamePlayDatas.PuddingTile[posX, posY - 1].PuddingType == PP_DefType.PUDDING_TYPE.INK)
      {
        IsCheck = true;
        PP_GamePlayDatas.PuddingTile[posX, posY - 1].IsInkAciton = true;
        PP_GamePlayDatas.PuddingTile[posX, posY - 1].PuddingClass.PlayAnim_InkRotation();
      }
    }
  }

  /// <summary>
  /// Marks the ink at the given cell without the type and neighbour checks of CheckInkAround.
  /// </summary>
  public void ForceActive(int posX, int posY)
  {
    IsCheck = true;
    PP_GamePlayDatas.PuddingTile[posX, posY].IsInkAciton = true;
    PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.PlayAnim_InkRotation();
  }

  /// <summary>
  /// Both passes act on flags set before the coroutine starts. The final 0.5 s wait outlasts the
  /// 0.3 s ink ball flights that the second pass launches.
  /// </summary>
  public IEnumerator StartInkAction()
  {
    IsCheck = false;
    for (int i = 0; i < PP_GamePlayDatas.PuddingTile.GetLength(0); i++)
    {
      for (int j = 0; j < PP_GamePlayDatas.PuddingTile.GetLength(1); j++)
      {
        if (PP_GamePlayDatas.PuddingTile[i, j] == null)
        {
          continue;
        }

        if (PP_GamePlayDatas.PuddingTile[i, j].IsInkAciton == true)
        {
          PP_GamePlayDatas.PuddingTile[i, j].PuddingClass.Ink_Shoot();
        }
      }
    }

    // Gives the shoot animation time to play before any target changes colour.
    yield return new WaitForSeconds(0.5f);

    for (int i = 0; i < PP_GamePlayDatas.PuddingTile.GetLength(0); i++)
    {
      for (int j = 0; j < PP_GamePlayDatas.PuddingTile.GetLength(1); j++)
      {
        if(PP_GamePlayDatas.PuddingTile[i,j] == null)
        {
          continue;
        }

        if(PP_GamePlayDatas.PuddingTile[i,j].IsInkAciton == true)
        {
          // The flag is cleared before converting, so a later run does not fire this ink again
          // unless it is marked anew.
          PP_GamePlayDatas.PuddingTile[i, j].IsInkAciton = false;
          ChangeNormalToTarget(i, j);
        }
      }
    }

    yield return new WaitForSeconds(0.5f);
  }

  /// <summary>
  /// True if any non-null cell holds a NORMAL pudding that is not BLACK. ChangeNormalToTarget
  /// relies on it, because its random search only stops on such a cell.
  /// </summary>
  bool IsExistNoneBlackNormalPudding()
  {
    PP_Data_Pudding data = null;
    for (int i = 0; i < PP_GamePlayDatas.PuddingTile.GetLength(0); i++)
    {
      for (int j = 0; j < PP_GamePlayDatas.PuddingTile.GetLength(1); j++)
      {
        if(PP_GamePlayDatas.PuddingTile[i, j] != null)
        {
          data = PP_GamePlayDatas.PuddingTile[i, j];
          if(data.PuddingType == PP_DefType.PUDDING_TYPE.NORMAL)
          {
            if(data.PuddingColor != PP_DefType.PUDDING_COLOR.BLACK)
            {
              return true;
            }
          }
        }
      }
    }

    return false;
  }

  void ChangeNormalToTarget(int posX, int posY)
  {
    bool isStop = false;
    int rand_Indx_X = -1;
    int rand_Indx_Y = -1;

    // Without this guard, the do-while below would never end once every normal pudding is black.
    // When several inks fire and fewer targets remain, the later inks convert nothing.
    if (IsExistNoneBlackNormalPudding() == false)
    {
      return;
    }

    // Samples random cells until one holds a non-black NORMAL pudding; null cells and cells of
    // other types are simply redrawn.
    do
    {
      rand_Indx_X = Random.Range(0, PP_GamePlayDatas.PuddingTile.GetLength(0));
      rand_Indx_Y = Random.Range(0, PP_GamePlayDatas.PuddingTile.GetLength(1));

      if(PP_GamePlayDatas.PuddingTile[rand_Indx_X, rand_Indx_Y] != null &&
        PP_GamePlayDatas.PuddingTile[rand_Indx_X, rand_Indx_Y].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL)
      {
        if (PP_GamePlayDatas.PuddingTile[rand_Indx_X, rand_Indx_Y].PuddingColor != PP_DefType.PUDDING_COLOR.BLACK)
        {
          GameObject go_InkBall = PathologicalGames.PoolManager.Pools["PoolManager"].Spawn("Img_Ink_Ball").gameObject;
          go_InkBall.transform.parent = PuddingEffectCanvas.transform;
          Vector3 start_Pos = PP_Utils.GetPos(posX, posY);
          // The ball starts 70 units above the ink's cell, placed in front at z -4.
          start_Pos.y += 70f;
          start_Pos.z = -4f;
          go_InkBall.transform.localPosition = start_Pos;
          go_InkBall.SetActive(true);

          // The data and the PuddingClass both turn black at once, before the flight. This way
          // later inks in the same pass cannot pick this cell, and the guard above no longer
          // counts it.
          PP_GamePlayDatas.PuddingTile[rand_Indx_X, rand_Indx_Y].PuddingType = PP_DefType.PUDDING_TYPE.NORMAL;
          PP_GamePlayDatas.PuddingTile[rand_Indx_X, rand_Indx_Y].PuddingClass.PuddingType = PP_DefType.PUDDING_TYPE.NORMAL;

          PP_GamePlayDatas.PuddingTile[rand_Indx_X, rand_Indx_Y].PuddingColor = PP_DefType.PUDDING_COLOR.BLACK;
          PP_GamePlayDatas.PuddingTile[rand_Indx_X, rand_Indx_Y].PuddingClass.PuddingColor = PP_DefType.PUDDING_COLOR.BLACK;

          Vector3[] paths = new Vector3[2];
          Vector3 ani_start_Pos = Vector3.zero;
          Vector3 ani_end_Pos = Vector3.zero;
          // Both points start at the midpoint between the ball and the target; only ani_start_Pos
          // is then bent sideways to curve the path.
          ani_start_Pos.x = start_Pos.x - ((start_Pos.x - PP_Utils.GetPos(rand_Indx_X, rand_Indx_Y).x) / 2f);
          ani_start_Pos.y = start_Pos.y - ((start_Pos.y - PP_Utils.GetPos(rand_Indx_X, rand_Indx_Y).y) / 2f);
          ani_end_Pos.x = start_Pos.x - ((start_Pos.x - PP_Utils.GetPos(rand_Indx_X, rand_Indx_Y).x) / 2f);
          ani_end_Pos.y = start_Pos.y - ((start_Pos.y - PP_Utils.GetPos(rand_Indx_X, rand_Indx_Y).y) / 2f);

          // In the same column, the midpoint moves sideways by a third of the vertical distance,
          // to a random side. For example, an ink at (100, 100) and a target at (100, -200) give a
          // start of (100, 170) and a midpoint of (100, -15), which bends to an x of 223.3 or
          // -23.3.
          if (posX == rand_Indx_X)
          {
            if ((Random.Range(0,2) == 0))
            {
              ani_start_Pos.x += (start_Pos.y - PP_Utils.GetPos(rand_Indx_X, rand_Indx_Y).y) / 3f;
            }
            else
            {
              ani_start_Pos.x -= (start_Pos.y - PP_Utils.GetPos(rand_Indx_X, rand_Indx_Y).y) / 3f;
            }
          }

          // In the same row, the midpoint moves vertically by a third of the horizontal distance,
          // with a sign that follows the sign of that distance.
          if (posY == rand_Indx_Y)
          {
            if(posX > rand_Indx_X)
            {
              ani_start_Pos.y += (start_Pos.x - PP_Utils.GetPos(rand_Indx_X, rand_Indx_Y).x) / 3f;
            }

            if (posX < rand_Indx_X)
            {
              ani_start_Pos.y -= (start_Pos.x - PP_Utils.GetPos(rand_Indx_X, rand_Indx_Y).x) / 3f;
            }
          }

          // Diagonal targets bend by a fifth of the distances. The sign depends only on whether
          // the target's column index is larger or smaller than the ink's; the row index does not
          // change the direction.
          if (posX < rand_Indx_X && posY < rand_Indx_Y)
          {
            ani_start_Pos.x += (start_Pos.y - PP_Utils.GetPos(rand_Indx_X, rand_Indx_Y).y) / 5f;
            ani_start_Pos.y -= (start_Pos.x - PP_Utils.GetPos(rand_Indx_X, rand_Indx_Y).x) / 5f;
          }

          if (posX > rand_Indx_X && posY < rand_Indx_Y)
          {
            ani_start_Pos.x -= (start_Pos.y - PP_Utils.GetPos(rand_Indx_X, rand_Indx_Y).y) / 5f;
            ani_start_Pos.y += (start_Pos.x - PP_Utils.GetPos(rand_Indx_X, rand_Indx_Y).x) / 5f;
          }

          if (posX < rand_Indx_X && posY > rand_Indx_Y)
          {
            ani_start_Pos.x += (start_Pos.y - PP_Utils.GetPos(rand_Indx_X, rand_Indx_Y).y) / 5f;
            ani_start_Pos.y -= (start_Pos.x - PP_Utils.GetPos(rand_Indx_X, rand_Indx_Y).x) / 5f;
          }

          if (posX > rand_Indx_X && posY > rand_Indx_Y)
          {
            ani_start_Pos.x -= (start_Pos.y - PP_Utils.GetPos(rand_Indx_X, rand_Indx_Y).y) / 5f;
            ani_start_Pos.y += (start_Pos.x - PP_Utils.GetPos(rand_Indx_X, rand_Indx_Y).x) / 5f;
          }

          // The path runs through the bent midpoint and ends on the target cell's position, eased
          // linearly over 0.3 s.
          paths[0] = ani_start_Pos;
          paths[1] = PP_Utils.GetPos(rand_Indx_X, rand_Indx_Y);

          TweenParms tp = new TweenParms();
          tp.Prop("localPosition", new PlugVector3Path(paths, PathType.Curved));
          tp.Ease(EaseType.Linear);
          // The target's indices and the ball are passed in this order, and TweenComplete reads
          // them back by position 0, 1 and 2.
          tp.OnComplete(TweenComplete, rand_Indx_X, rand_Indx_Y, go_InkBall);
          HOTween.To(go_InkBall.transform, 0.3f, tp);


          isStop = true;
        }
      }
    } while (!isStop);
  }

  /// <summary>
  /// Runs when a ball lands: it hands the target cell to the pudding setter, returns the ball to
  /// the pool, and plays an explosion at the cell.
  /// </summary>
  void TweenComplete(TweenEvent eventData)
  {
    int pos_x = System.Convert.ToInt32(((object[])(eventData.parms))[0]);
    int pos_y = System.Convert.ToInt32(((object[])(eventData.parms))[1]);

    mPP_GamePuddingSetter.SetPuddingTypeAndColor(pos_x, pos_y);

    var temp = ((object[])(eventData.parms))[2];
    GameObject go = temp as GameObject;
    go.SetActive(false);

    PathologicalGames.PoolManager.Pools["PoolManager"].Despawn(go.transform);


    GameObject goEffect = PathologicalGames.PoolManager.Pools["PoolManager"].Spawn("Effect_InkExplosion").gameObject;
    goEffect.transform.parent = PuddingEffectCanvas.transform;
    Vector3 start_Pos = PP_Utils.GetPos(pos_x, pos_y);
    goEffect.transform.localPosition = start_Pos;
    goEffect.GetComponent<Animator>().enabled = true;
    goEffect.GetComponent<Animator>().Play("Anim_Ink_Explosion");

    StartCoroutine(ReturnEffect(goEffect));
  }

  /// <summary>
  /// Waits for the explosion to play, then resets the Animator to Idle and disables it before
  /// despawning, so a reused effect is idle and stopped when it is spawned again.
  /// </summary>
  IEnumerator ReturnEffect(GameObject go)
  {
    yield return new WaitForSeconds(0.5f);

    go.GetComponent<Animator>().Play("Idle");
    go.GetComponent<Animator>().enabled = false;
    PathologicalGames.PoolManager.Pools["PoolManager"].Despawn(go.transform);
  }
}
