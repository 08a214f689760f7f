/*
 * Builds a paged level-select popup over a fixed pool of 100 Ctr_ItemLevel cells created in Start.
 * Each tab covers 100 levels. Showing a page parks every cell under Pool_items, then moves only
 * the cells that page needs under Trans_Content, assigns their level indexes and refreshes them.
 * Opening the popup picks the tab holding the current level and scrolls toward it, while switching
 * tabs redraws the new page and resets the scroll to the top.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 레벨 선택 팝업
public class Ctr_LevelPopup : MonoBehaviour
{
    [SerializeField]
    private Transform Trans_Content;
    [SerializeField]
    private Transform Pool_items;
    private GridLayoutGroup GR_Content;
    [SerializeField]
    private GameObject prf_levelItem;

    [SerializeField]
    private GameObject Obj_Soon;      // coming soon 표시
    [SerializeField]
    private GameObject[] Objs_TapSelect;

    private int NowTapIdx;

    private bool isStart = false;

    private List<Ctr_ItemLevel> List_LevelItem = new List<Ctr_ItemLevel>();

    private void OnEnable()
    {
        if (isStart)
        {
            InitView();
        }
    }

    void Start()
    {
        // The pool size matches the 100 levels per tab, so a page never needs more cells than
        // exist.
        for (int i = 0; i < 100; i++)
        {
            GameObject obj = Instantiate(prf_levelItem);
            obj.transform.SetParent(Pool_items, false);
            List_LevelItem.Add(obj.GetComponent<Ctr_ItemLevel>());
        }

        GR_Content = Trans_Content.GetComponent<GridLayoutGroup>();

        InitView();

        isStart = true;
    }

    private void InitView()
    {
        Mgr_InGameMaze.Instance.LogEvent("Click_Level_Popup");

        // Parking every cell first removes cells left over from a longer page.
        for (int i = 0, cnt = List_LevelItem.Count; i < cnt; i++)
        {
            List_LevelItem[i].transform.SetParent(Pool_items, false);
        }

        int levelIdx = Mgr_InGameMaze.Instance.NowLevel - 1;

        // Integer division picks the page, e.g. NowLevel 135 gives index 134 and tab 1.
        NowTapIdx = levelIdx / 100;

        for (int i = 0; i < Objs_TapSelect.Length; i++)
        {
            if (i == NowTapIdx)
            {
                Objs_TapSelect[i].SetActive(true);
            }
            else
            {
                Objs_TapSelect[i].SetActive(false);
            }
        }

        // 100개 미만일 경우 더이상 없는 레벨은 안보여줌
        int maxCnt100 = 100;
        // A partial last page shows only the levels that exist and turns on the coming-soon
        // marker, e.g. MaxLevel 150 on tab 1 gives 50 cells.
        if (NowTapIdx * 100 + 100 > Mgr_InGameMaze.Instance.MaxLevel)
        {
            maxCnt100 = Mgr_InGameMaze.Instance.MaxLevel - NowTapIdx * 100;

            Obj_Soon.SetActive(true);
        }
        else
        {
            Obj_Soon.SetActive(false);
        }

        for (int i = 0; i < maxCnt100; i++)
        {
            List_LevelItem[i].transform.SetParent(Trans_Content, false);
            List_LevelItem[i].NowSetLevelIdx = NowTapIdx * 100 + i;
            List_LevelItem[i].InitView();
        }

        // Turns the current level's offset on the page into a row count, treating four cells per
        // row and backing off two rows; e.g. offset 34 gives 6.5 rows, which is then multiplied by
        // the row pitch.
        float posY = (float)(levelIdx - NowTapIdx * 100) / 4 - 2;
        posY = (GR_Content.cellSize.y + GR_Content.spacing.y) * posY;

        // Clamped between the top and (cell count / 4 - 2) rows, e.g. 50 cells give 10 rows by
        // integer division.
        if (posY < 0)
        {
            posY = 0;
        }
        else if (posY > (GR_Content.cellSize.y + GR_Content.spacing.y) * (maxCnt100 / 4 - 2))
        {
            posY = (GR_Content.cellSize.y + GR_Content.spacing.y) * (maxCnt100 / 4 - 2);
        }

        ((RectTransform)Trans_Content).DOAnchorPosY(posY, 0.2f).SetDelay(0.1f);
    }

    public void BtnClick_LevelTap(int _idx)
    {
        // Tapping the tab already shown does nothing, not even the click sound.
        if (NowTapIdx == _idx)
            return;

        Mgr_InGameMaze.Instance.PlaySfx_Click();

        NowTapIdx = _idx;

        for (int i = 0; i < Objs_TapSelect.Length; i++)
        {
            if (i == NowTapIdx)
            {
                Objs_TapSelect[i].SetActive(true);
            }
            else
            {
                Objs_TapSelect[i].SetActive(false);
            }
        }

        for (int i = 0, cnt = List_LevelItem.Count; i < cnt; i++)
        {
            List_LevelItem[i].transform.SetParent(Pool_items, false);
        }

        ((RectTransform)Trans_Content).anchoredPosition = new Vector2(0, 0);

        // 100개 미만일 경우 더이상 없는 레벨은 안보여줌
        int maxCnt100 = 100;
        if (NowTapIdx * 100 + 100 > Mgr_InGameMaze.Instance.MaxLevel)
        {
            maxCnt100 = Mgr_InGameMaze.Instance.MaxLevel - NowTapIdx * 100;

            Obj_Soon.SetActive(true);
        }
        else
        {
            Obj_Soon.SetActive(false);
        }

        for (int i = 0; i < maxCnt100; i++)
        {
            List_LevelItem[i].transform.SetParent(Trans_Content, false);
            List_LevelItem[i].NowSetLevelIdx = NowTapIdx * 100 + i;
            List_LevelItem[i].InitView();
        }
    }
}
