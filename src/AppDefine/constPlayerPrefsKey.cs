/*
 * Groups string constants used as fixed key names, so every reader and writer of a setting shares
 * one spelling.
 */
namespace AppDefine
{
    /// <summary>
    /// Every member is const and therefore static, so the struct never needs an instance and each
    /// value is compiled into its call sites.
    /// </summary>
    public struct constPlayerPrefsKey
    {
        public const string Policy = "POLICY";

        public const string LoginPlatform = "GPGSAGCLOGIN";
        public const string GSN = "GSN";
        public const string NickName = "NICK";
        public const string Review = "REVIEW";
        public const string ReviewTime = "REVIEWTIME";
        public const string MuteSFX = "MUTE_SFX";
        public const string MuteBGM = "MUTE_BGM";
        public const string Vibrator = "VIBRATOR";
        public const string Language = "LAGUAGE";
        public const string SelectChr = "SELECTCHRID";
        public const string TotalGamePlay = "TOTGMPLAY";
        public const string TotalWatchRewardAds = "WATCHREWARDADS";
        public const string TotalLoginDayCount = "LGDAYCOUNT";
        public const string DailyGiftDate = "GFTDAILYDATE";
        public const string NoAdsGot = "ADSVIP";

        public const string RestoreIOS = "RESTOREIOS";

        /// <summary>
        /// Unlike the upper-case values around it, this one is mixed case, and ordinal string
        /// comparison is case-sensitive, so the exact text matters.
        /// </summary>
        public const string InstallDate = "InstallDate";
        public const string TotalAdsView = "TOTALADSWATCH";
    }
}
