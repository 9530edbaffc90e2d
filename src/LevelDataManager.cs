/*
 * Looks up a parsed level entry by its numeric level, filling a static int-keyed dictionary from
 * PP_GamePlayDatas.GAMEINFOs.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelDataManager : MonoBehaviour
{
    static Dictionary<int, PP_GAME> mLevelDatatDictionary = new Dictionary<int, PP_GAME>();

    /// <summary>
    /// 레벨 데이타를 반환. 없으면 null 반환
    /// </summary>
    public static PP_GAME GetLevelData(int gameLevel)
    {
        SetLevelDataDictionaryLazy();

        if (mLevelDatatDictionary.ContainsKey(gameLevel))
            return mLevelDatatDictionary[gameLevel];

        return null;
    }

    static void SetLevelDataDictionaryLazy()
    {
        int key = 0;
        PP_GAME[] gameInfosDatas = PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs;
        foreach (PP_GAME data in gameInfosDatas)
        {
            // Entries whose game_level is not an integer are skipped, and for a repeated level the
            // first entry kept wins; the scan runs on every lookup but never replaces a stored
            // key.
            if (int.TryParse(data.game_level, out key) && !mLevelDatatDictionary.ContainsKey(key))
                mLevelDatatDictionary.Add(key, data);
        }
    }
}
