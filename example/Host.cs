/*
 * Drives the game in fixed 0.02 s frames through EngineHost. The constructor resets the engine,
 * points saves at the given folder, builds the scene and runs frames until the maze manager
 * reports a loaded game. Do first refuses a command whose scene button is absent, hidden or not
 * interactable, then turns it into simulated input, a panel toggle or a direct call, runs one more
 * second and returns a status line drawn from the manager and the open panels.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The engine's part: runs frames of 0.02 s and turns commands into touches, keys and button taps.
/// </summary>
public class Host
{
    /// <summary>
    /// One second of game time is 50 of these frames.
    /// </summary>
    public const float Frame = 0.02f;

    public readonly GameScene Scene;

    /// <summary>Builds the scene on an empty engine and runs until level 1 (or the resumed level) is playable.</summary>
    public Host(RuntimePlatform platform, string saveFolder)
    {
        EngineHost.Reset();
        // Set before the scene is built so that every Awake already sees this platform, and
        // AppUtil writes its files into this folder.
        Application.platform = platform;
        Application.persistentDataPath = saveFolder;
        Directory.CreateDirectory(saveFolder);
        Scene = SceneBuilder.Build();
        // At most 500 frames, 10 s of game time, so a scene that never finishes loading still
        // returns; the loop stops early once isLoadGame is set.
        for (int i = 0; i < 500 && !Scene.Mgr.isLoadGame; i++)
        {
            EngineHost.RunFrame(Frame);
        }
    }

    public void Run(float seconds)
    {
        // Rounds to whole frames: 1 s gives 50 and 0.1 s gives 5; a value that rounds to zero or
        // below runs no frame.
        for (int i = (int)Math.Round(seconds / Frame); i > 0; i--)
        {
            EngineHost.RunFrame(Frame);
        }
    }

    /// <summary>Does one command, runs 1 s of game time, and returns the status line.</summary>
    public string Do(string line)
    {
        // At most three words, the last keeping any further spaces; the first two form the key
        // looked up in Scene.Buttons, so "open level" is gated by btn_level and "tap X.Y 3" by the
        // entry for "tap X.Y".
        string[] words = line.Trim().Split(' ', 3);
        string target = words.Length > 1 ? words[0] + " " + words[1] : words[0];
        // Only commands that have an entry are gated; one without an entry goes straight on, and a
        // null entry counts as a missing button and is refused.
        if (Scene.Buttons.TryGetValue(target, out UnityEngine.UI.Button button) && (button == null || !button.interactable || !button.gameObject.activeInHierarchy))
        {
            Console.WriteLine("(the button is not there or not interactable)");
        }
        else if (!Command(words))
        {
            Console.WriteLine("(unknown command or target: " + line.Trim() + ")");
        }
        // Game time runs after every command, refused or not, so each status shows the game 1 s
        // later.
        Run(1f);
        return Status();
    }

    bool Command(string[] words)
    {
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "up":
                return Swipe(Vector2.up);
            case "down":
                return Swipe(Vector2.down);
            case "left":
                return Swipe(Vector2.left);
            case "right":
                return Swipe(Vector2.right);
            case "back":
                // Held for 5 frames so the key is down across frames before it is released.
                Input.SetKey(KeyCode.Escape, true);
                Run(0.1f);
                Input.SetKey(KeyCode.Escape, false);
                return true;
            case "pause":
            case "resume":
                // Pause and resume share one call; the flag is true only for pause.
                EngineHost.Pause(words[0] == "pause");
                return true;
            case "open":
            case "close":
                if (!Scene.Panels.ContainsKey(arg))
                {
                    return false;
                }
                // Sets the panel directly, without any button; the gating was done in Do.
                Scene.Panels[arg].SetActive(words[0] == "open");
                return true;
            case "continue":
                Scene.Panels["result"].SetActive(false);
                Scene.Mgr.BtnClick_Next();
                return true;
            case "tap":
                return Tap(arg, words.Length > 2 ? words[2] : null);
            case "level":
                // Level numbers are 1-based and items hold a 0-based NowSetLevelIdx, so "level 2"
                // picks the active item with index 1; no active match returns false, reported as
                // unknown.
                Ctr_ItemLevel item = Enumerable.Range(0, Scene.LevelContent.childCount)
                    .Select(i => Scene.LevelContent.GetChild(i).GetComponent<Ctr_ItemLevel>())
                    .FirstOrDefault(found => found.gameObject.activeInHierarchy && found.NowSetLevelIdx == int.Parse(arg) - 1);
                item?.BtnClick_Level();
                return item != null;
            case "skin":
                int index = int.Parse(arg) - 1;
                // Only while the skin panel itself is active; "skin 1" picks ChrItems[0], and a
                // number outside 1 to the array's length of 6 is refused.
                if (!Scene.Panels["skin"].activeSelf || index < 0 || index >= Scene.ChrItems.Length)
                {
                    return false;
                }
                Scene.ChrItems[index].BtnClick_Chr();
                return true;
            case "wait":
                // Do adds its own second after this, so "wait 2" advances 3 s.
                Run(float.Parse(arg));
                return true;
        }
        return false;
    }

    // Press, move past the swipe distance on the next frame, release.
    bool Swipe(Vector2 direction)
    {
        // The press starts at the origin; the release set on the last line takes effect in the
        // frames Do runs afterwards.
        Input.SetMouse(true, Vector3.zero);
        EngineHost.RunFrame(Frame);
        // The move scales with the camera's orthographic size, so it is the same share of the view
        // on every maze; a size of 7 gives a move of 0.7.
        Input.SetMouse(true, direction * (Camera.main.orthographicSize * 0.1f));
        EngineHost.RunFrame(Frame);
        Input.SetMouse(false, Vector3.zero);
        return true;
    }

    // A scene button wired to a public method of the active component of that class.
    bool Tap(string classAndMethod, string arg)
    {
        string[] names = classAndMethod.Split('.');
        // The type is looked up by name in the assembly that holds Mgr_InGameMaze; an unknown name
        // leaves it null and the command is refused.
        Type type = typeof(Mgr_InGameMaze).Assembly.GetType(names[0]);
        UnityEngine.Object component = type == null ? null : UnityEngine.Object.FindObjectOfType(type);
        // The optional argument is tried as int, then bool, then kept as a string: "3" gives 3,
        // "true" gives true, "red" stays "red".
        object[] args = arg == null ? new object[0] : new[] { int.TryParse(arg, out int number) ? number : bool.TryParse(arg, out bool flag) ? flag : (object)arg };
        // The first public method with that name and argument count is taken, without comparing
        // parameter types; with no dot, the single word serves as both class and method name.
        MethodInfo method = type?.GetMethods().FirstOrDefault(m => m.Name == names.Last() && m.GetParameters().Length == args.Length);
        if (component == null || method == null)
        {
            return false;
        }
        try
        {
            method.Invoke(component, args);
        }
        catch (TargetInvocationException e)
        {
            // An exception thrown inside the game method is printed, and the command still counts
            // as known, so Do does not call it unknown.
            Console.WriteLine("Exception in " + classAndMethod + ": " + e.InnerException.Message);
        }
        return true;
    }

    /// <summary>Level, tiles passed of all, play time, total stars, the open panels.</summary>
    public string Status()
    {
        Mgr_InGameMaze mgr = Scene.Mgr;
        // Uses activeInHierarchy, so the review panel is listed only while the result panel that
        // holds it is open too.
        string open = string.Join(",", Scene.Panels.Where(panel => panel.Value.activeInHierarchy).Select(panel => panel.Key));
        // Tiles are the manager's tile list: the passed ones counted against all of them.
        return string.Format("level {0} | tiles {1}/{2} | time {3:0.0}s | stars {4} | open {5}", mgr.NowLevel, mgr.List_TileBounds.Count(tile => tile.isPassTile),
            mgr.List_TileBounds.Count, mgr.TimeLevelPlay, mgr.TotalUserStarCount(), open.Length > 0 ? open : "-");
    }
}
