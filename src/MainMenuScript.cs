/*
 * Runs the main menu. It resets time scale and audio pause, sets up the interstitial ad when
 * GameManager.first_time is set, and gates Play, Rate and Exit behind a flag that the exit dialog
 * sets.
 */
using UnityEngine;

public class MainMenuScript : MonoBehaviour
{
    bool btnPress;

    public GameObject Dialog;

    private void Awake()
    {
        Time.timeScale = 1;
        AudioListener.pause = false;
    }

    void Start()
    {
        if (GameManager.Instance.first_time)
        {
            TsAdsManager.InitializeAdmobInterstitial();
        }
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
            btnExit();
    }

    void btnPlay()
    {
        if (!btnPress)
            Application.LoadLevel("1_Selection");
    }
    
    public void btnRate()
    {
        if (!btnPress)
        {
             TsAdsManager.RateUs();
        }
    }

    void btnExit()
    {
        if (!btnPress)
        {
            Dialog.SetActive(true);
            btnPress = true;
        }
    }

    void btnYes()
    {
        Application.Quit();
    }

    void btnNo()
    {
        // Clears the flag so the menu buttons work again once the dialog closes.
        btnPress = false;
        Dialog.SetActive(false);
    }
}
