/*
 * Checks the level popup, the character unlock and skin panels, and the settings toggles and game
 * service buttons. Most tests seed a save with StartWithSave, drive the host with command strings,
 * and read private objects of panels and items through Field and Shown. Where a test restarts with
 * Start, the new host keeps the same save folder, so what the first run saved is read back.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelTests : GameTest
{
    /// <summary>
    /// The level items in the order of the children under the popup's content transform.
    /// </summary>
    Ctr_ItemLevel[] LevelItems()
    {
        Transform content = Game.Scene.LevelContent;
        return Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).GetComponent<Ctr_ItemLevel>()).ToArray();
    }

    [Fact]
    public void TheLevelPopupShowsStarsPlayableAndLockedAndLoadsOnlyAnotherPlayableLevel()
    {
        // Saved at level 2 with two stars on level 1, so item 0 shows two of its three rank stars,
        // item 1 is the current unstarred level and item 2 is locked.
        StartWithSave(2, 2);
        Play("open level");

        Ctr_ItemLevel[] items = LevelItems();
        Assert.Equal(3, items.Length);
        Assert.True(Shown(items[0], "Obj_PanStar"));
        Assert.Equal(new[] { true, true, false }, Field<GameObject[]>(items[0], "Objs_RankStar").Select(star => star.activeSelf));
        Assert.True(Shown(items[1], "Obj_PanNoStar"));
        Assert.True(Shown(items[1], "Obj_PanSelected"));
        Assert.True(Shown(items[2], "Obj_PanLock"));

        // Neither the locked level 3 nor the current level 2 loads anything, and the popup stays
        // open.
        Play("level 3", "level 2");
        Assert.Equal(2, Mgr.NowLevel);
        Assert.True(Panel("level").activeSelf);

        // Only another playable level loads; after the wait the popup is closed.
        Play("level 1", "wait 2");
        Assert.Equal(1, Mgr.NowLevel);
        Assert.False(Panel("level").activeSelf);
        Assert.True(Mgr.isLoadGame);
        Assert.Contains("Click_Level_Start userID=" + SystemInfo.deviceUniqueIdentifier + " Day=0 Level=1", Printed());
    }

    [Fact]
    public void ATabHoldsAHundredLevelsAndTheLastTabOnlyTheRest()
    {
        // With 130 levels the first tab holds 100 items and tab 1 the remaining 30 (indices 100 to
        // 129); Obj_Soon appears only on that last tab.
        Mgr.MaxLevel = 130;
        Play("open level");
        Assert.Equal(100, LevelItems().Length);
        Ctr_LevelPopup popup = Panel("level").GetComponent<Ctr_LevelPopup>();
        Assert.False(Shown(popup, "Obj_Soon"));

        Play("tap Ctr_LevelPopup.BtnClick_LevelTap 1");
        Assert.Equal(Enumerable.Range(100, 30), LevelItems().Select(item => item.NowSetLevelIdx));
        Assert.True(Shown(popup, "Obj_Soon"));
        Assert.True(Field<GameObject[]>(popup, "Objs_TapSelect")[1].activeSelf);
    }

    [Theory]
    [InlineData("BtnClick_Select", "chr_02")]
    [InlineData("BtnClick_Close", "chr_01")]
    public void CrossingACharactersStarsShowsItsUnlockAndSelectTakesEffectOnTheNextLoad(string button, string inUse)
    {
        // Clearing level 1 gives three stars, enough for chr_02, so the unlock panel opens with a
        // full gauge and chr_03 becomes the next mission.
        ClearLevelOne();
        Assert.True(Panel("unlock").activeSelf);
        Assert.Contains("Unlock_Chr userID=" + SystemInfo.deviceUniqueIdentifier + " Day=0 ChrID=chr_02 UserStar=3", Printed());
        Assert.Equal(1f, Field<Image>(Mgr, "img_unlockGauge").fillAmount);
        Assert.Equal("chr_03", Mgr.nowMissionChrID);

        // Select makes chr_02 the saved choice while Close keeps chr_01, yet the player object
        // stays chr_01 until the next level loads.
        Play("wait 2", "tap Ctr_GetChr." + button);
        Assert.False(Panel("unlock").activeSelf);
        Assert.Equal(inUse, Mgr.UserData.SelectChrID);
        Assert.StartsWith("chr_01", Mgr.PlayerCtr.name);
        Assert.Equal("chr_03", Field<Image>(Mgr, "img_missionChr").sprite.name);

        Play("continue", "wait 2");
        Assert.StartsWith(inUse, Mgr.PlayerCtr.name);
    }

    [Fact]
    public void TheGaugeShowsProgressInTheMissionCharactersStarRange()
    {
        // Four stars in all: chr_03's range runs from three stars to six (four plus the two left),
        // so the gauge is (4 - 3) / (6 - 3) = 1/3.
        StartWithSave(3, 3, 1);

        Assert.Equal("chr_03", Mgr.nowMissionChrID);
        Assert.Equal(1f / 3f, Field<Image>(Mgr, "img_unlockGauge").fillAmount, 3);
        Assert.Equal("Left Star 2", Field<Text>(Mgr, "lbl_leftStar").text);
    }

    [Fact]
    public void ChoosingAnUnlockedCharacterSwapsItInPlaceAndRepaintsTheTiles()
    {
        // Three stars unlock the first two characters; "right" moves the player before the panel
        // opens.
        StartWithSave(2, 3);
        Play("right", "open skin");

        Ctr_ItemChr[] items = Game.Scene.ChrItems;
        Assert.Equal(new[] { false, false, true, true, true, true }, items.Select(item => Shown(item, "Obj_Locked")));
        Assert.Equal("", items[4].NowChrID);
        Ctr_ChrSelect panel = Panel("skin").GetComponent<Ctr_ChrSelect>();
        Assert.Equal("chr_01", Field<Image>(panel, "img_CenterChr").sprite.name);

        // Level 3's item is locked, so no select button; the unlocked second item shows it.
        Play("skin 3");
        Assert.False(Shown(panel, "Obj_BtnSelect"));
        Play("skin 2");
        Assert.True(Shown(panel, "Obj_BtnSelect"));
        Play("tap Ctr_ChrSelect.BtnClick_Select");

        Assert.False(Panel("skin").activeSelf);
        Assert.Equal("chr_02", Mgr.UserData.SelectChrID);
        Assert.StartsWith("chr_02", Mgr.PlayerCtr.name);
        // The new character keeps the position the swipe gave the old one.
        Assert.Equal(new Vector2(1.5f, 1f), ChrPos);
        // Every tile takes chr_02's cube sprite, and passed tiles take the new player's pass
        // colour.
        Assert.All(Mgr.List_TileBounds, tile => Assert.Equal("cube_chr_02", Field<SpriteRenderer>(tile, "Render_Cube").sprite.name));
        Assert.All(Mgr.List_TileBounds.Where(tile => tile.isPassTile), tile => Assert.Equal(Mgr.PlayerCtr.Cor_PassTile, Field<SpriteRenderer>(tile, "Render_Cube").color));
    }

    [Fact]
    public void SoundAndVibrationTogglesAreSavedAndApplied()
    {
        // The trailing "false" is passed to each button as its on/off argument.
        Play("open settings", "tap Ctr_Setting.BtnClick_Sound false", "tap Ctr_Setting.BtnClick_Vibe false");
        Assert.True(AudioMgr.Instance.MuteSFX);
        Assert.False(Mgr.useVibrator);
        // While sound is muted a click adds nothing to the played list.
        int played = Game.Scene.Audio.Played.Count;
        Mgr.PlaySfx_Click();
        Assert.Equal(played, Game.Scene.Audio.Played.Count);

        // After a restart both settings are still off, read back from the saved prefs.
        Start(RuntimePlatform.Android);
        Play("open settings");
        Ctr_Setting setting = Panel("settings").GetComponent<Ctr_Setting>();
        Assert.True(AudioMgr.Instance.MuteSFX);
        Assert.False(Mgr.useVibrator);
        Assert.True(Shown(setting, "Obj_SoundOn"));
        Assert.True(Shown(setting, "Obj_VibeOn"));

        // Sound on again, so the click is played as snd_click.
        Play("tap Ctr_Setting.BtnClick_Sound true");
        Mgr.PlaySfx_Click();
        Assert.Equal("snd_click", Game.Scene.Audio.Played.Last().name);
    }

    [Theory]
    [InlineData("BtnClick_Acheive", "achievements shown")]
    [InlineData("BtnClick_LeaderBoard", "leaderboard shown")]
    public void GameServiceButtonsSignInFirstThenShow(string button, string shown)
    {
        // The first tap signs in, prints the leaderboard id, shows the list and saves GPGSAGCLOGIN
        // as 1; the second tap skips the sign-in.
        Play("wait 4", "open settings");
        Printed();
        Play("tap Ctr_Setting." + button);
        string first = Printed();
        Assert.Contains("signed in", first);
        Assert.Contains("LEADERBOARD_TIME_ID", first);
        Assert.Contains(shown, first);
        Assert.Equal(1, PlayerPrefs.GetInt("GPGSAGCLOGIN"));

        Play("tap Ctr_Setting." + button);
        string second = Printed();
        Assert.DoesNotContain("signed in", second);
        Assert.Contains(shown, second);
    }

    [Fact]
    public void OffMobileTheAchievementsButtonWipesTheData()
    {
        // Linux is not a mobile platform, so the achievements button wipes the save and prefs
        // instead of signing in.
        Start(RuntimePlatform.LinuxPlayer);
        Play("open settings", "tap Ctr_Setting.BtnClick_Acheive");

        Assert.False(AppUtil.ExistBinaryFile("UGD"));
        Assert.False(PlayerPrefs.HasKey("InstallDate"));
        Assert.DoesNotContain("signed in", Printed());
    }
}
