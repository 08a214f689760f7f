using DG.Tweening;
using UnityEngine;

// 미로 블록: 바닥 타일, 벽, 캐릭터 충돌 박스
public class Ctr_Block : MonoBehaviour
{
    [SerializeField]
    private Vector3 BoxSize = Vector3.one;      // 콜라이더 크기
    [SerializeField]
    private bool isWall = false;
    [SerializeField]
    private SpriteRenderer Render_Cube;
    [SerializeField]
    private Color Cor_Tile = Color.white;

    public bool isPassTile;

    /// <summary>
    /// A box of BoxSize at the block's world position.
    /// </summary>
    public Bounds BoxBounds
    {
        get { return new Bounds(transform.position, BoxSize); }
    }

    /// <summary>
    /// Walls register themselves when the maze is instantiated; LoadGame clears the list before the
    /// next maze.
    /// </summary>
    void Awake()
    {
        if (isWall)
        {
            Mgr_InGameMaze.Instance.List_WallBounds.Add(this);
        }
    }

    public void InitTile()
    {
        isPassTile = false;
        Render_Cube.gameObject.SetActive(false);
        Render_Cube.color = Cor_Tile;
    }

    public void SetCubeSprite(Sprite _sprite)
    {
        Render_Cube.sprite = _sprite;
    }

    public void ShowCube()
    {
        Render_Cube.transform.localScale = Vector3.zero;
        Render_Cube.gameObject.SetActive(true);
        Render_Cube.transform.DOScale(1f, 0.2f);
    }

    public void SetPassTile(Color _color)
    {
        isPassTile = true;
        Render_Cube.color = _color;
    }
}
