/*
 * Holds the maze's layout values and tests whether a point lies beyond the map. The bounds are
 * centered on the origin at half of MapSize plus one TileSize margin, so a 6 by 8 map with
 * TileSize 1 accepts x from -4 to 4 and y from -5 to 5, edges included.
 */
using UnityEngine;

public class Ctr_Maze : MonoBehaviour
{
    public GameObject prf_TileBlock;

    public SpriteRenderer Render_Pat;


    public Vector2 MapSize = new Vector2(6, 8);
    public float TileSize = 1F;
    public Vector2 StartPos = new Vector2(-1.5F, -2.5F);
    public float SetOrthSize = 6.4f;


    public bool isOutMap(Vector2 _pos)
    {
        // 맵 밖인지 체크를 위한 함수
        if (_pos.x > MapSize.x * 0.5f + TileSize)
        {
            return true;
        }
        else if (_pos.x < MapSize.x * -0.5f - TileSize)
        {
            return true;
        }
        else if (_pos.y > MapSize.y * 0.5f + TileSize)
        {
            return true;
        }
        else if (_pos.y < MapSize.y * -0.5f - TileSize)
        {
            return true;
        }

        return false;
    }
}
