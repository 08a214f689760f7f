using System;
using System.Collections.Generic;

namespace AppDefine
{
    /// <summary>
    /// The player's progress, kept in the "UGD" save file. List_StageStar and List_ClearTime hold one
    /// entry per cleared level, index = level - 1.
    /// </summary>
    [Serializable]
    public class UserGameData
    {
        public PlayLevel crPlayLevel = new PlayLevel();
        public List<int> List_StageStar = new List<int>();
        public List<float> List_ClearTime = new List<float>();
        // The starting character: the first entry of MissionChr.json.
        public string SelectChrID = "chr_01";
    }

    [Serializable]
    public class PlayLevel
    {
        public int Number;
    }
}
