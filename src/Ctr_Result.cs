/*
 * Plays the level-clear result sequence each time the panel is enabled. A coroutine grades the
 * clear as one to three stars by comparing play time with a limit derived from map size and level.
 * It records a first clear or an improved replay in user data and reports to the game-services
 * platform. It then animates the grade, the earned stars and the newly gained stars flying to the
 * top star gauge. Afterwards it checks character unlocks, shows the top UI and the continue
 * button, counts the play, and decides on the review popup, the banner and an interstitial ad.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Ctr_Result : MonoBehaviour
{
    [SerializeField]
    private GameObject Obj_PanStarLine;
    [SerializeField]
    private GameObject Obj_StarIn1;
    [SerializeField]
    private GameObject Obj_StarIn2;
    [SerializeField]
    private GameObject Obj_StarIn3;

    [SerializeField]
    private GameObject Obj_ResultGood;
    [SerializeField]
    private GameObject Obj_ResultGreat;
    [SerializeField]
    private GameObject Obj_ResultFantastic;

    [SerializeField]
    private GameObject Obj_BtnContinue;
    [SerializeField]
    private GameObject Obj_PtcFire;

    // 리뷰 팝업
    [SerializeField]
    private GameObject Pan_Review;

    // clear level
    [SerializeField]
    private RectTransform RectTrans_ClearLevel;


    [SerializeField]
    private Transform Tr_StarGet1;        // 별 들어감 이펙트
    [SerializeField]
    private Transform Tr_StarGet2;        // 별 들어감 이펙트
    [SerializeField]
    private Transform Tr_StarGet3;        // 별 들어감 이펙트

    [SerializeField]
    private Text lbl_clearLevel;

    /// <summary>
    /// Keeps InitView from running twice on the first activation, when OnEnable fires before Start.
    /// </summary>
    private bool isStart = false;
    [SerializeField]
    private AudioClip snd_StarIn;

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

    /// <summary>
    /// Every piece is hidden first so each run of the sequence starts from a blank panel.
    /// </summary>
    private void InitView()
    {
        Obj_PanStarLine.SetActive(false);
        Obj_StarIn1.SetActive(false);
        Obj_StarIn2.SetActive(false);
        Obj_StarIn3.SetActive(false);
        Obj_ResultGood.SetActive(false);
        Obj_ResultGreat.SetActive(false);
        Obj_ResultFantastic.SetActive(false);
        Obj_PtcFire.SetActive(false);
        Obj_BtnContinue.SetActive(false);
        RectTrans_ClearLevel.gameObject.SetActive(false);

        StartCoroutine(ShowResult());
    }

    private IEnumerator ShowResult()
    {
        lbl_clearLevel.text = string.Format("Clear Level {0}", Mgr_InGameMaze.Instance.NowLevel);

        // The 3-star limit in seconds is MapSize.x + MapSize.y, plus 20 for levels 1 to 4 and 10
        // for levels 5 to 9; e.g. a 6 by 8 map on level 7 gives 24.
        float limitTime = Mgr_InGameMaze.Instance.NowMazeCtr.MapSize.x + Mgr_InGameMaze.Instance.NowMazeCtr.MapSize.y;
        if (Mgr_InGameMaze.Instance.NowLevel < 5)
        {// 초보일 경우 20초를 더 여유줌
            limitTime += 20f;
        }
        else if (Mgr_InGameMaze.Instance.NowLevel < 10)
        {// 초보일 경우 10초를 더 여유줌
            limitTime += 10f;
        }

        // Times up to the limit earn 3 stars, times up to 20 past it earn 2, and slower times earn
        // 1; with a limit of 24, a time of 20 gives 3, 40 gives 2 and 50 gives 1.
        int rankStar = 1;
        if (Mgr_InGameMaze.Instance.TimeLevelPlay <= limitTime)
        {
            rankStar = 3;
        }
        else if (Mgr_InGameMaze.Instance.TimeLevelPlay <= limitTime + 20f)
        {
            rankStar = 2;
        }

        // Stays 0 on a first clear; on a replay it holds the previously saved stars, which decides
        // which stars fly to the gauge below.
        int lastStar = 0;

        // List_StageStar has one entry per cleared level, indexed by NowLevel - 1, so a NowLevel
        // above its count is a first clear and is appended.
        if (Mgr_InGameMaze.Instance.NowLevel > Mgr_InGameMaze.Instance.UserData.List_StageStar.Count)
        {
            Mgr_InGameMaze.Instance.LogEvent("Level_Clear_" + Mgr_InGameMaze.Instance.NowLevel,
                                             "Type", "New",
                                             "Star", rankStar,
                                             "PlayTime", Mgr_InGameMaze.Instance.TimeLevelPlay);

            Mgr_InGameMaze.Instance.UserData.List_StageStar.Add(rankStar);
            Mgr_InGameMaze.Instance.UserData.List_ClearTime.Add(Mgr_InGameMaze.Instance.TimeLevelPlay);
            Mgr_InGameMaze.Instance.SaveUserData();
        }
        else
        {
            Mgr_InGameMaze.Instance.LogEvent("Level_Clear_" + Mgr_InGameMaze.Instance.NowLevel,
                                             "Type", "Again",
                                             "Star", rankStar,
                                             "PlayTime", Mgr_InGameMaze.Instance.TimeLevelPlay);

            lastStar = Mgr_InGameMaze.Instance.UserData.List_StageStar[Mgr_InGameMaze.Instance.NowLevel - 1];
            // A replay overwrites the stars and clear time only when it earns more stars, so a
            // faster run at the same star count is not saved.
            if (rankStar > lastStar)
            {
                Mgr_InGameMaze.Instance.UserData.List_StageStar[Mgr_InGameMaze.Instance.NowLevel - 1] = rankStar;
                Mgr_InGameMaze.Instance.UserData.List_ClearTime[Mgr_InGameMaze.Instance.NowLevel - 1] = Mgr_InGameMaze.Instance.TimeLevelPlay;
                Mgr_InGameMaze.Instance.SaveUserData();
            }
        }

        CheckGPGS_AGC();

        // 효과 가운데 출력
        if (rankStar > 2)
        {
            Obj_ResultFantastic.SetActive(true);
            Obj_PtcFire.SetActive(true);
            Mgr_InGameMaze.Instance.PlaySfx_ClearFire();
            // Only the 3-star grade adds the fire particles, the sound and this extra pause.
            yield return new WaitForSeconds(0.3f);
        }
        else if (rankStar > 1)
        {
            Obj_ResultGreat.SetActive(true);
        }
        else
        {
            Obj_ResultGood.SetActive(true);
        }
        yield return new WaitForSeconds(0.4f);

        RectTrans_ClearLevel.anchoredPosition = new Vector2(0, 50);
        RectTrans_ClearLevel.gameObject.SetActive(true);
        RectTrans_ClearLevel.DOAnchorPosY(-20, 0.2f);
        yield return new WaitForSeconds(0.5f);
        Obj_PanStarLine.SetActive(true);
        yield return new WaitForSeconds(0.2f);

        Obj_StarIn1.SetActive(true);
        AudioMgr.Instance.PlaySFX(snd_StarIn);
        yield return new WaitForSeconds(0.2f);

        if (rankStar > 1)
        {
            Obj_StarIn2.SetActive(true);
            AudioMgr.Instance.PlaySFX(snd_StarIn);
            yield return new WaitForSeconds(0.2f);
        }
        if (rankStar > 2)
        {
            Obj_StarIn3.SetActive(true);
            AudioMgr.Instance.PlaySFX(snd_StarIn);
            yield return new WaitForSeconds(0.2f);
        }

        yield return new WaitForSeconds(1f);
        // 별 올라감 연출
        if (lastStar == 0)
        {
            // Only newly earned stars fly to the gauge. Star 1 flies only on a first clear. Stars
            // 2 and 3 fly when the grade reaches them and the saved count was below them, e.g. a
            // saved 1 improved to 3 sends stars 2 and 3.
            Tr_StarGet1.localScale = Vector3.one;
            Tr_StarGet1.position = Obj_StarIn1.transform.position;
            Tr_StarGet1.gameObject.SetActive(true);
            // Each flyer restarts at full scale on its star, then shrinks to 0.2 over 0.8 seconds
            // while moving to the gauge over 1 second. On arrival it hides itself and pops the
            // gauge star to 1.5, then back to 1 in 0.1 seconds.
            Tr_StarGet1.DOScale(0.2f, 0.8f);

            Tr_StarGet1.DOMove(Mgr_InGameMaze.Instance.Trans_StarGaugeStar.position, 1f).OnComplete(() =>
            {
                Tr_StarGet1.gameObject.SetActive(false);
                Mgr_InGameMaze.Instance.Trans_StarGaugeStar.localScale = Vector3.one * 1.5f;
                Mgr_InGameMaze.Instance.Trans_StarGaugeStar.DOScale(1f, 0.1f);
            });

            // The 0.2 second gaps stagger the flyers while their tweens keep running.
            yield return new WaitForSeconds(0.2f);
        }

        if (rankStar > 1 && lastStar < 2)
        {
            Tr_StarGet2.localScale = Vector3.one;
            Tr_StarGet2.position = Obj_StarIn2.transform.position;
            Tr_StarGet2.gameObject.SetActive(true);
            Tr_StarGet2.DOScale(0.2f, 0.8f);

            Tr_StarGet2.DOMove(Mgr_InGameMaze.Instance.Trans_StarGaugeStar.position, 1f).OnComplete(() =>
            {
                Tr_StarGet2.gameObject.SetActive(false);
                Mgr_InGameMaze.Instance.Trans_StarGaugeStar.localScale = Vector3.one * 1.5f;
                Mgr_InGameMaze.Instance.Trans_StarGaugeStar.DOScale(1f, 0.1f);
            });

            yield return new WaitForSeconds(0.2f);
        }

        if (rankStar > 2 && lastStar < 3)
        {
            Tr_StarGet3.localScale = Vector3.one;
            Tr_StarGet3.position = Obj_StarIn3.transform.position;
            Tr_StarGet3.gameObject.SetActive(true);
            Tr_StarGet3.DOScale(0.2f, 0.8f);

            Tr_StarGet3.DOMove(Mgr_InGameMaze.Instance.Trans_StarGaugeStar.position, 1f).OnComplete(() =>
            {
                Tr_StarGet3.gameObject.SetActive(false);
                Mgr_InGameMaze.Instance.Trans_StarGaugeStar.localScale = Vector3.one * 1.5f;
                Mgr_InGameMaze.Instance.Trans_StarGaugeStar.DOScale(1f, 0.1f);
            });

            yield return new WaitForSeconds(0.2f);
        }

        // 별 보석 카운트 게이지 체크
        yield return new WaitForSeconds(1f);

        // By now the last flyer has landed: 0.2 plus 1 second of waiting covers its 1 second move.
        Mgr_InGameMaze.Instance.CheckUnlockStarChr();

        Mgr_InGameMaze.Instance.ShowTopUi();
        Obj_BtnContinue.SetActive(true);

        // Counted before the review check, which compares against this total.
        Mgr_InGameMaze.Instance.TotalGamePlay++;

        // 리뷰 팝업 체크
        if (PlayerPrefs.GetInt(AppDefine.constPlayerPrefsKey.Review, 0) >= 0)
        {
            // The Review key stores the play total at the last popup, and a negative value there
            // skips the popup entirely. The popup needs at least one calendar day since ReviewTime
            // and more than 20 plays since the stored total; e.g. after a popup at 40 plays, it
            // can return at play 61 on a later day.
            if ((int)(System.DateTime.Today - System.DateTime.Parse(PlayerPrefs.GetString(AppDefine.constPlayerPrefsKey.ReviewTime))).TotalDays > 0)
            {
                if (Mgr_InGameMaze.Instance.TotalGamePlay > PlayerPrefs.GetInt(AppDefine.constPlayerPrefsKey.Review, 0) + 20)
                {   // 20판 이상 플레이, 하루 지나야 재팝업 쓰이게
                    Mgr_InGameMaze.Instance.LogEvent("Show_Review_Pop");
                    Pan_Review.SetActive(true);
                    // Storing the current total and date restarts both the 20-play wait and the
                    // one-day wait.
                    PlayerPrefs.SetInt(AppDefine.constPlayerPrefsKey.Review, Mgr_InGameMaze.Instance.TotalGamePlay);
                    PlayerPrefs.SetString(AppDefine.constPlayerPrefsKey.ReviewTime, System.DateTime.Today.ToString());
                }
            }
        }

        // 뉴바이유저 배너 ON
        if (Mgr_InGameMaze.Instance.isNRU && Mgr_InGameMaze.Instance.NowLevel >= 5)
        {
            // Shown once a flagged new user reaches level 5; clearing isNRU keeps this from
            // repeating.
            Mgr_InGameMaze.Instance.SetVisible_BannerAds(true);
            Mgr_InGameMaze.Instance.isNRU = false;
        }

        // Counts clears since the last interstitial; the counter resets only when isAbleInterAds
        // lets an ad show.
        Mgr_InGameMaze.Instance.PlayCount_AfterInterAd++;

        // 인터 광고 출력 리워드 사용시 체크
        if (Mgr_InGameMaze.Instance.isAbleInterAds())
        {
            Mgr_InGameMaze.Instance.PlayCount_AfterInterAd = 0;
            GOS_AppHelper.Instance.ShowInterAds(null);
        }
    }

    /// <summary>
    /// Does nothing unless signed in to the game-services platform, and submits only on Android. It
    /// sends total play time and total stars to two leaderboards, then unlocks level achievements
    /// at 10, 30, 50, 100 and 200. Each unlock is guarded by its own PlayerPrefs flag, so it is not
    /// called again while that flag stays set.
    /// </summary>
    private void CheckGPGS_AGC()
    {
        if (!GOS_AppHelper.Instance.isLoginGPGS_AGC)
            return;

        if (Application.platform == RuntimePlatform.Android)
        {
            GOS_AppHelper.Instance.GPGS_AGC_SendLeaderboardScore(Mgr_InGameMaze.Instance.TotalUserPlayTime(), "LEADERBOARD_TIME_ID");
            GOS_AppHelper.Instance.GPGS_AGC_SendLeaderboardScore(Mgr_InGameMaze.Instance.TotalUserStarCount(), "LEADERBOARD_STAGE_ID");

            if (Mgr_InGameMaze.Instance.NowLevel >= 10 && PlayerPrefs.GetInt("AC_1", 0) == 0)
            {
                GOS_AppHelper.Instance.GPGS_AGC_UnlockAchievement("ACHIEVEMENT_LEVEL_10_ID", 100f);
                PlayerPrefs.SetInt("AC_1", 1);
            }
            if (Mgr_InGameMaze.Instance.NowLevel >= 30 && PlayerPrefs.GetInt("AC_2", 0) == 0)
            {
                GOS_AppHelper.Instance.GPGS_AGC_UnlockAchievement("ACHIEVEMENT_LEVEL_30_ID", 100f);
                PlayerPrefs.SetInt("AC_2", 1);
            }
            if (Mgr_InGameMaze.Instance.NowLevel >= 50 && PlayerPrefs.GetInt("AC_3", 0) == 0)
            {
                GOS_AppHelper.Instance.GPGS_AGC_UnlockAchievement("ACHIEVEMENT_LEVEL_50_ID", 100f);
                PlayerPrefs.SetInt("AC_3", 1);
            }
            if (Mgr_InGameMaze.Instance.NowLevel >= 100 && PlayerPrefs.GetInt("AC_4", 0) == 0)
            {
                GOS_AppHelper.Instance.GPGS_AGC_UnlockAchievement("ACHIEVEMENT_LEVEL_100_ID", 100f);
                PlayerPrefs.SetInt("AC_4", 1);
            }
            if (Mgr_InGameMaze.Instance.NowLevel >= 200 && PlayerPrefs.GetInt("AC_5", 0) == 0)
            {
                GOS_AppHelper.Instance.GPGS_AGC_UnlockAchievement("ACHIEVEMENT_LEVEL_200_ID", 100f);
                PlayerPrefs.SetInt("AC_5", 1);
            }
        }
    }
}
