using UnityEngine;

public class GameManager : MonoBehaviour
{

    #region SingleTon

    private static GameManager instance = null;
    public static GameManager Instance
    {
        get
        {
            return instance;
        }
    }

    #endregion

    public bool first_time;

    public bool gameover;

    public bool win;

    public bool timeover;

    public bool boost_isdone;

    public bool take_power;

    public bool b_ExitDialogEnable;

    void Awake()
    {
        // A copy arriving with a reloaded scene destroys itself, so the game's flags persist across scenes.
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        instance = this;

        DontDestroyOnLoad(this.gameObject);
    }
}
