/*
 * Moves a character through a maze one slide at a time. MoveChr sets a direction, then FixedUpdate
 * moves the character every physics step, colors each not-yet-passed tile its BlockCtr bounds
 * overlap, and stops at the first wall it touches. On a wall hit the position is snapped flush to
 * that wall, the move ends, and the move particles hide half a second later. The tile and wall
 * lists and the tile size all come from Mgr_InGameMaze.Instance.
 */
using UnityEngine;

public class Ctr_Chr : MonoBehaviour
{
    [SerializeField]
    Transform Trans_Head;
    public Ctr_Block BlockCtr;

    public Sprite Spr_Pat, Spr_Cube;

    public Color Cor_PassTile = Color.blue, Cor_Bg = Color.cyan;
    public float MoveSpeed = 10, SpeedRate = 1;
    public bool isMove;
    public int CntMove;
    /// <summary>
    /// A zero MoveDir means the character is idle, and FixedUpdate does nothing until MoveChr sets
    /// a direction.
    /// </summary>
    Vector2 MoveDir = Vector2.zero, FixPos = Vector2.zero;
    [SerializeField]
    GameObject Obj_ptcMove;
    [SerializeField]
    GameObject Obj_Shadow;

    [SerializeField]
    SpriteRenderer Render_FaceWinNote;

    [SerializeField]
    Animator aniChr;

    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// Returns to a neutral state: head scale x made positive so the head faces right, and the win
    /// note unflipped to match.
    /// </summary>
    public void InitChr()
    {
        isMove = false;
        CntMove = 0;
        aniChr.Play("chr_idle");
        Obj_ptcMove.SetActive(false);
        Obj_Shadow.SetActive(false);
        Render_FaceWinNote.flipX = false;
        if (Trans_Head.localScale.x < 0)
        {
            Trans_Head.localScale = new Vector3(-Trans_Head.localScale.x, Trans_Head.localScale.y, Trans_Head.localScale.z);
        }
    }


    /// <summary>
    /// Marks the tiles under the starting spot without the eat sound that FixedUpdate plays for the
    /// same tile check.
    /// </summary>
    public void StartTileSet(Vector2 _startPos)
    {
        this.transform.position = _startPos;
        Obj_Shadow.SetActive(true);
        for (int i = 0; i < Mgr_InGameMaze.Instance.List_TileBounds.Count; i++)
        {
            if (!Mgr_InGameMaze.Instance.List_TileBounds[i].isPassTile)
            {
                if (Mgr_InGameMaze.Instance.List_TileBounds[i].BoxBounds.Intersects(BlockCtr.BoxBounds))
                {
                    Mgr_InGameMaze.Instance.List_TileBounds[i].SetPassTile(Cor_PassTile);
                }
            }
        }
    }

