namespace AppDefine
{
    /// <summary>
    /// One entry of MissionChr.json: the character is the mission while the player's total stars
    /// are in [startStar, needStar), and unlocked from needStar on.
    /// </summary>
    public class MissionChrInfo
    {
        public string chrId;
        public int needStar;
        public int startStar;
    }
}
