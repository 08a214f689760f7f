using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 캐릭터 선택 패널
public class Ctr_ChrSelect : MonoBehaviour
{
    [SerializeField]
    private Ctr_ItemChr[] Items_Chr;
    [SerializeField]
    private Image img_CenterChr;            // 가운데 캐릭터
    [SerializeField]
    private GameObject Obj_BtnSelect;
    [SerializeField]
    private CustomSpriteLoader spriteLoader = null;

    private int NowCenterIdx = 0;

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

    /// <summary>
    /// Item i shows the i-th mission character; items past the list keep an empty ID and show the
    /// lock. The character in use is centred.
    /// </summary>
    private void InitView()
    {
        List<AppDefine.MissionChrInfo> _list = Mgr_InGameMaze.Instance.List_MissionChr;
        int _selectIdx = 0;
        for (int i = 0; i < Items_Chr.Length; i++)
        {
            Items_Chr[i].NowIdx = i;
            Items_Chr[i].ChrSelectCtr = this;
            Items_Chr[i].NowChrID = i < _list.Count ? _list[i].chrId : "";
            if (Items_Chr[i].NowChrID == Mgr_InGameMaze.Instance.UserData.SelectChrID)
            {
                _selectIdx = i;
            }
            Items_Chr[i].InitView();
        }

        SetCenterChr(_selectIdx);
    }

    /// <summary>
    /// The select button is offered only for an unlocked character: total stars >= needStar.
    /// </summary>
    public void SetCenterChr(int _idx)
    {
        NowCenterIdx = _idx;
        string _chrID = Items_Chr[_idx].NowChrID;
        img_CenterChr.sprite = spriteLoader.GetSprite(_chrID);

        if (!string.IsNullOrEmpty(_chrID) && Mgr_InGameMaze.Instance.TotalUserStarCount() >= Mgr_InGameMaze.Instance.Dic_ChrInfo[_chrID].needStar)
        {
            Obj_BtnSelect.SetActive(true);
        }
        else
        {
            Obj_BtnSelect.SetActive(false);
        }
    }

    public void BtnClick_Select()
    {
        Mgr_InGameMaze.Instance.PlaySfx_Click();

        Mgr_InGameMaze.Instance.ChangeSelectChr(Items_Chr[NowCenterIdx].NowChrID);
        Mgr_InGameMaze.Instance.ReloadChr_InGameStandNow();

        this.gameObject.SetActive(false);
    }
}
