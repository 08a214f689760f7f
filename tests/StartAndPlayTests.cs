/*
 * Tests starting a session and playing mazes. They cover a new player's first save and start log,
 * resuming from a save and from prefs, the rule for which level resumes, swipe movement with tile
 * colouring, and the continue and restart buttons. Each test drives the game through Play with
 * swipes, taps and waits, then checks Mgr state, UI fields, the "UGD" save and the printed log.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartAndPlayTests : GameTest
{
    [Fact]
    public void NewPlayerGetsASaveAtLevelOneAndTheLevelLoads()
    {
        AppDefine.UserGameData saved = (AppDefine.UserGameData)AppUtil.LoadBinaryData("UGD");
        Assert.Equal(1, saved.crPlayLevel.Number);
        Assert.Equal("chr_01", saved.SelectChrID);
        Assert.True(Mgr.isNRU);
        Assert.True(PlayerPrefs.HasKey("InstallDate"));
        // On level 1 the mission character is chr_02, and level one has 7 floor tiles.
        Assert.Equal("chr_02", Mgr.nowMissionChrID);
        Assert.Equal("Left Star 3", Field<Text>(Mgr, "lbl_leftStar").text);
        Assert.Equal(7, Mgr.List_TileBounds.Count);
        Assert.True(Shown(Mgr, "Obj_DragTuto"));
        Assert.Contains("FA Level_Start userID=" + SystemInfo.deviceUniqueIdentifier + " Day=0 Level=1 ChrID=chr_01", Printed());
    }

    [Fact]
    public void ReturningPlayerResumesWithTheSettingsFromPrefs()
    {
        ClearLevelOne();
        // The prefs are written before Start, so the new session reads them. VIBRATOR=1 turns
        // useVibrator off.
        PlayerPrefs.SetInt("MUTE_SFX", 1);
        PlayerPrefs.SetInt("VIBRATOR", 1);
        Start(RuntimePlatform.Android);
        Play("wait 4");

        Assert.Equal(2, Mgr.NowLevel);
        Assert.False(Mgr.isNRU);
        Assert.True(AudioMgr.Instance.MuteSFX);
        Assert.False(Mgr.useVibrator);
        // After level 1 is cleared, play resumes at level 2 with chr_03 as the mission character,
        // and the player is logged as returning.
        Assert.Equal("chr_03", Mgr.nowMissionChrID);
        Assert.Contains("Account=RU", Printed());
    }

    [Theory]
    [InlineData(1, 2, 3)]   // at or below the starred levels: the first level without stars
    [InlineData(2, 3, 3)]   // every level starred: capped at MaxLevel
    [InlineData(3, 1, 3)]   // above the starred levels: kept as saved
    [InlineData(2, 10, 3)]  // stars past every character's range: no mission character
    public void ResumeLevel(int savedLevel, int starredLevels, int resumed)
    {
        // The save holds savedLevel with starredLevels three-star entries. For example, saved 1
        // with 2 starred resumes at 3, the first level without stars.
        StartWithSave(savedLevel, Enumerable.Repeat(3, starredLevels).ToArray());

        Assert.Equal(resumed, Mgr.NowLevel);
        // Every row counts as a loaded game.
        Assert.True(Mgr.isLoadGame);
    }

    [Fact]
    public void SwipesSlideToTheWallColouringTilesAndAllColouredClearsTheLevel()
    {
        Play("right");
        // The first right swipe slides to (1,1) and colours 3 tiles with the player's pass colour.
        Assert.Equal(new Vector2(1f, 1f), ChrPos);
        Ctr_Block[] passed = Mgr.List_TileBounds.Where(tile => tile.isPassTile).ToArray();
        Assert.Equal(3, passed.Length);
        Assert.All(passed, tile => Assert.Equal(Mgr.PlayerCtr.Cor_PassTile, Field<SpriteRenderer>(tile, "Render_Cube").color));
        Assert.False(Shown(Mgr, "Obj_DragTuto"));

        Play("down", "left");
        Assert.All(Mgr.List_TileBounds, tile => Assert.True(tile.isPassTile));
        // The clear ends the loaded-game state, faces the character to win and plays the top bar's
        // outro. The result panel appears only 0.2 s later.
        Assert.False(Mgr.isLoadGame);
        Assert.True(Field<SpriteRenderer>(Mgr.PlayerCtr, "Render_FaceWinNote").flipX);
        Assert.Equal("top_outro", Field<Animator>(Mgr, "Ani_TopUi").StateName);
        Assert.False(Panel("result").activeSelf);
        Game.Run(0.2f);
        Assert.True(Panel("result").activeSelf);
    }

    [Fact]
    public void TheCharacterStopsFlushAgainstTheWallInEachDirection()
    {
        StartWithSave(2, 3);
        // Level 2 starts at (-1.5,1). Each swipe stops at the opposite wall, so four swipes make a
        // loop back to the start.
        Assert.Equal(new Vector2(-1.5f, 1f), ChrPos);

        Play("right");
        Assert.Equal(new Vector2(1.5f, 1f), ChrPos);
        Play("down");
        Assert.Equal(new Vector2(1.5f, -1f), ChrPos);
        Play("left");
        Assert.Equal(new Vector2(-1.5f, -1f), ChrPos);
        Play("up");
        Assert.Equal(new Vector2(-1.5f, 1f), ChrPos);
    }

    [Fact]
    public void NextLoadsTheFollowingMazeAndRestartStartsItAgain()
    {
        ClearLevelOne();
        Play("continue", "wait 2");

        Assert.Equal(2, Mgr.NowLevel);
        // The wall count must match the '#' cells in the second maze's rows, and only the starting
        // tile of the 10 is passed.
        Assert.Equal(SceneBuilder.Mazes[1].Sum(row => row.Count(cell => cell == '#')), Mgr.List_WallBounds.Count);
        Assert.Equal(10, Mgr.List_TileBounds.Count);
        Assert.Single(Mgr.List_TileBounds, tile => tile.isPassTile);

        Play("right");
        // Earlier output is dropped so the restart line can be checked alone.
        Printed();
        Play("tap Mgr_InGameMaze.BtnClick_Restart", "wait 2");
        // A restart during play logs Type=Playing and resets the position, the passed tiles and
        // the play timer.
        Assert.Contains("Click_Level_ReStart userID=" + SystemInfo.deviceUniqueIdentifier + " Day=0 Type=Playing Level=2", Printed());
        Assert.Equal(new Vector2(-1.5f, 1f), ChrPos);
        Assert.Single(Mgr.List_TileBounds, tile => tile.isPassTile);
        Assert.Equal(0f, Mgr.TimeLevelPlay);
    }

    [Fact]
    public void NextAtTheLastLevelReloadsIt()
    {
        // Saved at level 3 with all three levels starred. Continuing after clearing it stays on
        // level 3, as a loaded game.
        StartWithSave(3, 3, 3);
        Play(Clears[2]);
        Play("wait 5", "continue", "wait 2");

        Assert.Equal(3, Mgr.NowLevel);
        Assert.True(Mgr.isLoadGame);
    }
}
