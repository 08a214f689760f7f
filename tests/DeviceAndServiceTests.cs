using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class DeviceAndServiceTests : GameTest
{
    /// <summary>
    /// Whether the manager's Obj_NoAdsBtn object is active.
    /// </summary>
    bool NoAdsButtonShown
    {
        get { return Shown(Mgr, "Obj_NoAdsBtn"); }
    }

    [Fact]
    public void BuyingNoAdsAnswersUnpaidAndKeepsTheAds()
    {
        Play("wait 4", "tap Mgr_InGameMaze.BuyNoAds");

        // With StoreAnswer left at its default, the purchase is logged as Success=N, and since
        // ADSVIP is never saved GetInt falls back to 0.
        Assert.Contains("Purchase_Success userID=" + SystemInfo.deviceUniqueIdentifier + " Day=0 Success=N", Printed());
        Assert.False(Mgr.GotNoAds);
        Assert.True(NoAdsButtonShown);
        Assert.Equal(0, PlayerPrefs.GetInt("ADSVIP"));
    }

    [Fact]
    public void APaidPurchaseHidesTheBannerForGood()
    {
        Play("wait 4");
        GOS_AppHelper.Instance.StoreAnswer = GOS_AppHelper.PurchaseResult.Success;
        // Drops the startup output so the asserts below see only what the purchase printed.
        Printed();
        Play("tap Mgr_InGameMaze.BuyNoAds");

        string printed = Printed();
        Assert.Contains("AppsFlyer af_purchase af_revenue=2.99", printed);
        Assert.Contains("AppsFlyer noads_purchase", printed);
        Assert.Contains("Ads: banner hidden", printed);
        Assert.True(Mgr.GotNoAds);
        Assert.False(NoAdsButtonShown);
        Assert.Equal(1, PlayerPrefs.GetInt("ADSVIP"));

        // Asking to show the banner after a paid purchase still prints that it is hidden.
        Mgr.SetVisible_BannerAds(true);
        Assert.Contains("Ads: banner hidden", Printed());
    }

    [Fact]
    public void AnOwnedItemFoundAtStartHidesTheBanner()
    {
        // Added before "wait 4" so the owned item is already listed when the startup check runs;
        // the ".aos" id matches the Android player GameTest starts.
        GOS_AppHelper.Instance.Got_NonConsumItemList.Add("fillthemaze.noads.aos");
        Play("wait 4");

        Assert.True(Mgr.GotNoAds);
        Assert.False(NoAdsButtonShown);
        Assert.Equal(1, PlayerPrefs.GetInt("ADSVIP"));
    }

    [Fact]
    public void RestoreIsOfferedAndDoneOnIPhoneOnly()
    {
        Play("wait 4", "open settings");
        Assert.False(Shown(Panel("settings").GetComponent<Ctr_Setting>(), "Obj_Restore"));
        GOS_AppHelper.Instance.Got_NonConsumItemList.Add("fillthemaze.noads.aos");
        // On Android the restore has no effect even though the item is listed.
        Mgr.RestoreNoAds();
        Assert.False(Mgr.GotNoAds);

        // A new host on iPhone, reusing the same save folder.
        Start(RuntimePlatform.IPhonePlayer);
        Play("wait 4", "open settings");
        GOS_AppHelper.Instance.Got_NonConsumItemList.Add("fillthemaze.noads.ios");
        Play("tap Mgr_InGameMaze.RestoreNoAds");
        Assert.True(Mgr.GotNoAds);
        Assert.False(NoAdsButtonShown);
    }

    [Fact]
    public void BackClosesAnOpenPanelElseGoesToTheHomeButton()
    {
        Play("open level", "back");
        Assert.False(Panel("level").activeSelf);
        Assert.DoesNotContain("home button", Printed());

        Play("back");
        Assert.Single(Regex.Matches(Printed(), "Helper: home button"));
    }

    [Fact]
    public void PauseSchedulesSevenDailyRemindersAndResumeCancelsThemAndCountsTheDays()
    {
        // Installed three days ago, so the resume below gives dayFromInstall 3.
        PlayerPrefs.SetString("InstallDate", DateTime.Today.AddDays(-3).ToString());
        Printed();
        Play("pause");
        Assert.Equal(7, Regex.Matches(Printed(), "Push: 'Let's Fill The Maze!'").Count);

        Play("resume");
        Assert.Contains("Push: all cancelled", Printed());
        Assert.Equal(3, Mgr.dayFromInstall);
    }

    [Fact]
    public void LogEventSendsEachFormAndAnOddListLogsNothing()
    {
        string user = "userID=" + SystemInfo.deviceUniqueIdentifier + " Day=0";
        Printed();
        Mgr.LogEvent("Plain");
        Mgr.LogEvent("Keyed", "a key", "text");
        Mgr.LogEvent("Pairs", "int", 2, "float", 1.5f, "long", 7L, "other", KeyCode.Escape);
        // One key with no value: an odd-length list, so nothing with "Odd" is printed.
        Mgr.LogEvent("Odd", "key");
        Mgr.LogEventAF("af_event");

        string printed = Printed();
        // With no parameters the FA line ends right after the user part.
        Assert.Contains("FA Plain " + user + Environment.NewLine, printed);
        // FA turns the space in "a key" into an underscore, while FB keeps it.
        Assert.Contains("FA Keyed " + user + " a_key=text", printed);
        Assert.Contains("FB Keyed " + user + " a key=text", printed);
        Assert.Contains("FA Pairs " + user + " int=2 float=1.5 long=7 other=Escape", printed);
        Assert.DoesNotContain("Odd", printed);
        Assert.Contains("AppsFlyer af_event", printed);
    }

    [Theory]
    [InlineData(RuntimePlatform.Android, "vibrate 100|vibrate 0,50 -1|cancel")]
    [InlineData(RuntimePlatform.IPhonePlayer, "Handheld.Vibrate|Handheld.Vibrate")]
    public void VibrationByPlatformAndOffBySetting(RuntimePlatform platform, string asked)
    {
        Start(platform);
        Printed();
        // Android asks "vibrate 100" for the 10 passed here, then the pattern and a cancel; on
        // iPhone each vibrate call prints Handheld.Vibrate and the cancel prints nothing, giving
        // two lines.
        Mgr.Vibrate(10L);
        Mgr.VibratePattern(new long[] { 0, 50 }, -1);
        Mgr.VibrateCancel();
        // Lines joined with "|" and empty ones dropped, so the expected strings list each request
        // in order.
        Assert.Equal(asked, string.Join("|", Printed().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries)));

        // With vibration off neither call prints anything.
        Mgr.useVibrator = false;
        Mgr.Vibrate();
        Mgr.VibratePattern(new long[] { 0, 50 }, -1);
        Assert.Equal("", Printed());
    }

    [Fact]
    public void ClearGameDataShowsTheLoadingCoverAndWipesTheSave()
    {
        Mgr.ClearGameData();

        Assert.True(Panel("loading").activeSelf);
        Assert.False(AppUtil.ExistBinaryFile("UGD"));
        Assert.False(PlayerPrefs.HasKey("InstallDate"));
        Assert.Contains("Clear Game Data!", Printed());
    }

    [Theory]
    [InlineData(3.5f, -3.5f, false)]   // the 5x5 maze of level 1: up to one tile outside, both ways
    [InlineData(3.6f, 0f, true)]
    [InlineData(-3.6f, 0f, true)]
    [InlineData(0f, 3.6f, true)]
    [InlineData(0f, -3.6f, true)]
    public void IsOutMapBeyondOneTileOutsideTheMap(float x, float y, bool outside)
    {
        // Uses the maze controller of level 1, loaded at start.
        Assert.Equal(outside, Mgr.NowMazeCtr.isOutMap(new Vector2(x, y)));
    }
}
