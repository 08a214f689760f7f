using UnityEngine;

// 이름으로 찾는 스프라이트 목록
public class CustomSpriteLoader : MonoBehaviour
{
    [SerializeField]
    private Sprite[] Sprites;

    /// <summary>
    /// The sprite of that name, or null when the list has none.
    /// </summary>
    public Sprite GetSprite(string _name)
    {
        for (int i = 0; i < Sprites.Length; i++)
        {
            if (Sprites[i].name == _name)
            {
                return Sprites[i];
            }
        }

        return null;
    }
}
