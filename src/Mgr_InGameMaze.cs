/*
 * Runs a single-scene maze-filling game as a singleton MonoBehaviour. Start restores the install
 * date, settings, the mission-character table and the binary user save, then starts the LoadGame
 * coroutine. LoadGame builds the maze prefab for the current level, fills every wall-free grid
 * cell with a tile block and drops the player character in. Update turns single-finger drags into
 * one-step moves, counts passed tiles each frame and, once all are passed, plays the clear
 * sequence and opens the result panel a second later. Restart and next clear isLoadGame before
 * re-running LoadGame so that input and the clear check stop during the rebuild. The rest covers
 * star-based character unlock progress, character and tile pooling, vibration, ads, the no-ads
 * purchase, local pushes and analytics events that share one dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class Mgr_InGameMaze : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake; other components reach the manager through this, and some handlers here
	/// call their own LogEvent through it too.
	/// </summary>
	public static Mgr_InGameMaze Instance;

	public Cam2DSizeFit CamSizeFitCtr;
	public Ctr_Maze NowMazeCtr;
	/// <summary>
	/// Wall blocks that LoadGame tests each grid cell against, so that no tile is placed where a
	/// wall overlaps; LoadGame clears it when an old maze is torn down.
	/// </summary>
	public List<Ctr_Block> List_WallBounds = new List<Ctr_Block>();
	/// <summary>
	/// Every tile block of the current maze; Update counts the passed ones to detect a clear, and
	/// LoadGame recycles or destroys them on rebuild.
	/// </summary>
	public List<Ctr_Block> List_TileBounds = new List<Ctr_Block>();

	public Transform Trans_NodeWorld;
	/// <summary>
	/// Active pooled tiles sit under Trans_NodeTile and idle ones under Trans_PoolTile; on teardown
	/// a tile's parent decides whether it goes back to the pool or is destroyed.
	/// </summary>
	public Transform Trans_NodeTile;
	/// <summary>
	/// Idle characters are parked here; GetPoolChr finds them again by name prefix.
	/// </summary>
	public Transform Trans_PoolChr;
	public Transform Trans_PoolTile;
	public Transform Trans_NodeObj;

	[SerializeField]
	GameObject Obj_LevelPan;
	[SerializeField]
	GameObject prf_tile;

	[SerializeField]
	TextMesh txt_gameLevel;

	void Awake() {
		Instance = this;
		// With multi-touch off, the mouse-button calls in Update follow only one finger.
		Input.multiTouchEnabled = false;
	}


	public Ctr_Chr PlayerCtr;
	/// <summary>
	/// Drag state: TouchOnPos is the anchor a swipe is measured from, and it moves to the finger
	/// after each step, so one long drag can produce several moves.
	/// </summary>
	bool isTouch = false;
	Vector2 TouchOnPos = Vector2.zero;
	Vector2 TouchMovePos = Vector2.zero;

	[SerializeField]
	AudioClip snd_ChrIntro;
	[SerializeField]
	AudioClip snd_eatCube;
	[SerializeField]
	AudioClip snd_ClearLevel;
	[SerializeField]
	AudioClip snd_ClearFire;
	[SerializeField]
	AudioClip snd_click;


	/// <summary>
	/// True only while a level is playable; while false, Update skips both input and the clear
	/// check.
	/// </summary>
	public bool isLoadGame = false;
	public float TimeLevelPlay = 0f;

	[SerializeField]
	TextAsset TA_JSON_Chr;

	public int MaxLevel = 1;
	/// <summary>
	/// Reads and writes the saved level number directly, so UserData must already be loaded by
	/// Start before anything uses it.
	/// </summary>
	public int NowLevel {
		get { return UserData.crPlayLevel.Number; }
		set { 
			UserData.crPlayLevel.Number = value; 
		}
	}
		

	public AppDefine.UserGameData UserData;
	public bool isNRU = false;
	public int dayFromInstall = 0;

	[SerializeField]
	CustomSpriteLoader spriteLoader;
	int _TotalGamePlay = 0;
	public int TotalGamePlay {
		get { return _TotalGamePlay; }
		set { 
			_TotalGamePlay = value;
			// Every assignment is written straight to PlayerPrefs; Start fills the backing field
			// directly so that loading does not write it back.
			PlayerPrefs.SetInt(AppDefine.constPlayerPrefsKey.TotalGamePlay, _TotalGamePlay);
		}
	}

	[SerializeField]
	GameObject Obj_Title;
	[SerializeField]
	GameObject Obj_LoadGame;
	[SerializeField]
	GameObject Obj_PanResult;
	[SerializeField]
	GameObject Obj_PanChrSelect;
	[SerializeField]
	GameObject Obj_PanLevel;
	[SerializeField]
	GameObject Obj_PanSet;
	[SerializeField]
	GameObject Obj_DragTuto;
	[SerializeField]
	GameObject Obj_NoAdsBtn;

	[SerializeField]
	Animator Ani_TopUi;
	[SerializeField]
	Button btn_restart;
	[SerializeField]
	Button btn_level;
	[SerializeField]
	Button btn_skin;

	string ev_uuid = "";

	[SerializeField]
	Image img_loadGame;
	[SerializeField]
	Image img_missionChr;
	[SerializeField]
	Image img_unlockGauge;
	[SerializeField]
	Text lbl_leftStar;

	public Transform Trans_StarGaugeStar;

	public List<AppDefine.MissionChrInfo> List_MissionChr = new List<AppDefine.MissionChrInfo>();
	public Dictionary<string, AppDefine.MissionChrInfo> Dic_ChrInfo = new Dictionary<string, AppDefine.MissionChrInfo>();
	public string nowMissionChrID = "";

	[SerializeField]
	Ctr_GetChr ChrGetPop;

	void Start() {
		ev_uuid = SystemInfo.deviceUniqueIdentifier;

		// A missing install-date key marks a first run, which sets isNRU; that flag later
		// suppresses the banner and sends first-open events.
		if (!PlayerPrefs.HasKey (AppDefine.constPlayerPrefsKey.InstallDate)) {
			isNRU = true;
			dayFromInstall = 0;
			PlayerPrefs.SetString (AppDefine.constPlayerPrefsKey.InstallDate, System.DateTime.Today.ToString ());
			// The review time starts one day in the past.
			PlayerPrefs.SetString (AppDefine.constPlayerPrefsKey.ReviewTime, System.DateTime.Today.AddDays(-1).ToString ());

		} else {
			// Whole days since install; the date is written with DateTime.ToString and read back
			// with DateTime.Parse, both using the current culture.
			dayFromInstall = (int)(System.DateTime.Today - System.DateTime.Parse (PlayerPrefs.GetString (AppDefine.constPlayerPrefsKey.InstallDate))).TotalDays;
		}

		// init AOS Native
		InitAosNative();

		// Init GOS SDK 
		LoadSDK();

		_TotalGamePlay = PlayerPrefs.GetInt(AppDefine.constPlayerPrefsKey.TotalGamePlay, 0);
		if(PlayerPrefs.GetInt(AppDefine.constPlayerPrefsKey.MuteSFX, 0) == 1) {
			AudioMgr.Instance.MuteSFX = true;
		}
		if(PlayerPrefs.GetInt(AppDefine.constPlayerPrefsKey.Vibrator, 0) == 1) {
			// A stored value of 1 under the vibrator key turns vibration off; a missing key leaves
			// it on.
			useVibrator = false;
		} else {
			useVibrator = true;
		}

		if(TA_JSON_Chr != null) {
			// Expects a JSON array of objects with ChrID, cnt_star and start; Dictionary.Add
			// throws if two entries share a ChrID.
			List<object> _list = MiniJSON.Json.Deserialize(TA_JSON_Chr.text) as List<object>;
			for(int i = 0; i < _list.Count; i++) {
				Dictionary<string, object> item = _list[i] as Dictionary<string, object>;

				AppDefine.MissionChrInfo chrInfo = new AppDefine.MissionChrInfo();
				chrInfo.chrId = item["ChrID"].ToString();
				chrInfo.needStar = int.Parse(item["cnt_star"].ToString());
				chrInfo.startStar = int.Parse(item["start"].ToString());

				List_MissionChr.Add(chrInfo);
				Dic_ChrInfo.Add(chrInfo.chrId, chrInfo);
			}
		}

		Obj_LevelPan.SetActive(false);
		Obj_Title.SetActive(true);
		// The title stays for 1 second, then shrinks to zero over 0.2 seconds and is deactivated.
		Obj_Title.transform.DOScale(0f, 0.2f).SetDelay(1f).OnComplete(() => {
			Obj_Title.SetActive(false);
		});

		Ani_TopUi.gameObject.SetActive(false);
		Obj_LoadGame.SetActive(true);


		// User Chr Data..
		if(!AppUtil.ExistBinaryFile("UGD")) {
			UserData = new AppDefine.UserGameData();
			UserData.crPlayLevel.Number = 1;
			SaveUserData();
		} else {
			UserData = AppUtil.LoadBinaryData("UGD") as AppDefine.UserGameData;
			
			// If the saved level is already cleared, it moves to the first uncleared level, capped
			// at MaxLevel. For example, with 4 star entries, a saved level of 3 and MaxLevel 10,
			// the level becomes 5; with MaxLevel 4 it becomes 4.
			if(UserData.crPlayLevel.Number <= UserData.List_StageStar.Count) {
				if(UserData.List_StageStar.Count + 1 > MaxLevel) {
					UserData.crPlayLevel.Number = MaxLevel;
				} else {
					UserData.crPlayLevel.Number = UserData.List_StageStar.Count + 1;
				}
			}
		}



		// The mission character is the first entry whose startStar ≤ total < needStar; if no range
		// matches, the ID stays empty.
		int totalStar = TotalUserStarCount();
		for(int i = 0, cnt = List_MissionChr.Count; i < cnt; i++) {
			if(totalStar >= List_MissionChr[i].startStar && totalStar < List_MissionChr[i].needStar) {
				nowMissionChrID = List_MissionChr[i].chrId;
				break;
			}
		}

		// Must follow the mission pick, since both calls read nowMissionChrID; CheckUnlockStarChr
		// then finds the same ID and only updates the gauge.
		ChangeMissionChrSprite();
		CheckUnlockStarChr();

		SetPlayerChr();

		StartCoroutine(LoadGame());
	}

	public void SetPlayerChr() {
		if (PlayerCtr != null)
		{
			// The previous character goes back to the pool rather than being destroyed, so
			// GetPoolChr can reuse it.
			PlayerCtr.transform.SetParent (Trans_PoolChr, false);
			PlayerCtr = null;
		}
			
		PlayerCtr = GetPoolChr (UserData.SelectChrID);
		PlayerCtr.transform.SetParent (Trans_NodeWorld, false);

		// The camera background takes the character's colour at 10% alpha, and the loading cover
		// takes the full colour.
		Camera.main.backgroundColor = new Color (PlayerCtr.Cor_Bg.r, PlayerCtr.Cor_Bg.g, PlayerCtr.Cor_Bg.b, 0.1f);
		img_loadGame.color = PlayerCtr.Cor_Bg;
	}


	IEnumerator LoadGame() {
		Obj_LoadGame.SetActive(true);
		Obj_LevelPan.SetActive(false);
		// All three buttons are locked during loading; skin and level come back at the end, and
		// restart only after the first move (see Update).
		btn_level.interactable = btn_skin.interactable = btn_restart.interactable = false;

		if(!Ani_TopUi.gameObject.activeSelf) {
			Ani_TopUi.gameObject.SetActive(true);
		}

		// Destroy Now Maze Obj
		if(NowMazeCtr != null) {
			// Runs only on reload: the cover fades in over 0.5 seconds and the wait lets it finish
			// before the old maze disappears.
			img_loadGame.DOFade(1f, 0.5f);
			yield return new WaitForSeconds(0.5f);
			DestroyImmediate(NowMazeCtr.gameObject);
			NowMazeCtr = null;
			yield return null;

			List_WallBounds.Clear();

			// Walks backwards so that reparenting or destroying entries during the loop cannot
			// skip any; the list is cleared afterwards.
			for(int i = List_TileBounds.Count - 1; i >= 0; i--) {
				if(List_TileBounds[i].transform.parent.Equals(Trans_NodeTile)) {
					List_TileBounds[i].transform.SetParent(Trans_PoolTile, false);
					continue;
				}

				DestroyImmediate(List_TileBounds[i].gameObject);
			}
			yield return null;
			List_TileBounds.Clear();
		}

		// Loads a prefab by zero-padded level number, e.g. level 7 gives "level/Node_Maze_0007".
		GameObject nowMazeObj = Instantiate(Resources.Load(string.Format("level/Node_Maze_{0:0000}", NowLevel))) as GameObject;
		// Yields a frame after instantiation before the maze is placed and its walls are tested.
		yield return null;

		nowMazeObj.transform.SetParent(Trans_NodeWorld, false);
		nowMazeObj.transform.position = Vector2.zero;
		NowMazeCtr = nowMazeObj.GetComponent<Ctr_Maze>();
		NowMazeCtr.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.1f);

		txt_gameLevel.text = string.Format("Level {0}", NowLevel);
		Obj_LevelPan.SetActive(true);
		// The level label scales with the maze's camera size relative to 8, so a size of 8 gives
		// scale 1 and a size of 12 gives 1.5.
		float _orthSize = NowMazeCtr.SetOrthSize / 8f;
		Obj_LevelPan.transform.localScale = Vector3.one * _orthSize;
		// Places the label above the top edge of the map, raised by 0.2 scaled units.
		Obj_LevelPan.transform.position = new Vector3(0f, NowMazeCtr.MapSize.y * 0.5f + 0.2f * _orthSize);

		TimeLevelPlay = 0f;

		CamSizeFitCtr.ChangeSetOrthSize(NowMazeCtr.SetOrthSize);

		// Chr
		if(!PlayerCtr.name.StartsWith(UserData.SelectChrID)) {
			// Runs when the selected ID no longer prefixes the active character's name, for
			// example after ChangeSelectChr.
			SetPlayerChr();
		}
		// Hidden at zero scale until the drop animation below sets it.
		PlayerCtr.transform.localScale = Vector3.zero;
		PlayerCtr.InitChr();

		if(PlayerCtr.Spr_Pat != null) {
			NowMazeCtr.Render_Pat.sprite = PlayerCtr.Spr_Pat;
			NowMazeCtr.Render_Pat.gameObject.SetActive(true);
		} else {
			NowMazeCtr.Render_Pat.gameObject.SetActive(false);
		}

		// Tile Block
		int sizeX = (int)(NowMazeCtr.MapSize.x / NowMazeCtr.TileSize);
		int sizeY = (int)(NowMazeCtr.MapSize.y / NowMazeCtr.TileSize);

		Vector2[,] posArr = new Vector2[sizeX,sizeY];
		// Centre of the bottom-left cell. For MapSize.x = 5 and TileSize = 1, sizeX is 5, bPos.x
		// is -2.5 + 0.5 = -2, and the column centres run from -2 to 2.
		Vector2 bPos = new Vector2((sizeX * -0.5f) * NowMazeCtr.TileSize + NowMazeCtr.TileSize * 0.5f, (sizeY * -0.5f) * NowMazeCtr.TileSize + NowMazeCtr.TileSize * 0.5f);
		for(int y = 0; y < sizeY; y++) {
			for(int x = 0; x < sizeX; x++) {
				posArr[x, y] = new Vector2(bPos.x + x * NowMazeCtr.TileSize, bPos.y + y * NowMazeCtr.TileSize);
			}
		}

		Bounds _setBounds = new Bounds();
		List<List<Ctr_Block>> list_nowBlock = new List<List<Ctr_Block>>();
		// The probe is half a tile wide, leaving a quarter-tile margin on each side, so only a
		// wall overlapping the cell's middle removes it.
		_setBounds.size = Vector2.one * NowMazeCtr.TileSize * 0.5f;
		for(int i = 0; i < posArr.GetLength(1); i++) {
			List<Ctr_Block> _tileBlocks = new List<Ctr_Block>();
			for(int j = 0; j < posArr.GetLength(0); j++) {
				_setBounds.center = posArr[j, i];
				// Cells covered by a wall get no tile and so do not count toward the clear.
				if(isWallHitBounds(_setBounds)) {
					continue;
				}

				Ctr_Block newTileBlock = null;
				// A maze prefab may bring its own tile prefab; those tiles are instantiated under
				// the world node and destroyed on teardown, while otherwise pooled tiles are used.
				if(NowMazeCtr.prf_TileBlock != null) {
					newTileBlock = Instantiate(NowMazeCtr.prf_TileBlock).GetComponent<Ctr_Block>();
					newTileBlock.transform.SetParent(Trans_NodeWorld, false);
				} else {
					newTileBlock = GetPoolTile();
					// Reparenting takes the tile out of Trans_PoolTile, so the next GetPoolTile
					// call sees a different first child.
					newTileBlock.transform.SetParent(Trans_NodeTile, false);
				}
				newTileBlock.transform.position = posArr[j, i];
				List_TileBounds.Add(newTileBlock);
				newTileBlock.InitTile();
				newTileBlock.SetCubeSprite(PlayerCtr.Spr_Cube);
				_tileBlocks.Add(newTileBlock);
			}
			list_nowBlock.Add(_tileBlocks);
		}

		yield return new WaitForSeconds(0.1f);

		img_loadGame.DOFade(0f, 1f);

		yield return new WaitForSeconds(1f);

		// Reveals the cubes row by row from the bottom, 0.02 seconds per row, after the cover has
		// faded out.
		for(int i = 0; i < list_nowBlock.Count; i++) {
			for(int j = 0, max = list_nowBlock[i].Count; j < max; j++) {
				list_nowBlock[i][j].ShowCube();
			}
			yield return new WaitForSeconds(0.02f);
		}

		yield return new WaitForSeconds(0.2f);

		Obj_LoadGame.SetActive(false);
		// The character starts 2 units above its start cell so that it can drop in.
		PlayerCtr.transform.position = new Vector2(NowMazeCtr.StartPos.x, NowMazeCtr.StartPos.y + 2f);
		yield return new WaitForSeconds(0.3f);

		// Squash-and-stretch drop: it falls to 0.2 below the start while flattening, then settles
		// at the start with scale 1 over 0.1 seconds.
		PlayerCtr.transform.localScale = new Vector3(1.6f, 2f, 1f);
		Sequence seq = DOTween.Sequence();
		seq.Append(PlayerCtr.transform.DOMoveY(NowMazeCtr.StartPos.y - 0.2f, 0.2f));
		seq.Join(PlayerCtr.transform.DOScale(new Vector3(1.2f, 0.8f, 1f), 0.2f));
		seq.Append(PlayerCtr.transform.DOMoveY(NowMazeCtr.StartPos.y, 0.1f));
		seq.Join(PlayerCtr.transform.DOScale(1f, 0.1f));

		yield return new WaitForSeconds(0.1f);

		AudioMgr.Instance.PlaySFX(snd_ChrIntro);
		// On Android this 10 ms request is raised to the 100 ms minimum inside Vibrate.
		Vibrate(10L);

		yield return new WaitForSeconds(0.2f);

		// Input is enabled only after the character is placed on its start tile.
		PlayerCtr.StartTileSet(NowMazeCtr.StartPos);
		if(NowLevel == 1) {
			// The drag tutorial appears only on level 1 and is hidden by Update after the first
			// move.
			Obj_DragTuto.SetActive(true);
		}
		isLoadGame = true;
		btn_skin.interactable = btn_level.interactable = true;

		LogEvent("Level_Start", "Level", NowLevel, "ChrID", UserData.SelectChrID);
	}

	/// <summary>
	/// Linear test of the probe against every wall box; true on the first overlap.
	/// </summary>
	bool isWallHitBounds(Bounds _bounds) {
		for(int i = 0, max = List_WallBounds.Count; i < max; i++) {
			if(List_WallBounds[i].BoxBounds.Intersects(_bounds)) {
				return true;
			}
		}

		return false;
	}


	void Update() {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			// Back closes any open panel first; only when none is open does it go to the helper's
			// home-button handling and skip the rest of the frame.
			if(Obj_PanChrSelect.activeSelf || Obj_PanLevel.activeSelf || Obj_PanSet.activeSelf) {
				Obj_PanChrSelect.SetActive(false);
				Obj_PanLevel.SetActive(false);
				Obj_PanSet.SetActive(false);
			} else {
				GOS_AppHelper.Instance.HomeButtonClick_AOS(false);
				return;
			}
		}

		// Everything below needs a playable level, including the clear check.
		if(!isLoadGame) {
			return;
		}

		if(Input.GetMouseButtonDown(0)) {
			// Presses are ignored while a panel is open or a UI element is selected, so button
			// taps do not start swipes.
			if(Obj_PanChrSelect.activeSelf || Obj_PanLevel.activeSelf || Obj_PanSet.activeSelf || UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject != null) {
				return;
			}
			isTouch = true;
			TouchOnPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

		} else if(Input.GetMouseButton(0)) {
			if(Obj_PanChrSelect.activeSelf || Obj_PanLevel.activeSelf || Obj_PanSet.activeSelf || UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject != null) {
				return;
			}
			TouchMovePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			if(!isTouch) {
				// Covers a hold that began while presses were being ignored: the first frame of
				// the hold becomes the anchor.
				isTouch = true;
				TouchOnPos = TouchMovePos;

			} else {
				// Swipe 체크
				if(PlayerCtr.isMove) {
					// While the character is still moving, the anchor follows the finger, so a
					// swipe counts only from where the finger was once the character stops.
					TouchOnPos = TouchMovePos;
				} else {
					float xMove = Mathf.Abs(TouchOnPos.x - TouchMovePos.x);
					float yMove = Mathf.Abs(TouchOnPos.y - TouchMovePos.y);
					// The threshold is 6% of the camera's orthographic size; with size 10 a drag
					// must cover 0.6 world units on one axis.
					if(yMove >= Camera.main.orthographicSize * 0.06f || xMove >= Camera.main.orthographicSize * 0.06f) {
						// When both axes pass the threshold, vertical wins.
						if(yMove >= Camera.main.orthographicSize * 0.06f) {
							if(TouchMovePos.y > TouchOnPos.y) {
								PlayerCtr.MoveChr(Vector2.up);
							} else {
								PlayerCtr.MoveChr(Vector2.down);
							}
							TouchOnPos = TouchMovePos;
						} else {
							if(TouchMovePos.x > TouchOnPos.x) {
								PlayerCtr.MoveChr(Vector2.right);
							} else {
								PlayerCtr.MoveChr(Vector2.left);
							}
							TouchOnPos = TouchMovePos;
						}
					}	// Swipe 체크
				}
			}
		} else {
			// Releasing resets the drag, so the next press sets a fresh anchor.
			isTouch = false;
		}

		// Level Clear Check
		int passTileCnt = 0;
		// Counted every playable frame; an empty tile list also satisfies the equality below.
		for(int i = 0, max = List_TileBounds.Count; i < max; i++) {
			if(List_TileBounds[i].isPassTile) {
				passTileCnt++;
			}
		}

		if(passTileCnt == List_TileBounds.Count) {
			// Clearing isLoadGame first makes the clear branch run once per level.
			isLoadGame = false;
			Ani_TopUi.Play("top_outro");
			PlayerCtr.ClearLevel();

			AudioMgr.Instance.PlaySFX(snd_ClearLevel);
			Vibrate();

			// The result panel opens after 1 second, while the clear animation and sound play.
			Invoke("LevelClearResult_Invoke", 1f);
		}

		if(PlayerCtr.CntMove > 0) {
			// Restart becomes available after the character has moved at least once.
			btn_restart.interactable = true;
			if(Obj_DragTuto.activeSelf) {
				Obj_DragTuto.SetActive(false);
			}

			if(!Obj_PanChrSelect.activeSelf && !Obj_PanLevel.activeSelf && !Obj_PanSet.activeSelf) {
				// The play timer advances only while no panel is open.
				TimeLevelPlay += Time.deltaTime;
			}
		}
	}

	// invoke
	void LevelClearResult_Invoke() {
		Obj_PanResult.SetActive(true);
	}


	// BTN Event..
	public void ShowTopUi() {
		Ani_TopUi.Play("top_intro");
	}

	public void PlaySfx_ClearFire() {
		AudioMgr.Instance.PlaySFX(snd_ClearFire);
	}

	public void PlaySfx_EatCube() {
		AudioMgr.Instance.PlaySFX(snd_eatCube);
	}

	public void PlaySfx_Click() {
		AudioMgr.Instance.PlaySFX(snd_click);
	}

	public void BtnClick_Review() {
		PlaySfx_Click();

		// Stores -1 under the review key on every platform; the store page opens only on Android.
		PlayerPrefs.SetInt(AppDefine.constPlayerPrefsKey.Review, -1);
		if(Application.platform == RuntimePlatform.Android) {
			Application.OpenURL("market://details?id=com.obberex.fill.maze.color.cube.puzzle");
		}
	}

	public void BtnClick_Restart() {
		PlaySfx_Click();

		// The restart event is logged only when the level panel is closed, tagged by whether the
		// result panel is showing.
		if(!Obj_PanLevel.activeSelf) {
			if(Obj_PanResult.activeSelf) {
				Instance.LogEvent("Click_Level_ReStart", "Type", "Result", "Level", NowLevel, "PlayTime", TimeLevelPlay);
			} else {
				Instance.LogEvent("Click_Level_ReStart", "Type", "Playing", "Level", NowLevel, "PlayTime", TimeLevelPlay);
			}
		}

		// Stops input and the clear check before LoadGame rebuilds the maze.
		isLoadGame = false;
		Obj_PanResult.SetActive(false);
		Obj_PanLevel.SetActive(false);

		StartCoroutine(LoadGame());
	}

	public void BtnClick_Next() {
		PlaySfx_Click();

		isLoadGame = false;
		// At MaxLevel the level stays the same, so Next replays the last level.
		if(NowLevel < MaxLevel) {
			NowLevel += 1;
		}
		StartCoroutine(LoadGame());
	}

	/// <summary>
	/// Compares the mission character for the current star total with the stored one. If it
	/// changed, the old character has just been earned: the gauge fills and the popup shows it.
	/// Otherwise the gauge shows progress within the current range.
	/// </summary>
	public void CheckUnlockStarChr() {
		string _missionChrId = "";

		int totalStar = TotalUserStarCount();
		for(int i = 0, cnt = List_MissionChr.Count; i < cnt; i++) {
			if(totalStar >= List_MissionChr[i].startStar && totalStar < List_MissionChr[i].needStar) {
				_missionChrId = List_MissionChr[i].chrId;
				break;
			}
		}

		if(!nowMissionChrID.Equals(_missionChrId)) {
			img_unlockGauge.DOKill(false);
			img_unlockGauge.DOFillAmount(1f, 0.2f);
			img_missionChr.transform.DOScale(1.2f, 1f).SetLoops(-1, LoopType.Yoyo);
			lbl_leftStar.text = "Left Star 0";

			// Uses the ID from before the update, which is the character whose needStar was just
			// reached.
			ChrGetPop.ShowGetChr(nowMissionChrID);

			nowMissionChrID = _missionChrId;
			
		} else if(!string.IsNullOrEmpty(nowMissionChrID)) {
			// With every character unlocked the ID is empty and the gauge stays as it is.
			if(img_unlockGauge.fillAmount >= 1f) {
				// A full gauge left over from an unlock is reset before new progress is shown.
				img_unlockGauge.fillAmount = 0f;
			}

			if(totalStar > Dic_ChrInfo[nowMissionChrID].startStar) {
				// Fraction of the current range; for startStar 10, needStar 30 and 16 stars, that
				// gives 6/20 = 0.3 with 14 stars left.
				float _amount = (float)(totalStar - Dic_ChrInfo[nowMissionChrID].startStar) / (Dic_ChrInfo[nowMissionChrID].needStar - Dic_ChrInfo[nowMissionChrID].startStar);

				// Animates only when the value changed, killing any running fill tween first.
				if(img_unlockGauge.fillAmount != _amount) {
					img_unlockGauge.DOKill(false);
					img_unlockGauge.DOFillAmount(_amount, 0.2f);
					lbl_leftStar.text = string.Format("Left Star {0}", Dic_ChrInfo[nowMissionChrID].needStar - totalStar);
				}
			} else {
				// At or below startStar the gauge is empty and shows the whole range as left.
				img_unlockGauge.fillAmount = 0f;
				lbl_leftStar.text = string.Format("Left Star {0}", Dic_ChrInfo[nowMissionChrID].needStar - Dic_ChrInfo[nowMissionChrID].startStar);
			}
		}
	}

	public void ChangeMissionChrSprite() {
		// Stops the looping pulse started on unlock and restores scale before the sprite changes.
		img_missionChr.transform.DOKill(false);
		img_missionChr.transform.localScale = Vector3.one;

		img_missionChr.sprite = spriteLoader.GetSprite(nowMissionChrID);
	}

	/// <summary>
	/// 조작 캐릭터 교체..
	/// </summary>
	/// <param name="_chrID"></param>
	public void ChangeSelectChr(string _chrID) {
		// Only records and saves the choice; the swap happens in LoadGame or
		// ReloadChr_InGameStandNow.
		UserData.SelectChrID = _chrID;
		SaveUserData();
	}

	public void ReloadChr_InGameStandNow() {
		// Skipped while the result panel is open.
		if(Obj_PanResult.activeSelf) {
			return;
		}

		// Keeps the old character's position so that the new one appears on the same cell.
		Vector3 nowPos = PlayerCtr.transform.position;

		SetPlayerChr();
		PlayerCtr.transform.position = nowPos;

		if(PlayerCtr.Spr_Pat != null) {
			NowMazeCtr.Render_Pat.sprite = PlayerCtr.Spr_Pat;
			NowMazeCtr.Render_Pat.gameObject.SetActive(true);
		} else {
			NowMazeCtr.Render_Pat.gameObject.SetActive(false);
		}

		// Re-skins every tile and recolours the passed ones with the new character's pass colour,
		// keeping progress.
		for(int i = 0, cnt = List_TileBounds.Count; i < cnt; i++) {
			List_TileBounds[i].SetCubeSprite(PlayerCtr.Spr_Cube);
			if(List_TileBounds[i].isPassTile) {
				List_TileBounds[i].SetPassTile(PlayerCtr.Cor_PassTile);
			}
		}
	}

	/// <summary>
	/// 유저가 가지고 있는 모든 별의 개수를 리턴합니다.
	/// </summary>
	/// <returns></returns>
	public int TotalUserStarCount() {
		int totalStar = 0;
		for(int i = 0, cnt = UserData.List_StageStar.Count; i < cnt; i++) {
			totalStar += UserData.List_StageStar[i];
		}
		return totalStar;
	}

	/// <summary>
	/// 유저가 게임을 플레이 한 시간. (초)
	/// </summary>
	public long TotalUserPlayTime() {
		// Sums the clear times and drops the fraction when casting to long.
		float totalTime = 0f;
		for(int i = 0, cnt = UserData.List_ClearTime.Count; i < cnt; i++) {
			totalTime += UserData.List_ClearTime[i];
		}
		return (long)(totalTime);
	}


	// 유저 캐릭터 데이터 저장
	public void SaveUserData() {
		// Writes the whole UserData object to the binary file that Start reads back.
		AppUtil.SaveBinaryFile(UserData, "UGD");
	}


	/// <summary>
	/// Reuses the first pooled child whose name starts with the ID; otherwise it instantiates
	/// "chr/&lt;id&gt;" from Resources.
	/// </summary>
	Ctr_Chr GetPoolChr(string _chrID) {
		Ctr_Chr findCtr = null;
		if(Trans_PoolChr.childCount > 0) {
			for(int i = 0; i < Trans_PoolChr.childCount; i++) {
				if(Trans_PoolChr.GetChild(i).name.StartsWith(_chrID)) {
					findCtr = Trans_PoolChr.GetChild(i).GetComponent<Ctr_Chr>();
					break;
				}
			}
		}
		if(findCtr == null) {
			findCtr = (Instantiate(Resources.Load(string.Format("chr/{0}", _chrID))) as GameObject).GetComponent<Ctr_Chr>();
		}
		return findCtr;
	}

	Ctr_Block GetPoolTile() {
		Ctr_Block findTile = null;
		if(Trans_PoolTile.childCount > 0) {
			// Takes the first idle tile; an empty pool falls through to instantiating prf_tile.
			findTile = Trans_PoolTile.GetChild(0).GetComponent<Ctr_Block>();
		}

		if(findTile == null) {
			findTile = Instantiate(prf_tile).GetComponent<Ctr_Block>();
		}
		return findTile;
	}





	// AOS Direct Native..
	static AndroidJavaObject AOSUnityActivity = null;
	static AndroidJavaObject AOS_Vibrator = null;

	void InitAosNative() {
		if (Application.platform == RuntimePlatform.Android)
		{
			// Android only; on other platforms AOS_Vibrator stays null and the Android branches
			// below are never taken.
			StartCoroutine(LoadAosNative());
		}
	}

	IEnumerator LoadAosNative() {
		AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AOSUnityActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

		// Waits frame by frame until the activity reference is set before requesting the vibrator
		// service.
		while (AOSUnityActivity == null) {
			yield return null;
		}
		AOS_Vibrator = AOSUnityActivity.Call<AndroidJavaObject>("getSystemService", "vibrator");
	}

	public bool useVibrator = true;
	public void Vibrate(long _milliSec = 100L) {
		if(!useVibrator) return;
		if (Application.platform == RuntimePlatform.Android)
		{
			// Android durations below 100 ms are raised to 100; iOS ignores the duration.
			if(_milliSec < 100L) _milliSec = 100L;
			AOS_Vibrator.Call("vibrate", _milliSec);
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Handheld.Vibrate();
		}
	}

	public void VibratePattern(long[] _pattern, int _repeat) {
		if(!useVibrator) return;
		if (Application.platform == RuntimePlatform.Android)
		{
			// Passes the pattern array and repeat index to the Android vibrator's vibrate call;
			// iOS gets a single default vibration.
			AOS_Vibrator.Call("vibrate", _pattern, _repeat);
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Handheld.Vibrate();
		}
	}

	public void VibrateCancel() {
		if (Application.platform == RuntimePlatform.Android)
		{
			AOS_Vibrator.Call("cancel");
		}
	}






	void LoadSDK() {
		// The helper coroutine starts only from the init callback, so everything in LoadHelper
		// runs after the helper is initialised.
		GOS_AppHelper.Instance.InitHelper("YOUR_APP_KEY", () => {
			StartCoroutine(LoadHelper());
		});
	}

	IEnumerator LoadHelper() {
		GOS_AppHelper.Instance.AppsFlyer_SendInfo("YOUR_APPSFLYER_DEV_KEY", "YOUR_APPLE_APP_ID",  "com.obberex.cut.io.keep.tail.cube.line.snake.slither.chase.go");

		// 사전 광고, 구글 퍼블레이스, 파이어베이스 Analytics & fb 등 초기화..
		GOS_AppHelper.Instance.FA_Init();
		GOS_AppHelper.Instance.FB_Init();
		if(Application.platform == RuntimePlatform.IPhonePlayer) {
			GOS_AppHelper.Instance.Init_LocalPushUse();
		}

		// Fixed waits space out the SDK steps: 1 second before ads, 1 more before cancelling
		// pushes, and 3 for IAP.
		yield return new WaitForSeconds(1f);

		// 광고 통계 & init..
		init_ads();

		yield return new WaitForSeconds(1f);

		GOS_AppHelper.Instance.LocalPushCalcelAll();

		// First Open
		if(isNRU) {
			LogEventAF("first_open");
		}

		GotNoAds = PlayerPrefs.GetInt(AppDefine.constPlayerPrefsKey.NoAdsGot, 0) == 1;
		// The banner is shown only to returning users without no-ads; a no-ads owner also loses
		// the purchase button.
		if(!GotNoAds && !isNRU) {
			GOS_AppHelper.Instance.bannerView.Show();
		} else {
			if(GotNoAds) {
				Obj_NoAdsBtn.SetActive(false);
			}
		}

		Dictionary<string, bool> dic_nonPc = new Dictionary<string, bool>();

		if(Application.platform == RuntimePlatform.Android) {
			// Each platform has its own non-consumable no-ads product, both sharing the
			// "fillthemaze.noads" prefix used in the checks below.
			dic_nonPc.Add("fillthemaze.noads.aos", false);
		} else {
			dic_nonPc.Add("fillthemaze.noads.ios", false);
		}

		// Check_UnFinishedPurchase is the callback for purchases left pending from earlier
		// sessions.
		GOS_AppHelper.Instance.IAP_Init(dic_nonPc, Check_UnFinishedPurchase);

		yield return new WaitForSeconds(3f);	// IAP

		if(isNRU) {
			LogEventAF("first_lobby");
			LogEvent("Check_Account", "Account", "NRU");
		} else {
			LogEvent("Check_Account", "Account", "RU");
		}

		// CheckGotItems then re-derives GotNoAds from owned items and overwrites the stored flag.
		CheckAppConfig_N_GotItem();

		// 로그인을 하지 않았지만, 런쳐에서 자동으로 로그인을 진행.. 자동 로그인 언로그..
		if(PlayerPrefs.GetInt(AppDefine.constPlayerPrefsKey.LoginPlatform, 0) == 1) {
			// Runs only when the stored login-platform flag is 1.
			GOS_AppHelper.Instance.Init_GPGS_AGC(null);
		}

		GOS_AppHelper.Instance.FA_SetUserId(ev_uuid);
		GOS_AppHelper.Instance.FA_SetUserProperty("LANG", Application.systemLanguage.ToString());
	}

	void CheckAppConfig_N_GotItem() {
		StartCoroutine(CheckGotItems());
	}

	/// <summary>
	/// 2019.01.17 결재에서 처리 프로세스가 끝나지 않는 이슈를 방어.
	/// 결재 처리가 승인 된 것은 종료 처리를 해도 결재 취소가 되지 않음을 확인 하였음만 아랫 기능을 수행..
	/// </summary>
	/// <param name="_ckResult"></param>
	/// <param name="_UnFinish"></param>
	void Check_UnFinishedPurchase(GOS_AppHelper.PurchaseResult _ckResult, UnityEngine.Purchasing.Product _UnFinish) {
		// Finishes a pending successful purchase; a no-ads product also reports the purchase
		// amount and unlocks no-ads at once.
		if(_ckResult == GOS_AppHelper.PurchaseResult.Success && _UnFinish != null)
		{
			string purchaseProductID = _UnFinish.definition.id;

			GOS_AppHelper.Instance.IAP_FinishPurchase(purchaseProductID);

			if(purchaseProductID.StartsWith("fillthemaze.noads")) {
				AppUtil.SendEventPurchase("2.99");
				BuyNoAdsComplete_Invoke();
			}
		}
	}

	/// <summary>
	/// Same handling as pending purchases, but without the purchase report.
	/// </summary>
	void Check_RestoreIOSPurchase(GOS_AppHelper.PurchaseResult _ckResult, UnityEngine.Purchasing.Product _Restore) {
		if(_ckResult == GOS_AppHelper.PurchaseResult.Success && _Restore != null)
		{
			string purchaseProductID = _Restore.definition.id;

			GOS_AppHelper.Instance.IAP_FinishPurchase(purchaseProductID);

			if(purchaseProductID.StartsWith("fillthemaze.noads")) {
				BuyNoAdsComplete_Invoke();
			}
		}
	}

	public void RestoreNoAds() {
		// Restore is requested only on iOS and only while no-ads is not stored as owned.
		if(Application.platform == RuntimePlatform.IPhonePlayer && PlayerPrefs.GetInt(AppDefine.constPlayerPrefsKey.NoAdsGot, 0) == 0) {
			GOS_AppHelper.Instance.IAP_RestorePurchase(Check_RestoreIOSPurchase);
		}
	}

	IEnumerator CheckGotItems() {
		// Polls every frame until the helper reports that initialisation is complete.
		while(!GOS_AppHelper.Instance.IsInitialized()) {
			yield return null;
		}
		yield return new WaitForSeconds(0.1f);

		bool checkNoAds = false;

		// Any owned item with the no-ads prefix sets the flag; the loop does not stop on the first
		// match.
		if( GOS_AppHelper.Instance.Got_NonConsumItemList.Count > 0 ) {
			for(int i = 0; i < GOS_AppHelper.Instance.Got_NonConsumItemList.Count; i++) {
				if(GOS_AppHelper.Instance.Got_NonConsumItemList[i].StartsWith("fillthemaze.noads")) {
					checkNoAds = true;
				}
			}
		}


		// Owned items decide the flag, so a stored 1 turns back to 0 when no no-ads item is
		// listed.
		GotNoAds = checkNoAds;

		if(!GotNoAds) {
			SetVisible_BannerAds(true);
			Obj_NoAdsBtn.SetActive(true);
			PlayerPrefs.SetInt(AppDefine.constPlayerPrefsKey.NoAdsGot, 0);
		} else {
			SetVisible_BannerAds(false);
			Obj_NoAdsBtn.SetActive(false);
			PlayerPrefs.SetInt(AppDefine.constPlayerPrefsKey.NoAdsGot, 1);
		}
	}

	void init_ads() {
		GoogleMobileAds.Api.Mediation.AppLovin.AppLovin.Initialize();

		GOS_AppHelper.Instance.Init_AdMobRewardAds("YOUR_ADMOB_REWARD_UNIT_ID_ANDROID", "YOUR_ADMOB_REWARD_UNIT_ID_IOS");
		GOS_AppHelper.Instance.Init_AdMobInterstitialAds("YOUR_ADMOB_INTERSTITIAL_UNIT_ID_ANDROID", "YOUR_ADMOB_INTERSTITIAL_UNIT_ID_IOS");
		GOS_AppHelper.Instance.Init_AdMobBannerAds("YOUR_ADMOB_BANNER_UNIT_ID_ANDROID", "YOUR_ADMOB_BANNER_UNIT_ID_IOS", GoogleMobileAds.Api.AdSize.SmartBanner, GoogleMobileAds.Api.AdPosition.Bottom);
	}

	public bool GotNoAds;

	/// <summary>
	/// 인터 스티셜 광고 가능 여부 .
	/// 게임 플레이 수 판단.
	/// 일시적인 인터넷 문제로 불러오지 못했다 마는 경우,
	/// 그 전체 상황을 방지 하기 위해 그 플래그를 체크..
	/// 별이 30개 이하 인 경우는 미표시.
	/// 
	/// 별 30 - 100 개 미만 플레이 3회 마다 1회
	/// 별 100 개 인 경우 - 매 플레이시 노출
	/// </summary>
	/// <returns><c>true</c>, if inter video was ised, <c>false</c> otherwise.</returns>
	/// 
	public int PlayCount_AfterInterAd = 0;
	int interAdviewCount = 3;
	public bool isAbleInterAds() {
		// Checks run in order: no-ads, cleared-stage count, plays since the last ad, a one-time
		// skip flag, then the helper's ready flag.
		if(GotNoAds) return false;

		// Counts entries in List_StageStar, not star totals; fewer than 30 never shows an ad.
		if(UserData.List_StageStar.Count < 30) {	// 별이 30개 미만.
			return false;
		}

		// 별 30 - 100 개 미만 플레이 3회 마다 1회
		// 별 100 개 인 경우 - 매 플레이시 노출
		if(UserData.List_StageStar.Count < 100 && PlayCount_AfterInterAd < (interAdviewCount + 2)) {
			return false;
		}

		if(PlayCount_AfterInterAd < interAdviewCount) {
			return false;
		}

		// The flag starts true, so the first check that passes everything else is consumed here
		// and returns false.
		if(isWatchAdsInGame) {
			isWatchAdsInGame = false;
			return false;
		}
		return GOS_AppHelper.Instance.isViewInterAdsAble;
	}

	public bool isDailyGift = false;

	public void BuyNoAds() {
		string ProductID	= "fillthemaze.noads";
		if(Application.platform == RuntimePlatform.Android) {
			ProductID	= "fillthemaze.noads.aos";
		} else {
			ProductID	= "fillthemaze.noads.ios";
		}

		// Every non-success result logs the same "N" event; success finishes the purchase, reports
		// it and unlocks no-ads after 0.5 seconds.
		GOS_AppHelper.Instance.IAP_BuyProductID(ProductID, (GOS_AppHelper.PurchaseResult _iapResult, UnityEngine.Purchasing.Product _data) => {
			if(_iapResult == GOS_AppHelper.PurchaseResult.Success) { 
				// Buy 성공..
				string purchaseProductID = _data.definition.id;

				GOS_AppHelper.Instance.IAP_FinishPurchase(purchaseProductID);
				AppUtil.SendEventPurchase("2.99");

				LogEvent("Purchase_Success", "Success", "Y");
				LogEventAF("noads_purchase");
				Invoke("BuyNoAdsComplete_Invoke", 0.5f);
				
			} else if( _iapResult == GOS_AppHelper.PurchaseResult.Cancel ) {		// 사용자 캔슬..
				LogEvent("Purchase_Success", "Success", "N");
			} else if( _iapResult == GOS_AppHelper.PurchaseResult.Failed ) {		// 구매 실패..
				LogEvent("Purchase_Success", "Success", "N");
			} else if( _iapResult == GOS_AppHelper.PurchaseResult.SignatureInvalid ) {		// 구매 실패..
				LogEvent("Purchase_Success", "Success", "N");
			} else if( _iapResult == GOS_AppHelper.PurchaseResult.NotInitialized ) {			// 초기화 되지 않음..
				LogEvent("Purchase_Success", "Success", "N");
			}
		});
	}

	void BuyNoAdsComplete_Invoke() {
		// Persists ownership, hides the banner and removes the purchase button.
		GotNoAds = true;
		PlayerPrefs.SetInt(AppDefine.constPlayerPrefsKey.NoAdsGot, 1);
		SetVisible_BannerAds(false);
		Obj_NoAdsBtn.SetActive(false);
	}

	public void SetVisible_BannerAds(bool _visible) {
		// With no-ads owned, any request to show the banner becomes a hide.
		if(GotNoAds) {
			if(_visible) {
				_visible = false;
			}
		}
		GOS_AppHelper.Instance.SetVisibleBannerAds(_visible);
	}

	void OnApplicationPause(bool _pause) {
		// Pushes are scheduled when the app pauses and cancelled on resume, where the install-day
		// count is also refreshed.
		if(_pause) {
			CheckLocalPushSend();
		} else {
			GOS_AppHelper.Instance.LocalPushCalcelAll();
			dayFromInstall = (int)(System.DateTime.Today - System.DateTime.Parse (PlayerPrefs.GetString (AppDefine.constPlayerPrefsKey.InstallDate))).TotalDays;
		}
	}

	public void CheckLocalPushSend() {
		long afterSec = 15;
		// Schedules seven pushes at 18:00 on each of the next seven days: i = 1 gives 42 hours
		// after today's midnight, and afterSec is the number of seconds from now until then.
		for(int i = 1; i < 8; i++) {
			int _setHours = 18 + i * 24;
			afterSec = (long)(System.DateTime.Today.AddHours(_setHours) - System.DateTime.Now).TotalSeconds;
			GOS_AppHelper.Instance.LocalPushSend(afterSec, _setHours, "Let's Fill The Maze!", "");
		}
	}

	public void LogEvent(string _ev) {
		// Each overload sends the same event to both analytics paths, always with userID and Day
		// added.
		Firebase.Analytics.Parameter[] param = { new Firebase.Analytics.Parameter("userID", ev_uuid), new Firebase.Analytics.Parameter("Day", dayFromInstall)};
		GOS_AppHelper.Instance.FA_LogEvent(_ev, param);

		sendFB_EvDic.Clear();
		sendFB_EvDic.Add("userID", ev_uuid);
		sendFB_EvDic.Add("Day", dayFromInstall);
		GOS_AppHelper.Instance.FB_LogEvent(_ev, sendFB_EvDic);
	}

	public void LogEvent(string _ev, string _key, string _val) {
		// Spaces in the key become underscores for Firebase; the FB dictionary keeps the original
		// key.
		string _keyWs = _key.Replace(" ", "_");
		Firebase.Analytics.Parameter[] param = new Firebase.Analytics.Parameter[] { new Firebase.Analytics.Parameter("userID", ev_uuid), new Firebase.Analytics.Parameter("Day", dayFromInstall), new Firebase.Analytics.Parameter(_keyWs, _val) };
		GOS_AppHelper.Instance.FA_LogEvent(_ev, param);

		sendFB_EvDic.Clear();
		sendFB_EvDic.Add("userID", ev_uuid);
		sendFB_EvDic.Add("Day", dayFromInstall);
		sendFB_EvDic.Add(_key, _val);
		GOS_AppHelper.Instance.FB_LogEvent(_ev, sendFB_EvDic);
	}

	public void LogEvent(string _ev, params object[] _params) {
		// Expects alternating key and value pairs; an empty or odd-length list drops the event
		// silently.
		if(_params.Length == 0 || _params.Length % 2 != 0) {
			return;
		}

		sendFB_EvDic.Clear();
		sendFB_EvDic.Add("userID", ev_uuid);
		sendFB_EvDic.Add("Day", dayFromInstall);
		// Two slots for userID and Day plus one per pair; ("Level", 3, "ChrID", "a") gives 4.
		Firebase.Analytics.Parameter[] _prm = new Firebase.Analytics.Parameter[_params.Length / 2 + 2];
		_prm[0] = new Firebase.Analytics.Parameter("userID", ev_uuid);
		_prm[1] = new Firebase.Analytics.Parameter("Day", dayFromInstall);

		int cnt = 2;
		for(int i = 0; i < _params.Length; i += 2) {
			string _key = _params[i].ToString();
			string _keyWs = _key.Replace(" ", "_");
			if(_params[i].GetType().Equals(typeof(string))) {
				sendFB_EvDic.Add(_keyWs, _params[i + 1]);
			} else {
				sendFB_EvDic.Add(_keyWs, _params[i + 1]);
			}

			// Matches the exact runtime type to pick the Parameter overload; any other type is
			// sent as its string form.
			if(_params[i + 1].GetType().Equals(typeof(string))) {
				_prm[cnt] = new Firebase.Analytics.Parameter(_keyWs, (string)_params[i + 1]);
			} else if(_params[i + 1].GetType().Equals(typeof(int))) {
				_prm[cnt] = new Firebase.Analytics.Parameter(_keyWs, (int)_params[i + 1]);
			} else if(_params[i + 1].GetType().Equals(typeof(long))) {
				_prm[cnt] = new Firebase.Analytics.Parameter(_keyWs, (long)_params[i + 1]);
			} else if(_params[i + 1].GetType().Equals(typeof(float))) {
				_prm[cnt] = new Firebase.Analytics.Parameter(_keyWs, (float)_params[i + 1]);
			} else if(_params[i + 1].GetType().Equals(typeof(double))) {
				_prm[cnt] = new Firebase.Analytics.Parameter(_keyWs, (double)_params[i + 1]);
			} else {
				_prm[cnt] = new Firebase.Analytics.Parameter(_keyWs, _params[i + 1].ToString());
			}
			cnt++;
		}
		GOS_AppHelper.Instance.FA_LogEvent(_ev, _prm);
		GOS_AppHelper.Instance.FB_LogEvent(_ev, sendFB_EvDic);
	}

	/// <summary>
	/// Shared by every LogEvent overload and cleared at the start of each, so calls must not
	/// overlap.
	/// </summary>
	Dictionary<string, object> sendFB_EvDic = new Dictionary<string, object>();

	Dictionary<string, string> afSendEv = new Dictionary<string, string>();
	public void LogEventAF(string _ev) {
		// 이벤트.. Appsflyer
		afSendEv.Clear();
		AppsFlyer.trackRichEvent(_ev, afSendEv);
	}

	public System.DateTime DateTime_LastRewardAdsView = System.DateTime.MinValue;
	public bool isWatchAdsInGame = true;
	public void ClearGameData() {
		// Shows the loading cover, then deletes all PlayerPrefs and the save file; the in-memory
		// UserData and fields stay as they are.
		SetVisibleLoading(true);

		PlayerPrefs.DeleteAll ();
		AppUtil.DeleteBinaryFile ("UGD");

		Debug.Log("Clear Game Data!");
	}

	public void SetVisibleLoading(bool _view) {
		Obj_LoadGame.SetActive(_view);
	}
}
