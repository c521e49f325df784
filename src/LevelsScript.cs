/*
 * Drives level selection. The saved Level count unlocks levels, a level button picks one, and Play
 * stores it in levelConditions and loads the gameplay scene asynchronously while a clipped sprite
 * shows progress.
 */
using UnityEngine;

public class LevelsScript : MonoBehaviour
{
    public AsyncOperation bar;

    public GameObject[] _levels;

    public GameObject[] locks;

    public GameObject[] outlines;
    
    public GameObject loadingMenu;

    public GameObject filling;

    bool btnPress;

    bool isLoading;

    int play_level;
    
    private void Start()
    {
        btnPress = false;

        play_level = 1;

        AudioListener.pause = false; 
 
        // GetInt returns 0 for a missing key, so a fresh save becomes 1 and the first level is
        // always unlocked.
        if (PlayerPrefs.GetInt("Level") == 0)
        {
           PlayerPrefs.SetInt("Level", 1); 
        }

        PlayerPrefs.SetInt("levelConditions", 1);

        // Hides the first Level locks; with Level 3, locks[0] to locks[2] are hidden.
        for (int i = 0; i < PlayerPrefs.GetInt("Level"); i++)
            locks[i].SetActive(false);
    }

    private void Update()
    {
        Screen.orientation = ScreenOrientation.LandscapeLeft;

        // Escape is ignored once Play has started loading the level.
        if (Input.GetKey(KeyCode.Escape) && !isLoading)
            btnBack();

        // While loading, the clip width follows bar.progress (0.4 shows 40% of the filling), and
        // it is drawn full once the operation is done.
        if (isLoading)
        {
            if (bar.isDone)
            {
                filling.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 0, 1, 1);
            }
            else
                filling.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 0, bar.progress, 1);
        }
    }

    public void btnLevel(int num)
    {
        play_level = num;

        foreach(GameObject o in outlines)
            o.SetActive(false); 

        // Level numbers start at 1, so level 1 highlights outlines[0].
        outlines[play_level - 1].SetActive(true);  
    }

    public void btnPlay()
    {
        // Only levels at or below the saved unlocked count can start; every button is then
        // disabled so no second load begins.
        if (!btnPress && (play_level <= PlayerPrefs.GetInt("Level")))
        {
            TsAdsManager.ShowAdmobInterstitial();

            PlayerPrefs.SetInt("levelConditions", play_level);

            foreach(GameObject o in _levels)
                o.GetComponent<tk2dButton>().enabled = false;

            GameObject.Find("Play").GetComponent<tk2dButton>().enabled = false;

            GameObject.Find("Back").GetComponent<tk2dButton>().enabled = false;

            loadingMenu.SetActive(true);

            bar = Application.LoadLevelAsync("2_GamePlay");

            isLoading = true;
        }
    }

    public void btnBack()
    {
        Application.LoadLevel("0_MainMenu");
    }

}