    /// <summary>
    /// Only left and right change the head's facing, by the sign of its scale x; up and down keep
    /// the current facing.
    /// </summary>
    public void MoveChr(Vector2 _dir)
    {
        isMove = true;
        MoveDir = _dir;
        if (MoveDir.Equals(Vector2.left) && Trans_Head.localScale.x > 0)
        {
            Trans_Head.localScale = new Vector3(-Trans_Head.localScale.x, Trans_Head.localScale.y, Trans_Head.localScale.z);
        }
        else if (MoveDir.Equals(Vector2.right) && Trans_Head.localScale.x < 0)
        {
            Trans_Head.localScale = new Vector3(-Trans_Head.localScale.x, Trans_Head.localScale.y, Trans_Head.localScale.z);
        }
        CntMove++;
        aniChr.Play("chr_move");

        // A hide still pending from the last stop is cancelled, so it can't switch the particles
        // off during this new slide.
        CancelInvoke("HideMovePtc_Invoke");
        Obj_ptcMove.SetActive(true);
        SpeedRate = 0.8f;
    }
    private void FixedUpdate()
    {
        if (MoveDir.Equals(Vector2.zero)) return;

        if (SpeedRate < 1)
        {
            SpeedRate += Time.deltaTime;
        }
        if (SpeedRate > 1)
        {
            SpeedRate = 1;
        }
        // In FixedUpdate, Time.deltaTime is the fixed step, so with MoveSpeed 10 and a 0.02 s step
        // the character moves 0.2 units per step.
        this.transform.Translate(MoveDir * (MoveSpeed * Time.deltaTime));

        for (int i = 0; i < Mgr_InGameMaze.Instance.List_TileBounds.Count; i++)
        {
            if (!Mgr_InGameMaze.Instance.List_TileBounds[i].isPassTile)
            {
                if (Mgr_InGameMaze.Instance.List_TileBounds[i].BoxBounds.Intersects(BlockCtr.BoxBounds))
                {
                    Mgr_InGameMaze.Instance.PlaySfx_EatCube();
                    Mgr_InGameMaze.Instance.List_TileBounds[i].SetPassTile(Cor_PassTile);
                }
            }
        }

        // Only the first overlapping wall in list order is used; -1 means no wall was hit.
        int _collWall = -1;
        for (int i = 0; i < Mgr_InGameMaze.Instance.List_WallBounds.Count; i++)
        {
            if (Mgr_InGameMaze.Instance.List_WallBounds[i].BoxBounds.Intersects(BlockCtr.BoxBounds))
            {
                _collWall = i;
                break;
            }
        }
        if (_collWall > -1)
        {
            FixPos = transform.position;
            if (MoveDir.x > 0)
            {
                // Example: wall at x 5, extents.x 0.5, TileSize 1 gives FixPos.x = 5 - (0.5 + 0.5)
                // = 4, half a tile left of the wall's near face.
                FixPos.x = Mgr_InGameMaze.Instance.List_WallBounds[_collWall].transform.position.x - (Mgr_InGameMaze.Instance.List_WallBounds[_collWall].BoxBounds.extents.x + ((Mgr_InGameMaze.Instance.NowMazeCtr.TileSize) * 0.5f));
                aniChr.Play("chr_hit_hori");
            }
            else if (MoveDir.x < 0)
            {
                FixPos.x = Mgr_InGameMaze.Instance.List_WallBounds[_collWall].transform.position.x + (Mgr_InGameMaze.Instance.List_WallBounds[_collWall].BoxBounds.extents.x + ((Mgr_InGameMaze.Instance.NowMazeCtr.TileSize) * 0.5f));
                aniChr.Play("chr_hit_hori");
            }
            else if (MoveDir.y > 0)
            {
                FixPos.y = Mgr_InGameMaze.Instance.List_WallBounds[_collWall].transform.position.y - (Mgr_InGameMaze.Instance.List_WallBounds[_collWall].BoxBounds.extents.y + ((Mgr_InGameMaze.Instance.NowMazeCtr.TileSize) * 0.5f));
                aniChr.Play("chr_hit_verti_top");
            }
            else if (MoveDir.y < 0)
            {
                FixPos.y = Mgr_InGameMaze.Instance.List_WallBounds[_collWall].transform.position.y + (Mgr_InGameMaze.Instance.List_WallBounds[_collWall].BoxBounds.extents.y + ((Mgr_InGameMaze.Instance.NowMazeCtr.TileSize) * 0.5f));
                aniChr.Play("chr_hit_verti");
            }
            // Clearing MoveDir here is what ends the slide, because the next FixedUpdate then
            // returns early.
            transform.position = FixPos;
            MoveDir = Vector2.zero;
            isMove = false;
            // Particles linger 0.5 s after the stop unless another MoveChr cancels this call
            // first.
            Invoke("HideMovePtc_Invoke", 0.5f);
        }
    }

    void HideMovePtc_Invoke()
    {
        Obj_ptcMove.SetActive(false);
    }
    /// <summary>
    /// A negative head scale x means the head faces left, so the win note is flipped to face the
    /// same way.
    /// </summary>
    public void ClearLevel()
    {
        if (Trans_Head.localScale.x < 0)
        {
            Render_FaceWinNote.flipX = true;
        }
        aniChr.Play("chr_win");
    }

}
