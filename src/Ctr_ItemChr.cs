/*
 * Drives one character slot in a selection list. Each time it is enabled, it shows the lock
 * overlay unless the slot has a character ID and the player's total stars reach that character's
 * needStar. A click asks the owning Ctr_ChrSelect to center on NowIdx.
 */
using UnityEngine;

// 캐릭터 아이템 컨트롤러
public class Ctr_ItemChr : MonoBehaviour
{
    public Ctr_ChrSelect ChrSelectCtr;
    [SerializeField]
    private GameObject Obj_Locked;         // 레벨 잠김 표기
    public string NowChrID = "";

    public int NowIdx = -1;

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
        if (string.IsNullOrEmpty(NowChrID))
        {// 스프라이트가 없는 아이템인 경우
            Obj_Locked.SetActive(true);
            return;
        }

        // Equal counts unlock, e.g. 12 stars against a needStar of 12.
        if (Mgr_InGameMaze.Instance.TotalUserStarCount() >= Mgr_InGameMaze.Instance.Dic_ChrInfo[NowChrID].needStar)
        {
            Obj_Locked.SetActive(false);
        }
        else
        {
            Obj_Locked.SetActive(true);
        }
    }

    public void BtnClick_Chr()
    {
        ChrSelectCtr.SetCenterChr(NowIdx);
    }
}
