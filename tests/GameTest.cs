using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The tests share one engine.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a new player on Android in the example's scene, with its own save folder, and
/// reads what the stand-ins print.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();
    readonly string saveFolder = Path.Combine(Path.GetTempPath(), "maze-test-" + Guid.NewGuid().ToString("N"));
    protected Host Game;

    protected GameTest()
    {
        Console.SetOut(output);
        Start(RuntimePlatform.Android);
    }

    protected Mgr_InGameMaze Mgr
    {
        get { return Game.Scene.Mgr; }
    }

    protected Vector2 ChrPos
    {
        get { return Mgr.PlayerCtr.transform.position; }
    }

    protected void Start(RuntimePlatform platform)
    {
        Game = new Host(platform, saveFolder);
    }

    /// <summary>Starts again as a returning player whose save holds these stars (10 s a level).</summary>
    protected void StartWithSave(int savedLevel, params int[] stars)
    {
        AppDefine.UserGameData data = new AppDefine.UserGameData();
        data.crPlayLevel.Number = savedLevel;
        data.List_StageStar.AddRange(stars);
        data.List_ClearTime.AddRange(stars.Select(star => 10f));
        AppUtil.SaveBinaryFile(data, "UGD");
        Start(RuntimePlatform.Android);
    }

    protected void Play(params string[] commands)
    {
        foreach (string command in commands)
        {
            Game.Do(command);
        }
    }

    // The swipes that clear each of the example's mazes (README.md).
    protected static readonly string[][] Clears =
    {
        new[] { "right", "down", "left" },
        new[] { "right", "down", "left", "up" },
        new[] { "right", "down", "up", "left", "down", "right", "up", "right" },
    };

    protected void ClearLevelOne()
    {
        Play(Clears[0]);
        Play("wait 5");
    }

    /// <summary>What was printed since the last call.</summary>
    protected string Printed()
    {
        string text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    protected GameObject Panel(string name)
    {
        return Game.Scene.Panels[name];
    }

    protected static T Field<T>(object target, string name)
    {
        return (T)SceneBuilder.Field(target, name);
    }

    protected static bool Shown(object target, string name)
    {
        return Field<GameObject>(target, name).activeSelf;
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(saveFolder, true);
    }
}
