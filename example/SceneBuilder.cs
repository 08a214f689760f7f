/*
 * Creates the objects the game scripts expect, sets their fields by reflection and hands a
 * GameScene back to the host: the manager, the panels and buttons keyed by command text, the level
 * list's content and the six character items. MissionChr.json beside the program supplies the
 * character IDs, from which the sprites and character prefabs are made, and the manager gets the
 * same text as its character data. Each ASCII maze becomes one level prefab, and MaxLevel is set
 * to the number of mazes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// What the built scene hands to the host and the tests.
public class GameScene
{
    /// <summary>
    /// Host reads the level, tiles, play time and stars from this manager.
    /// </summary>
    public Mgr_InGameMaze Mgr;
    public AudioSource Audio;
    // Panels by the name the host's open/close commands use.
    public Dictionary<string, GameObject> Panels = new Dictionary<string, GameObject>();
    // The scene buttons behind some commands; a command is refused while its button is missing (null), hidden or not interactable.
    public Dictionary<string, Button> Buttons = new Dictionary<string, Button>();
    /// <summary>
    /// The level popup's grid; Host's level command searches its children for Ctr_ItemLevel
    /// components.
    /// </summary>
    public Transform LevelContent;
    /// <summary>
    /// Six items; Host's skin command indexes them from 1.
    /// </summary>
    public Ctr_ItemChr[] ChrItems;
}

/// <summary>
/// Builds the scene as the engine's scene loader would: every object the scripts' serialized fields
/// name, wired by reflection, under an inactive root that is activated last so that Awake runs on a
/// wired scene. Prefabs and mazes are kept under an inactive holder and registered as resources.
/// Missing art is a blank sprite.
/// </summary>
public static class SceneBuilder
{
    // '#' wall, '.' floor, 'S' start. README.md gives the swipes that clear each.
    public static readonly string[][] Mazes =
    {
        new[] { "#####", "#S..#", "###.#", "#...#", "#####" },
        new[] { "######", "#S...#", "#.##.#", "#....#", "######" },
        new[] { "#######", "#S....#", "#.###.#", "#.#...#", "#...#.#", "#######" },
    };

    public static GameScene Build()
    {
        GameScene scene = new GameScene();
        GameObject root = Node("Scene", null, false);
        // This holder is never activated, so a prefab's Awake waits until a copy is instantiated;
        // Ctr_Block.Awake adds walls to the manager's wall list, which must then hold only the
        // walls of the maze in play.
        GameObject prefabs = Node("Prefabs", null, false);

        List<string> chrIds = new List<string>();
        // The top level must be a JSON list of objects that each have a string "ChrID"; any other
        // shape fails a cast here. The same text goes to the manager as TA_JSON_Chr below.
        string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "MissionChr.json"));
        foreach (object item in (List<object>)MiniJSON.Json.Deserialize(json))
        {
            chrIds.Add((string)((Dictionary<string, object>)item)["ChrID"]);
        }
        // One blank sprite per character, named by its ID, because CustomSpriteLoader.GetSprite
        // matches by name and the character panels ask for sprites by ID.
        List<Sprite> sprites = new List<Sprite>();
        foreach (string id in chrIds)
        {
            sprites.Add(Blank(id));
        }

        GameObject cam = Node("Main Camera", root.transform);
        cam.AddComponent<Camera>();
        Node("EventSystem", root.transform).AddComponent<EventSystem>();
        AudioMgr audioMgr = Node("AudioMgr", root.transform).AddComponent<AudioMgr>();
        // AudioMgr.PlaySFX plays through this source, wired into its private Source_SFX.
        scene.Audio = audioMgr.gameObject.AddComponent<AudioSource>();
        Wire(audioMgr, "Source_SFX", scene.Audio);
        CustomSpriteLoader spriteLoader = Node("SpriteLoader", root.transform).AddComponent<CustomSpriteLoader>();
        Wire(spriteLoader, "Sprites", sprites.ToArray());

        Mgr_InGameMaze mgr = Node("Mgr_InGameMaze", root.transform).AddComponent<Mgr_InGameMaze>();
        scene.Mgr = mgr;
        GameObject world = Node("NodeWorld", root.transform);
        GameObject levelPan = Node("LevelPan", world.transform);
        // Cam2DSizeFit goes on the camera's own object because ChangeSetOrthSize calls
        // GetComponent<Camera> on itself; MaxLevel is the number of mazes, 3.
        Wire(mgr, "CamSizeFitCtr", cam.AddComponent<Cam2DSizeFit>(), "MaxLevel", Mazes.Length, "spriteLoader", spriteLoader,
            "Trans_NodeWorld", world.transform, "Trans_NodeTile", Node("NodeTile", world.transform).transform,
            "Trans_NodeObj", Node("NodeObj", world.transform).transform,
            "Trans_PoolChr", Node("PoolChr", root.transform, false).transform, "Trans_PoolTile", Node("PoolTile", root.transform, false).transform,
            "Obj_LevelPan", levelPan, "txt_gameLevel", levelPan.AddComponent<TextMesh>(), "prf_tile", TilePrefab(prefabs.transform),
            "TA_JSON_Chr", new TextAsset(json));
        // Each clip is a blank AudioClip named after the field it fills.
        foreach (string clip in new[] { "snd_ChrIntro", "snd_eatCube", "snd_ClearLevel", "snd_ClearFire", "snd_click" })
        {
            Wire(mgr, clip, Clip(clip));
        }

        // The UI
        Transform canvas = Node("Canvas", root.transform).transform;
        GameObject topUi = Node("TopUi", canvas);
        GameObject gaugeStar = Node("GaugeStar", topUi.transform);
        gaugeStar.transform.position = new Vector3(0f, 8f);
        GameObject loadGame = Node("LoadGame", canvas);
        GameObject noAds = Node("BtnNoAds", topUi.transform);
        Wire(mgr, "Ani_TopUi", topUi.AddComponent<Animator>(), "Trans_StarGaugeStar", gaugeStar.transform,
            "img_missionChr", Add<Image>("MissionChr", topUi.transform), "img_unlockGauge", Add<Image>("UnlockGauge", topUi.transform),
            "lbl_leftStar", Add<Text>("LeftStar", topUi.transform), "Obj_Title", Node("Title", canvas),
            "Obj_LoadGame", loadGame, "img_loadGame", loadGame.AddComponent<Image>(), "Obj_DragTuto", Node("DragTuto", canvas, false),
            "Obj_NoAdsBtn", noAds);
        foreach (string button in new[] { "btn_restart", "btn_level", "btn_skin" })
        {
            Wire(mgr, button, Add<Button>(button, topUi.transform));
        }
        // Keys are the first two words of the host command; while btn_restart is hidden or not
        // interactable, "tap Mgr_InGameMaze.BtnClick_Restart" is refused.
        scene.Buttons["tap Mgr_InGameMaze.BtnClick_Restart"] = (Button)Field(mgr, "btn_restart");
        scene.Buttons["open level"] = (Button)Field(mgr, "btn_level");
        scene.Buttons["open skin"] = (Button)Field(mgr, "btn_skin");
        // The button sits on the object wired as Obj_NoAdsBtn, so whenever that object is hidden
        // the BuyNoAds tap is refused too.
        scene.Buttons["tap Mgr_InGameMaze.BuyNoAds"] = noAds.AddComponent<Button>();

        // Panels start inactive and so are missing from the first status line.
        Ctr_Result result = Add<Ctr_Result>("PanResult", canvas, false);
        Transform panResult = result.transform;
        GameObject panReview = Node("PanReview", panResult, false);
        scene.Buttons["tap Mgr_InGameMaze.BtnClick_Review"] = Add<Button>("BtnReview", panReview.transform);
        Wire(result, "Pan_Review", panReview, "RectTrans_ClearLevel", Node("ClearLevel", panResult).transform,
            "lbl_clearLevel", Add<Text>("LblClearLevel", panResult), "snd_StarIn", Clip("snd_StarIn"));
        foreach (string name in new[] { "Obj_PanStarLine", "Obj_StarIn1", "Obj_StarIn2", "Obj_StarIn3", "Obj_ResultGood", "Obj_ResultGreat", "Obj_ResultFantastic", "Obj_BtnContinue", "Obj_PtcFire" })
        {
            Wire(result, name, Node(name, panResult));
        }
        // The result's Continue button hides the result and calls BtnClick_Next.
        scene.Buttons["continue"] = scene.Buttons["tap Mgr_InGameMaze.BtnClick_Next"] = ButtonOn(result, "Obj_BtnContinue");
        foreach (string name in new[] { "Tr_StarGet1", "Tr_StarGet2", "Tr_StarGet3" })
        {
            Wire(result, name, Node(name, panResult, false).transform);
        }

        Ctr_LevelPopup levelPopup = Add<Ctr_LevelPopup>("PanLevel", canvas, false);
        GameObject content = Node("Content", levelPopup.transform);
        content.AddComponent<GridLayoutGroup>();
        scene.LevelContent = content.transform;
        Wire(levelPopup, "Trans_Content", content.transform, "Pool_items", Node("PoolItems", levelPopup.transform, false).transform,
            "prf_levelItem", LevelItemPrefab(prefabs.transform), "Obj_Soon", Node("Soon", levelPopup.transform),
            "Objs_TapSelect", new[] { Node("Tap1", levelPopup.transform), Node("Tap2", levelPopup.transform) });

        Ctr_ChrSelect chrSelect = Add<Ctr_ChrSelect>("PanChrSelect", canvas, false);
        // Six items whatever the JSON holds: Ctr_ChrSelect.InitView gives the items past the list
        // an empty ID and shows them locked.
        scene.ChrItems = new Ctr_ItemChr[6];
        for (int i = 0; i < scene.ChrItems.Length; i++)
        {
            scene.ChrItems[i] = Add<Ctr_ItemChr>("ItemChr" + (i + 1), chrSelect.transform);
            Wire(scene.ChrItems[i], "Obj_Locked", Node("Locked", scene.ChrItems[i].transform));
        }
        Wire(chrSelect, "Items_Chr", scene.ChrItems, "img_CenterChr", Add<Image>("CenterChr", chrSelect.transform),
            "Obj_BtnSelect", Node("BtnSelect", chrSelect.transform), "spriteLoader", spriteLoader);
        // SetCenterChr shows Obj_BtnSelect only for an unlocked character, so this tap is refused
        // while a locked or empty item is centred.
        scene.Buttons["tap Ctr_ChrSelect.BtnClick_Select"] = ButtonOn(chrSelect, "Obj_BtnSelect");

        Ctr_Setting setting = Add<Ctr_Setting>("PanSet", canvas, false);
        foreach (string name in new[] { "Obj_SoundOff", "Obj_SoundOn", "Obj_VibeOn", "Obj_VibeOff", "Obj_Restore" })
        {
            Wire(setting, name, Node(name, setting.transform));
        }
        scene.Buttons["tap Mgr_InGameMaze.RestoreNoAds"] = ButtonOn(setting, "Obj_Restore");

        Ctr_GetChr getChr = Add<Ctr_GetChr>("PanGetChr", canvas, false);
        Wire(getChr, "Obj_BtnSelect", Node("BtnSelect", getChr.transform), "Obj_BtnClose", Node("BtnClose", getChr.transform),
            "Obj_PopUp", Node("PopUp", getChr.transform), "img_Chr", Add<Image>("Chr", getChr.transform),
            "spriteLoader", spriteLoader, "snd_getChr", Clip("snd_getChr"));
        scene.Buttons["tap Ctr_GetChr.BtnClick_Select"] = ButtonOn(getChr, "Obj_BtnSelect");
        scene.Buttons["tap Ctr_GetChr.BtnClick_Close"] = ButtonOn(getChr, "Obj_BtnClose");

        Wire(mgr, "Obj_PanResult", result.gameObject, "Obj_PanLevel", levelPopup.gameObject, "Obj_PanChrSelect", chrSelect.gameObject,
            "Obj_PanSet", setting.gameObject, "ChrGetPop", getChr);
        scene.Panels["result"] = result.gameObject;
        scene.Panels["review"] = (GameObject)Field(result, "Pan_Review");
        scene.Panels["level"] = levelPopup.gameObject;
        scene.Panels["skin"] = chrSelect.gameObject;
        scene.Panels["settings"] = setting.gameObject;
        scene.Panels["unlock"] = getChr.gameObject;
        scene.Panels["loading"] = loadGame;
        // No scene button opens these, and only the level, skin, settings and review panels have a close button.
        foreach (string command in new[] { "open result", "open review", "open unlock", "open loading", "close result", "close unlock", "close loading" })
        {
            // A null entry makes Do refuse the command as if the button were missing; close
            // commands for level, skin, settings and review have no entry and are never gated.
            scene.Buttons[command] = null;
        }

        for (int i = 0; i < chrIds.Count; i++)
        {
            // Named "chr/" plus the ID, such as "chr/chr_01" for the first character.
            Resources.Register("chr/" + chrIds[i], ChrPrefab(chrIds[i], i, prefabs.transform));
        }
        for (int i = 0; i < Mazes.Length; i++)
        {
            // Resource names count from 1 in four digits: the first maze is
            // "level/Node_Maze_0001".
            Resources.Register(string.Format("level/Node_Maze_{0:0000}", i + 1), MazePrefab(i + 1, Mazes[i], prefabs.transform));
        }

        root.SetActive(true);
        return scene;
    }

    static GameObject TilePrefab(Transform holder)
    {
        GameObject tile = Node("Tile", holder);
        // As a child, the cube can be scaled from zero in ShowCube while the tile keeps its size;
        // InitTile hides it until then.
        Wire(tile.AddComponent<Ctr_Block>(), "Render_Cube", Add<SpriteRenderer>("Cube", tile.transform));
        return tile;
    }

    static GameObject LevelItemPrefab(Transform holder)
    {
        Ctr_ItemLevel item = Add<Ctr_ItemLevel>("LevelItem", holder);
        GameObject panStar = Node("PanStar", item.transform);
        // The three stars hang under PanStar, so hiding PanStar hides them all.
        Wire(item, "Obj_PanStar", panStar, "Obj_PanNoStar", Node("PanNoStar", item.transform), "Obj_PanLock", Node("PanLock", item.transform),
            "Obj_PanSelected", Node("PanSelected", item.transform), "lbl_level", Add<Text>("Level", item.transform),
            "Objs_RankStar", new[] { Node("Star1", panStar.transform), Node("Star2", panStar.transform), Node("Star3", panStar.transform) });
        return item.gameObject;
    }

    // Each character has its own colours and cube; all but the first a background pattern.
    static GameObject ChrPrefab(string id, int index, Transform holder)
    {
        Ctr_Chr chr = Add<Ctr_Chr>(id, holder);
        Ctr_Block block = chr.gameObject.AddComponent<Ctr_Block>();
        // Half a tile wide, so the character's box, centred on its position, fits inside one
        // 1-unit tile; isWall stays false, so it never joins the wall list.
        Wire(block, "BoxSize", Vector3.one * 0.5f);
        GameObject head = Node("Head", chr.transform);
        Wire(chr, "Trans_Head", head.transform, "Obj_ptcMove", Node("PtcMove", chr.transform), "Obj_Shadow", Node("Shadow", chr.transform),
            "Render_FaceWinNote", Add<SpriteRenderer>("FaceWinNote", head.transform), "aniChr", chr.gameObject.AddComponent<Animator>());
        // These are set directly; the private fields above go through Wire.
        chr.BlockCtr = block;
        chr.Spr_Cube = Blank("cube_" + id);
        chr.Spr_Pat = index == 0 ? null : Blank("pat_" + id);
        // Colours step by 0.25 per index: index 0 passes tiles in (0, 0.5, 1) on a (1, 0.8, 0)
        // background, index 2 in (0.5, 0.5, 0.5) on (0.5, 0.8, 0.5).
        chr.Cor_PassTile = new Color(0.25f * index, 0.5f, 1f - 0.25f * index);
        chr.Cor_Bg = new Color(1f - 0.25f * index, 0.8f, 0.25f * index);
        return chr.gameObject;
    }

    static GameObject MazePrefab(int level, string[] rows, Transform holder)
    {
        Ctr_Maze maze = Add<Ctr_Maze>(string.Format("Node_Maze_{0:0000}", level), holder);
        int cols = rows[0].Length;
        // MapSize is width by height in tiles; SetOrthSize is the row count plus 2, so 7 for the
        // first, 5-row maze.
        maze.MapSize = new Vector2(cols, rows.Length);
        maze.TileSize = 1f;
        maze.SetOrthSize = rows.Length + 2f;
        maze.Render_Pat = Add<SpriteRenderer>("Pat", maze.transform);
        for (int y = 0; y < rows.Length; y++)
        {
            for (int x = 0; x < cols; x++)
            {
                // Centres the grid on the maze origin with row 0 at the top: in the 5 by 5 first
                // maze, the 'S' at column 1, row 1 sits at (-1, 1).
                Vector2 pos = new Vector2(x - cols * 0.5f + 0.5f, rows.Length * 0.5f - y - 0.5f);
                // Columns come from the first row, so every row must be at least as long; only 'S'
                // and '#' act here, the last 'S' wins, and '.' or any other character adds
                // nothing.
                if (rows[y][x] == 'S')
                {
                    maze.StartPos = pos;
                }
                else if (rows[y][x] == '#')
                {
                    Ctr_Block wall = Add<Ctr_Block>("Wall", maze.transform);
                    wall.transform.localPosition = pos;
                    // Set while the maze is still inactive, so Ctr_Block.Awake already sees isWall
                    // when a copy is instantiated and registers it.
                    Wire(wall, "isWall", true);
                }
            }
        }
        return maze.gameObject;
    }

    static GameObject Node(string name, Transform parent, bool active = true)
    {
        // Every object gets a RectTransform, UI or not, and keeps its local values when parented;
        // a null parent leaves it at the scene root.
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        // An inactive node stays inactive even after the root is switched on.
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return Node(name, parent, active).AddComponent<T>();
    }

    // A scene button on the game object that this serialized field holds.
    static Button ButtonOn(object target, string field)
    {
        // The field must hold a GameObject; the Button goes on that object, so hiding the object
        // also refuses the command keyed to it.
        return ((GameObject)Field(target, field)).AddComponent<Button>();
    }

    static Sprite Blank(string name)
    {
        return new Sprite { name = name };
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    /// <summary>Sets serialized fields, private ones too, as the scene loader does: name, value, name, value...</summary>
    static void Wire(object target, params object[] fieldsAndValues)
    {
        // Arguments alternate name, value; a name the type lacks gives a null FieldInfo and a
        // failing SetValue, and SetValue rejects a value of the wrong type.
        for (int i = 0; i < fieldsAndValues.Length; i += 2)
        {
            FieldOf(target, (string)fieldsAndValues[i]).SetValue(target, fieldsAndValues[i + 1]);
        }
    }

    /// <summary>
    /// Reads a field the way Wire writes it, private ones included; Build uses it to fetch objects
    /// already wired into the manager and panels.
    /// </summary>
    public static object Field(object target, string field)
    {
        return FieldOf(target, field).GetValue(target);
    }

    static FieldInfo FieldOf(object target, string field)
    {
        // Searches the runtime type, so a private field declared on a base class is not found.
        return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
    }
}
