/*
 * Loads the stage definition whose game_level matches the current stage number and passes it to
 * the game's managers. The map arrays go to the block setter after a random colour swap. Goal
 * values and switches go to the clear manager and the block percent checker. The drop table goes
 * to GamePlayDatas and the drop mode manager, and the move count goes to the move manager. Every
 * numeric field arrives as a string and is parsed in the setter that reads it.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetworkDataChecker : MonoBehaviour {

    public PP_GamePuddingSetter mGameBlockSetter;
    public PP_GameClearManager mGameClearManager;
    public DropModeManager mDropModeManager;
    public PP_GameMoveManager mGameMoveManager;
    public BlockPercentChecker mBlockPercentChecker;

    public void DistributeNetworkDatas()
    {
        // The match is a string comparison, so a level of "07" would not match stage 7. Only the
        // first matching entry is used, and if none matches nothing is set.
        foreach (GAME lGameInfo in GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs)
        {
            if (lGameInfo.game_level.Equals(GamePlayDatas.GameStageNum.ToString()))
            {
                SetMapData(lGameInfo);
                SetClearData(lGameInfo);
                SetDropMode(lGameInfo);
                SetMoveData(lGameInfo);
                break;
            }
        }
    }

    void SetMoveData(GAME data)
    {
        // A move count of 0 means no limit; ResetMoves still receives the parsed value, which is 0
        // in that case.
        if (int.Parse(data.moveCount) == 0)
        {
            mGameMoveManager.isUnlimited = true;
            mGameMoveManager.ResetMoves(int.Parse(data.moveCount));
        }
        else
        {
            mGameMoveManager.isUnlimited = false;
            mGameMoveManager.ResetMoves(int.Parse(data.moveCount));
        }
    }

    void SetDropMode(GAME data)
    {

        // Only the exact string "1" turns drop mode on; any other value turns it off.
        if (data.isDrop.Equals("1"))
        {
            GamePlayDatas.isDropMode = true;

            try
            {
                // The previous table is dropped so entries from an earlier stage never carry over.
                if (GamePlayDatas.DropBlockList != null)
                {
                    
                    GamePlayDatas.DropBlockList.Clear();
                    GamePlayDatas.DropBlockList = null;
                }
                GamePlayDatas.DropBlockList = new List<Data_DropBlock>();

                // The two lists are parallel: "1,3" with "60,40" yields two entries, code 1 at 60
                // and code 3 at 40.
                string[] cubeImage = data.cubeImage.Split(',');
                string[] imagePer = data.imagePer.Split(',');

                // If imagePer is shorter or an entry is not an integer, the exception is caught
                // below and the table keeps only the entries added before it.
                for (int i = 0; i < cubeImage.Length; i++)
                {
                    Data_DropBlock lData_DropBlock = new Data_DropBlock();
                    lData_DropBlock.BlockColor = (DefType.BlockColor)(int.Parse(cubeImage[i]));
                    lData_DropBlock.DropPer = int.Parse(imagePer[i]);

                    GamePlayDatas.DropBlockList.Add(lData_DropBlock);

                }

            }
            catch (System.Exception)
            {
            }




        }
        else
        {
            GamePlayDatas.isDropMode = false;
        }

        // Runs in both branches, so the manager always gets the final flag.
        mDropModeManager.SetDropMode(GamePlayDatas.isDropMode);

    }

    void SetMapData(GAME data)
    {
        // The image array is recoloured in place before it is stored, so the setter receives the
        // shuffled codes.
        string[] splitMapImage = data.cube_map_image.Split('^');
        ChageRandomColor(splitMapImage);
        mGameBlockSetter.SplitMapImage = splitMapImage;


        string[] splitMapType = data.cube_map_type.Split('^');
        mGameBlockSetter.SplitMapType = splitMapType;
    }

    /// <summary>
    /// Shuffles the colours present on the map and rewrites each cell. Each of the six codes found
    /// adds its enum colour to two lists, and draws without replacement from the second list build
    /// a permutation aligned with the first. Example: with A, B and C present and draws C, A, B,
    /// every A becomes C, B becomes A and C becomes B. Colours absent from the map are never
    /// introduced.
    /// </summary>
    void ChageRandomColor(string[] splitMapImage)
    {
        bool isColor1 = false;
        bool isColor2 = false;
        bool isColor3 = false;
        bool isColor4 = false;
        bool isColor5 = false;
        bool isColor6 = false;

        for (int i = 0; i < splitMapImage.Length; i++)
        {
            if (!isColor1) { if (splitMapImage[i].Equals((1).ToString())) { isColor1 = true; } }
            if (!isColor2) { if (splitMapImage[i].Equals((2).ToString())) { isColor2 = true; } }
            if (!isColor3) { if (splitMapImage[i].Equals((3).ToString())) { isColor3 = true; } }
            if (!isColor4) { if (splitMapImage[i].Equals((4).ToString())) { isColor4 = true; } }
            if (!isColor5) { if (splitMapImage[i].Equals((16).ToString())) { isColor5 = true; } }
            if (!isColor6) { if (splitMapImage[i].Equals((17).ToString())) { isColor6 = true; } }
        }


        List<DefType.BlockColor> lOriginBlockColorList = new List<DefType.BlockColor>();
        List<DefType.BlockColor> lNewBlockColorList = new List<DefType.BlockColor>();
        List<DefType.BlockColor> lChangeBlockColorList = new List<DefType.BlockColor>();

        if (isColor1)
        {
            lOriginBlockColorList.Add(DefType.BlockColor.BlueBlock);
            lNewBlockColorList.Add(DefType.BlockColor.BlueBlock);
        }

        if (isColor2)
        {
            lOriginBlockColorList.Add(DefType.BlockColor.GreenBlock);
            lNewBlockColorList.Add(DefType.BlockColor.GreenBlock);
        }

        if (isColor3)
        {
            lOriginBlockColorList.Add(DefType.BlockColor.RedBlock);
            lNewBlockColorList.Add(DefType.BlockColor.RedBlock);
        }

        if (isColor4)
        {
            lOriginBlockColorList.Add(DefType.BlockColor.YellowBlock);
            lNewBlockColorList.Add(DefType.BlockColor.YellowBlock);
        }

        if (isColor5)
        {
            lOriginBlockColorList.Add(DefType.BlockColor.PinkBlock);
            lNewBlockColorList.Add(DefType.BlockColor.PinkBlock);
        }

        if (isColor6)
        {
            lOriginBlockColorList.Add(DefType.BlockColor.SkyBlock);
            lNewBlockColorList.Add(DefType.BlockColor.SkyBlock);
        }




        for (int i = 0; i < lOriginBlockColorList.Count; i++)
        {
            // The int overload of Random.Range excludes the upper bound, so the index stays inside
            // the shrinking list.
            int randNumber = Random.Range(0, lNewBlockColorList.Count);

            lChangeBlockColorList.Add(lNewBlockColorList[randNumber]);
            lNewBlockColorList.Remove(lNewBlockColorList[randNumber]);



        }




        // The break means each cell is rewritten at most once, so a cell turned from A into C is
        // not then turned into B.
        for (int i = 0; i < splitMapImage.Length; i++)
        {
            for (int j = 0; j < lOriginBlockColorList.Count; j++)
            {
                if (splitMapImage[i].Equals(((int)lOriginBlockColorList[j]).ToString()))
                {
                    splitMapImage[i] = ((int)(lChangeBlockColorList[j])).ToString();
                   
                    break;
                }
            }
        }






    }

    void SetClearData(GAME data)
    {
        // These switches are only ever set true here and never reset.
        if (double.Parse(data.clearScore) != 0)
        {
            mGameClearManager.ClearScoreSwitch = true;
        }

        if (int.Parse(data.collectMaterial) != 0)
        {
            mGameClearManager.ClearMaterialSwitch = true;
        }

        if (int.Parse(data.removeCubePer) != 0)
        {
            mGameClearManager.ClearDestroySwitch = true;
        }

        if (int.Parse(data.moveCount) != 0)
        {
            mGameClearManager.ClearMoveSwitch = true;
        }

        if (int.Parse(data.pollutionRemoveGoal) != 0) 
        {
            mGameClearManager.ClearSugarSwitch = true;
        }


        mGameClearManager.ClearScore = double.Parse(data.clearScore);
        mGameClearManager.CollectMaterial = int.Parse(data.collectMaterial);
        mGameClearManager.CollectSugar = int.Parse(data.pollutionRemoveGoal);


        // Star thresholds are parsed as doubles and truncated, so "1500.9" becomes 1500.
        mGameClearManager.star_point_1 = (int)double.Parse(data.star_point_1);
        mGameClearManager.star_point_2 = (int)double.Parse(data.star_point_2);
        mGameClearManager.star_point_3 = (int)double.Parse(data.star_point_3);

        mBlockPercentChecker.RemoveCubePer = int.Parse(data.removeCubePer);

    }

}
