/*
 * Plays sound effects as one-shots through one wired AudioSource unless MuteSFX is set; Awake
 * makes the newest instance the static Instance.
 */
using UnityEngine;

// 효과음 재생
public class AudioMgr : MonoBehaviour
{
    public static AudioMgr Instance;

    public bool MuteSFX = false;
    [SerializeField]
    private AudioSource Source_SFX;

    void Awake()
    {
        Instance = this;
    }

    public void PlaySFX(AudioClip _clip)
    {
        if (MuteSFX)
        {
            return;
        }

        Source_SFX.PlayOneShot(_clip);
    }
}
