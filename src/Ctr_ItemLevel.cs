/*
 * Renders one cell of the level-select grid for the zero-based NowSetLevelIdx, which the popup
 * assigns before calling InitView. The cell reads the player's per-level star list to choose a
 * starred, an empty or a locked panel. It labels itself with the one-based level number and marks
 * the manager's current level. Clicking an unlocked, non-current, existing level makes it current
 * and restarts play.
 */
using UnityEngine;
using UnityEngine.UI;

// 레벨선택 팝업의 아이템 컨트롤러 (레벨별 구분 WL)
public class Ctr_ItemLevel : MonoBehaviour
{
    [SerializeField]
    private GameObject Obj_PanStar;
    [SerializeField]
    private GameObject Obj_PanNoStar;
    [SerializeField]
    private GameObject Obj_PanLock;         // 레벨 잠김 표기
    [SerializeField]
    private GameObject Obj_PanSelected;       // 선택된 레벨 표기
    [SerializeField]
    private GameObject[] Objs_RankStar;       // 별 보기
    [SerializeField]
    private Text lbl_level;                   // 레벨

    public int NowSetLevelIdx;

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

    public void InitView()
    {
        Obj_PanStar.SetActive(false);
        Obj_PanNoStar.SetActive(false);
        Obj_PanLock.SetActive(false);
        Obj_PanSelected.SetActive(false);

        // 레벨 별 보여줌
        if (Mgr_InGameMaze.Instance.UserData.List_StageStar.Count <= NowSetLevelIdx)
        {
            // List_StageStar holds one entry per cleared level. With 5 entries, index 5 (Level 6)
            // is the next playable level if MaxLevel exceeds 5, while index 6 or higher stays
            // locked.
            if (Mgr_InGameMaze.Instance.UserData.List_StageStar.Count == NowSetLevelIdx && Mgr_InGameMaze.Instance.MaxLevel > NowSetLevelIdx)
            {   // 현재 레벨인 경우 - PATCH 버전 체크가 추가됨
                Obj_PanNoStar.SetActive(true);
            }
            else
            {
                Obj_PanLock.SetActive(true);
            }
        }
        else
        {
            Obj_PanStar.SetActive(true);

            for (int i = 0; i < Objs_RankStar.Length; i++)
            {
                // Lights as many star objects as the stored count, e.g. a stored 2 turns on
                // indexes 0 and 1.
                if (i < Mgr_InGameMaze.Instance.UserData.List_StageStar[NowSetLevelIdx])
                {
                    Objs_RankStar[i].SetActive(true);
                }
                else
                {
                    Objs_RankStar[i].SetActive(false);
                }
            }
        }

        // 레벨 텍스트 표기
        lbl_level.text = string.Format("Level {0}", NowSetLevelIdx + 1);
        // NowLevel is one-based while NowSetLevelIdx is zero-based, hence the +1.
        if (Mgr_InGameMaze.Instance.NowLevel == NowSetLevelIdx + 1)
        {   // 선택된 레벨
            Obj_PanSelected.SetActive(true);
        }
    }

    public void BtnClick_Level()
    {
        // Ignores locked cells, the level already in play and indexes past MaxLevel.
        if (Obj_PanLock.activeSelf || Mgr_InGameMaze.Instance.NowLevel == NowSetLevelIdx + 1 || Mgr_InGameMaze.Instance.MaxLevel < NowSetLevelIdx + 1)
            return;

        Mgr_InGameMaze.Instance.NowLevel = NowSetLevelIdx + 1;
        Mgr_InGameMaze.Instance.LogEvent("Click_Level_Start", "Level", Mgr_InGameMaze.Instance.NowLevel);

        Mgr_InGameMaze.Instance.BtnClick_Restart();
    }
}
