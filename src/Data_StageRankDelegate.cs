using System;
using UnityEngine;

/**
 * @brief Stage rank view with delegate
 * @date 2015/09/02
 */
public class Data_StageRankDelegate
{
    /// <summary>
    /// The rank position that goes with the string callback.
    /// </summary>
    public int Rank;						///< rank

    public FacebookManager.ResponseStringDelegate CallBackResponseStringDelegate;		///< CallBack Response String Delegate
}
