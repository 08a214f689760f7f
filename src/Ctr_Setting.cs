/*
 * Shows and applies the settings panel: sound, vibration, an iOS-only restore button, and entry
 * points to achievements and leaderboards. Sound and vibration each persist as a PlayerPrefs int
 * where 0 means on. Every change writes the pref, updates the live flag on AudioMgr or the
 * manager, and toggles the paired objects the same way InitView does. The achievement and
 * leaderboard buttons sign in on demand and, on Android, submit current scores before opening the
 * platform UI.
 */
using UnityEngine;

public class Ctr_Setting : MonoBehaviour
{
    [SerializeField]
    private GameObject Obj_SoundOff;
    [SerializeField]
    private GameObject Obj_SoundOn;
    [SerializeField]
    private GameObject Obj_VibeOn;
    [SerializeField]
    private GameObject Obj_VibeOff;
    [SerializeField]
    private GameObject Obj_Restore;         // 복원 버튼, ios 전용


    /// <summary>
    /// Keeps InitView from running twice on the first activation, when OnEnable fires before Start.
    /// </summary>
    private bool isStart = false;

    private void OnEnable()
    {
        if (isStart)
        {
            InitView();
        }
    }

    void Start()
    {
        InitView();

        isStart = true;
    }


    private void InitView()
    {
        // A MuteSFX of 0, the default, means sound is on and shows Obj_SoundOff; any other value
        // shows Obj_SoundOn instead.
        if (PlayerPrefs.GetInt(AppDefine.constPlayerPrefsKey.MuteSFX, 0) == 0)
        {
            Obj_SoundOff.SetActive(true);
            Obj_SoundOn.SetActive(false);
        }
        else
        {
            Obj_SoundOff.SetActive(false);
            Obj_SoundOn.SetActive(true);
        }

        // Vibrator uses the same scheme: 0, the default, means vibration is on.
        if (PlayerPrefs.GetInt(AppDefine.constPlayerPrefsKey.Vibrator, 0) == 0)
        {
            Obj_VibeOff.SetActive(true);
            Obj_VibeOn.SetActive(false);
        }
        else
        {
            Obj_VibeOff.SetActive(false);
            Obj_VibeOn.SetActive(true);
        }


        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Obj_Restore.SetActive(true);
        }
        else
        {
            Obj_Restore.SetActive(false);
        }
    }

    /// <summary>
    /// Passing true stores 0 and unmutes, matching what InitView shows for 0; passing false stores
    /// 1 and mutes.
    /// </summary>
    public void BtnClick_Sound(bool _on)
    {
        if (_on)
        {
            PlayerPrefs.SetInt(AppDefine.constPlayerPrefsKey.MuteSFX, 0);
            AudioMgr.Instance.MuteSFX = false;
            Obj_SoundOff.SetActive(true);
            Obj_SoundOn.SetActive(false);
        }
        else
        {
            PlayerPrefs.SetInt(AppDefine.constPlayerPrefsKey.MuteSFX, 1);
            AudioMgr.Instance.MuteSFX = true;
            Obj_SoundOff.SetActive(false);
            Obj_SoundOn.SetActive(true);
        }
    }

    /// <summary>
    /// Same scheme as BtnClick_Sound, except it sets useVibrator on the manager instead of the
    /// AudioMgr flag.
    /// </summary>
    public void BtnClick_Vibe(bool _on)
    {
        if (_on)
        {
            PlayerPrefs.SetInt(AppDefine.constPlayerPrefsKey.Vibrator, 0);
            Mgr_InGameMaze.Instance.useVibrator = true;
            Obj_VibeOff.SetActive(true);
            Obj_VibeOn.SetActive(false);
        }
        else
        {
            PlayerPrefs.SetInt(AppDefine.constPlayerPrefsKey.Vibrator, 1);
            Mgr_InGameMaze.Instance.useVibrator = false;
            Obj_VibeOff.SetActive(false);
            Obj_VibeOn.SetActive(true);
        }
    }

    public void BtnClick_Acheive()
    {
        // Off mobile platforms this button clears all PlayerPrefs and the UGD binary file instead
        // of opening achievements.
        if (!Application.isMobilePlatform)
        {   // 에디터에서 데이터 지움

            PlayerPrefs.DeleteAll();
            AppUtil.DeleteBinaryFile("UGD");
            return;
        }
        else
        {
            if (!GOS_AppHelper.Instance.isLoginGPGS_AGC)
            {
                // Signs in first, and only on success records LoginPlatform as 1, pushes current
                // scores on Android and opens the achievement UI; a failed sign-in does nothing
                // further.
                GOS_AppHelper.Instance.Init_GPGS_AGC((_result) =>
                {
                    if (_result)
                    {
                        PlayerPrefs.SetInt(AppDefine.constPlayerPrefsKey.LoginPlatform, 1);

                        if (Application.platform == RuntimePlatform.Android)
                        {
                            GOS_AppHelper.Instance.GPGS_AGC_SendLeaderboardScore(Mgr_InGameMaze.Instance.TotalUserPlayTime(), "LEADERBOARD_TIME_ID");
                            GOS_AppHelper.Instance.GPGS_AGC_SendLeaderboardScore(Mgr_InGameMaze.Instance.TotalUserStarCount(), "LEADERBOARD_STAGE_ID");
                        }

                        GOS_AppHelper.Instance.GPGS_AGC_ShowAchievementUI();
                    }
                });
            }
            else
            {
                GOS_AppHelper.Instance.GPGS_AGC_ShowAchievementUI();
            }
        }
    }

    public void BtnClick_LeaderBoard()
    {
        // Same sign-in flow as the achievements button, but with no non-mobile branch, and it ends
        // in the leaderboard UI.
        if (!GOS_AppHelper.Instance.isLoginGPGS_AGC)
        {
            GOS_AppHelper.Instance.Init_GPGS_AGC((_result) =>
            {
                if (_result)
                {
                    PlayerPrefs.SetInt(AppDefine.constPlayerPrefsKey.LoginPlatform, 1);

                    if (Application.platform == RuntimePlatform.Android)
                    {
                        GOS_AppHelper.Instance.GPGS_AGC_SendLeaderboardScore(Mgr_InGameMaze.Instance.TotalUserPlayTime(), "LEADERBOARD_TIME_ID");
                        GOS_AppHelper.Instance.GPGS_AGC_SendLeaderboardScore(Mgr_InGameMaze.Instance.TotalUserStarCount(), "LEADERBOARD_STAGE_ID");
                    }

                    GOS_AppHelper.Instance.GPGS_AGC_ShowLeaderboardUI("");
                }
            });
        }
        else
        {
            GOS_AppHelper.Instance.GPGS_AGC_ShowLeaderboardUI("");
        }
    }
}
