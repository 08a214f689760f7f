/*
 * Shows a character-unlock popup. A caller passes a character ID to ShowGetChr, which sets the
 * sprite and activates the object, and that activation runs InitView. InitView hides the buttons
 * and popup and starts a coroutine. The coroutine waits, logs the unlock, plays a sound and scales
 * the popup in, then reveals the Select and Close buttons. Both buttons refresh the manager's
 * unlock check and mission sprite before deactivating the object, and Select also makes the shown
 * character the selected one.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// 캐릭터 획득
public class Ctr_GetChr : MonoBehaviour
{
    [SerializeField]
    private GameObject Obj_BtnSelect;
    [SerializeField]
    private GameObject Obj_BtnClose;

    [SerializeField]
    private GameObject Obj_PopUp;
    [SerializeField]
    private Image img_Chr;
    [SerializeField]
    private CustomSpriteLoader spriteLoader = null;    // 스프라이트 로더
    [SerializeField]
    private AudioClip snd_getChr;


    /// <summary>
    /// OnEnable fires before Start on the first activation, so this flag keeps InitView from
    /// running twice then; later activations go through OnEnable only.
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

    private string NowShowChrID = "";
    private void InitView()
    {
        Obj_BtnSelect.SetActive(false);
        Obj_BtnClose.SetActive(false);
        Obj_PopUp.SetActive(false);
        StartCoroutine(ShowGetChrDo());
    }
    private IEnumerator ShowGetChrDo()
    {
        yield return new WaitForSeconds(1f);


        Mgr_InGameMaze.Instance.LogEvent("Unlock_Chr", "ChrID", this.NowShowChrID, "UserStar", Mgr_InGameMaze.Instance.TotalUserStarCount());

        AudioMgr.Instance.PlaySFX(snd_getChr);

        Obj_PopUp.transform.localScale = Vector3.zero;
        Obj_PopUp.SetActive(true);
        Obj_PopUp.transform.DOScale(1f, 0.2f);

        yield return new WaitForSeconds(1f);
        Obj_BtnSelect.SetActive(true);
        Obj_BtnClose.SetActive(true);
    }

    public void ShowGetChr(string _chrID)
    {
        // Set before the object is activated so the coroutine started by that activation logs this
        // ID, and Select uses it later.
        NowShowChrID = _chrID;
        img_Chr.sprite = spriteLoader.GetSprite(_chrID);

        this.gameObject.SetActive(true);
    }

    public void BtnClick_Close()
    {
        Mgr_InGameMaze.Instance.PlaySfx_Click();

        Mgr_InGameMaze.Instance.CheckUnlockStarChr();
        Mgr_InGameMaze.Instance.ChangeMissionChrSprite();

        this.gameObject.SetActive(false);
    }

    public void BtnClick_Select()
    {
        Mgr_InGameMaze.Instance.PlaySfx_Click();

        Mgr_InGameMaze.Instance.ChangeSelectChr(NowShowChrID);

        Mgr_InGameMaze.Instance.CheckUnlockStarChr();
        Mgr_InGameMaze.Instance.ChangeMissionChrSprite();

        this.gameObject.SetActive(false);
    }
}
