/*
 * Tests the result screen that opens after a maze is cleared. They cover star grading against a
 * per-level time limit, the kept record, analytics lines, game-service submissions, banner and
 * interstitial ads, and the review prompt. Most tests go through ShowResult, which clears
 * whichever maze is loaded but grades the result as another level and time, then restores the
 * loaded level and saves. The checks read Mgr state, the binary save under "UGD", PlayerPrefs and
 * the printed log.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ResultTests : GameTest
{
    Ctr_Result Result
    {
        // Looked up from the "result" panel on every read rather than cached.
        get { return Panel("result").GetComponent<Ctr_Result>(); }
    }

    // Clears the loaded maze by play, again by the restart button if a result is shown; the result
    // that the clear opens grades it as this level and play time. The played level is then saved
    // back, as the example has only its three mazes.
    void ShowResult(int level, float playTime)
    {
        if (Panel("result").activeSelf)
        {
            Play("tap Mgr_InGameMaze.BtnClick_Restart", "wait 1");
        }
        // Clears is indexed by the maze actually loaded, not by the graded level, so loaded level
        // 1 plays Clears[0].
        int playedLevel = Mgr.NowLevel;
        Play(Clears[playedLevel - 1]);
        // These are set only after the clear moves, so the moves themselves run under the loaded
        // level; the 5 s wait lets the result appear and grade with these values.
        Mgr.NowLevel = level;
        Mgr.TimeLevelPlay = playTime;
        Play("wait 5");
        // Restoring the loaded level keeps the Clears index right for the next call, and the save
        // makes that restore persist.
        Mgr.NowLevel = playedLevel;
        Mgr.SaveUserData();
    }

    [Fact]
    public void AClearRecordsStarsAndTimeAndPlaysTheStarAnimation()
    {
        ClearLevelOne();

        Assert.Equal(new[] { 3 }, Mgr.UserData.List_StageStar);
        Assert.Single(Mgr.UserData.List_ClearTime);
        Assert.Equal(new[] { 3 }, ((AppDefine.UserGameData)AppUtil.LoadBinaryData("UGD")).List_StageStar);
        Assert.Contains("Level_Clear_1 userID=" + SystemInfo.deviceUniqueIdentifier + " Day=0 Type=New Star=3", Printed());
        Assert.True(Shown(Result, "Obj_ResultFantastic"));
        Assert.True(Shown(Result, "Obj_StarIn3"));
        // The third flying star must end hidden and exactly at the star gauge, which shows its
        // flight has finished.
        Transform flown = Field<Transform>(Result, "Tr_StarGet3");
        Assert.False(flown.gameObject.activeSelf);
        Assert.Equal(Mgr.Trans_StarGaugeStar.position, flown.position);
        Assert.True(Shown(Result, "Obj_BtnContinue"));
        Assert.Equal(1, Mgr.TotalGamePlay);
    }

    [Theory]
    [InlineData(1, 30f, 3)]      // below level 5 the limit is the map's width + height + 20 s
    [InlineData(5, 20.5f, 2)]    // below level 10, + 10 s; within 20 s over it, two stars
    [InlineData(10, 30.5f, 1)]   // from level 10 the map's size alone; slower, one star
    public void StarsByPlayTimeAgainstTheLevelsLimit(int level, float playTime, int stars)
    {
        // The loaded maze stays level one, so across the rows only the graded level's limit rule
        // changes, not the map.
        ShowResult(level, playTime);

        Assert.Equal(stars, Mgr.UserData.List_StageStar.Last());
    }

    [Fact]
    public void AReplayIsKeptOnlyWhenItEarnsMoreStars()
    {
        // The save sits at level 2, with level 1 already held at 2 stars.
        StartWithSave(2, 2);

        // Three stars beat the saved two, so both the stars and the time are replaced, and
        // analytics logs the clear as a replay.
        ShowResult(1, 5f);
        Assert.Equal(new[] { 3 }, Mgr.UserData.List_StageStar);
        Assert.Equal(new[] { 5f }, Mgr.UserData.List_ClearTime);
        Assert.Contains("Type=Again Star=3", Printed());

        // A faster 4 s clear that earns the same three stars does not replace the 5 s record,
        // either in memory or on disk.
        ShowResult(1, 4f);
        Assert.Equal(new[] { 5f }, Mgr.UserData.List_ClearTime);
        Assert.Equal(new[] { 5f }, ((AppDefine.UserGameData)AppUtil.LoadBinaryData("UGD")).List_ClearTime);
    }

    [Fact]
    public void ScoresAndAchievementsAreSentWhenSignedInOnAndroidEachAchievementOnce()
    {
        ShowResult(10, 1f);
        // Nothing is sent before sign-in.
        Assert.DoesNotContain("GameService", Printed());

        GOS_AppHelper.Instance.Init_GPGS_AGC(null);
        // The output is read and dropped, so the next check sees only what the following clear
        // prints.
        Printed();
        ShowResult(10, 1f);
        string sent = Printed();
        Assert.Contains("GameService: score 2 to LEADERBOARD_TIME_ID", sent);
        Assert.Contains("GameService: score 6 to LEADERBOARD_STAGE_ID", sent);
        Assert.Contains("achievement ACHIEVEMENT_LEVEL_10_ID", sent);

        // A repeat clear sends the stage score again, but the level-10 achievement is not sent a
        // second time.
        ShowResult(10, 1f);
        sent = Printed();
        Assert.Contains("LEADERBOARD_STAGE_ID", sent);
        Assert.DoesNotContain("achievement", sent);

        // After a restart on iPhone and a sign-in, a clear still sends nothing.
        Start(RuntimePlatform.IPhonePlayer);
        GOS_AppHelper.Instance.Init_GPGS_AGC(null);
        Printed();
        ShowResult(10, 1f);
        Assert.DoesNotContain("GameService", Printed());
    }

    [Fact]
    public void ANewUsersBannerComesOnFromLevelFiveAndAnInterstitialWhenDue()
    {
        Play("wait 4");
        ShowResult(4, 1f);
        // Level 4 leaves the player counted as new; level 5 ends that and brings on the banner.
        Assert.True(Mgr.isNRU);

        Printed();
        ShowResult(5, 1f);
        Assert.False(Mgr.isNRU);
        Assert.Contains("Ads: banner shown", Printed());

        // Thirty more starred levels lift the cleared count past the 30 that interstitials need.
        // The play count is set to 4, and after this clear the ad shows and the count resets to 0.
        Mgr.UserData.List_StageStar.AddRange(Enumerable.Repeat(1, 30));
        Mgr.isWatchAdsInGame = false;
        Mgr.PlayCount_AfterInterAd = 4;
        ShowResult(40, 1f);
        Assert.Contains("Ads: interstitial shown", Printed());
        Assert.Equal(0, Mgr.PlayCount_AfterInterAd);
    }

    [Theory]
    [InlineData(29, 9, false, false)]    // fewer than 30 cleared levels
    [InlineData(30, 4, false, false)]    // under 100 levels: 5 plays since the last one
    [InlineData(30, 5, false, true)]
    [InlineData(100, 2, false, false)]   // from 100 levels: 3 plays
    [InlineData(100, 3, false, true)]
    [InlineData(100, 3, true, false)]    // no ads owned
    public void InterstitialThresholdsAndTheSkippedFirstChance(int clearedLevels, int plays, bool noAds, bool shownSecond)
    {
        Play("wait 4");
        Mgr.UserData.List_StageStar.AddRange(Enumerable.Repeat(1, clearedLevels));
        Mgr.PlayCount_AfterInterAd = plays;
        Mgr.GotNoAds = noAds;

        // In every row the first check is false; only the second gives the threshold's answer.
        Assert.False(Mgr.isAbleInterAds());
        Assert.Equal(shownSecond, Mgr.isAbleInterAds());
    }

    [Fact]
    public void TheReviewPromptAfterTwentyPlaysOpensTheStorePage()
    {
        Mgr.TotalGamePlay = 20;
        ShowResult(1, 1f);
        Assert.True(Panel("review").activeSelf);
        // The prompt stores the play count it fired at, 21, under "REVIEW".
        Assert.Equal(21, PlayerPrefs.GetInt("REVIEW"));

        Play("tap Mgr_InGameMaze.BtnClick_Review");
        // Tapping review sets "REVIEW" to -1 and opens the store page.
        Assert.Equal(-1, PlayerPrefs.GetInt("REVIEW"));
        Assert.Contains("OpenURL market://details?id=", Printed());
    }

    [Theory]
    [InlineData(19, 1)]   // the 20th play is not more than 20
    [InlineData(20, 0)]   // shown less than a day ago
    public void TheReviewPromptWaitsForMoreThanTwentyPlaysAndADay(int plays, int daysSinceLast)
    {
        // "REVIEWTIME" is dated the given number of days back. Row one waits a day but reaches
        // only 20 plays; row two reaches 21 plays but is dated today.
        PlayerPrefs.SetString("REVIEWTIME", System.DateTime.Today.AddDays(-daysSinceLast).ToString());
        Mgr.TotalGamePlay = plays;
        ShowResult(1, 1f);

        Assert.False(Panel("review").activeSelf);
    }
}
