/*
 * Keeps one sound-controller object alive across scene loads. The first instance to wake becomes
 * the shared instance, and later copies destroy their own objects.
 */
using UnityEngine;

public class BgSoundController : MonoBehaviour
{

    #region SingleTon

    private static BgSoundController instance = null;
    public static BgSoundController Instance
    {
        get
        {
            return instance;
        }
    }

    #endregion

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        instance = this;

        DontDestroyOnLoad(this.gameObject);
    }
}
