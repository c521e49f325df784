/*
 * Sets up and shows ads from Google Mobile Ads, Unity Ads and Chartboost, and opens store pages,
 * through static members any script can call. The first instance's Start copies Inspector settings
 * into static fields and creates the banner, the interstitial, Unity Ads and the Chartboost cache.
 * FirstTimeFlag stops later instances from repeating this. The static show and hide methods use
 * those fields, so they expect that Start to have run first.
 */
using UnityEngine;
using GoogleMobileAds;

using GoogleMobileAds.Api;
using ChartboostSDK;
using UnityEngine.Advertisements;

public class TsAdsManager : MonoBehaviour
{
    #region Properties

    // Admob & UnityAD & Chartboost ID's

    [Header("Google Ad Id's")]
    public string PSBannerID = string.Empty;   

    [Space(8)]
    public string PSInterstitialID = string.Empty;

    [Space(8)]
    public string PSUnityID = string.Empty;

    [Space(20)]
    public string GooglePackage = string.Empty;

    [Header("Apple Ad Id's")]
    [Space(8)]
    public string APBannerID = string.Empty;

    [Space(8)]
    public string APInterstitialID = string.Empty;

    [Space(8)]
    public string APUnityID = string.Empty;

    [Space(8)]
    public string AppleURL = string.Empty;

    // Banner Settings

    [Space(20)]
    public AMPosition BannerPosition;

    // Game Settings

    [Space(20)]
    public AccountName GameAccount;

    [Space(20)]
    public GameType GameGenre;

    public bool IOSBannerTest;


   
     /// <summary>
     /// Static copies of Inspector values that outlive this instance, so the static methods can
     /// read them.
     /// </summary>
     private static string AMInterstitialLoc;
    private static string AMBannerLoc = null;


    private static string AndroidUnityIDLoc;
    private static string IOSUnityIDLoc;
    private static string AppleUrlLoc;
    private static string BannerPosLoc;
    private static string GooglePackageLoc;
    private static string AccountNameLoc;
    private static string GameGenreLoc;
    private static bool BannerTestLoc;

    /// <summary>
    /// Once set, stays true for the rest of the run, since static fields persist across scene
    /// loads.
    /// </summary>
    public static bool FirstTimeFlag;

    // Admob Objects
    public static BannerView banner;
    public static InterstitialAd interstitial;

    #endregion

    #region MonoBehaviour

    void Start()
    {
        if (FirstTimeFlag == false)
        {
            FirstTimeFlag = true;

            // Enum settings are stored as their names, which later code compares as strings such
            // as Top, Game2D and Game3D.
            BannerPosLoc = BannerPosition.ToString();
            AccountNameLoc = GameAccount.ToString();
            GameGenreLoc = GameGenre.ToString();

            AMBannerLoc = PSBannerID;
            AMInterstitialLoc = PSInterstitialID;
            AndroidUnityIDLoc = PSUnityID;

            GooglePackageLoc = GooglePackage;


            InitializeAdmobBanner();          
            InitializeAdmobInterstitial();
            InitializeUnityAds();
            InitializeChartboost();
        }
    }

    #endregion

    #region Ad Banner & Ad Interstitial For Admob

    static void InitializeAdmobBanner()
    {
        // Any position other than Top puts the banner at the bottom.
        if (BannerPosLoc.Equals("Top"))
        {
            banner = new BannerView(AMBannerLoc, AdSize.SmartBanner, AdPosition.Top);
        }

        else
        {
            banner = new BannerView(AMBannerLoc, AdSize.SmartBanner, AdPosition.Bottom);
        }

        // The banner is requested and shown at once; VisibleAdmob and HideAdmob later toggle this
        // same view.
        banner.LoadAd(createAdRequest());
        banner.Show();
    }

    /// <summary>
    /// Replaces the static interstitial with a new one and starts loading it. MainMenuScript also
    /// calls this when GameManager.first_time is set.
    /// </summary>
    public static void InitializeAdmobInterstitial()
    {
        interstitial = new InterstitialAd(AMInterstitialLoc);
        interstitial.LoadAd(createAdRequest());      
    }

    /// <summary>
    /// Shows whichever interstitial was last created; it does not request a new one.
    /// </summary>
    public static void ShowAdmobInterstitial()
    {
        interstitial.Show();
    }

    /// <summary>
    /// Game2D requests are tagged for child-directed treatment; Game3D and any other genre get an
    /// untagged request.
    /// </summary>
    static AdRequest createAdRequest()
    {
        // Ad Request Contents For 2D Games

        if (GameGenreLoc.Equals("Game2D"))
        {
            return new AdRequest.Builder().TagForChildDirectedTreatment(true).Build();
        }

        // Ad request Contents For 3D Games

        else if (GameGenreLoc.Equals("Game3D"))
        {
            return new AdRequest.Builder().Build();
        }
        return new AdRequest.Builder().Build();
    }

    public static void VisibleAdmob()
    {
        banner.Show();
    }

    public static void HideAdmob()
    {
        banner.Hide();
    }

    #endregion

    #region Ad Interstitial For Unity

    public void InitializeUnityAds()
    {
        // Initializes only where Unity Ads is supported, and always with the Android ID copied in
        // Start.
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize(AndroidUnityIDLoc);
        }        
    }

    /// <summary>
    /// Falls back to the AdMob interstitial when no Unity ad is ready.
    /// </summary>
    public static void ShowUnityAd()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();           
        }
        else
        {
            ShowAdmobInterstitial();
        }
    }

    #endregion

    #region Ad Interstitial For Chartboost

    /// <summary>
    /// Caches a Chartboost interstitial at the default location so ShowChartboost can display it.
    /// </summary>
    void InitializeChartboost()
    {
        Chartboost.cacheInterstitial(CBLocation.Default);
    }

    public static void ShowChartboost()
    {
        Chartboost.showInterstitial(CBLocation.Default);
    }

    #endregion

    #region Rate US & Load More Fun

    /// <summary>
    /// Opens the store page for GooglePackageLoc unless GameManager's exit-dialog flag is set.
    /// </summary>
    public static void RateUs()
    {
        if (!GameManager.Instance.b_ExitDialogEnable)
        {
           Application.OpenURL("market://details?id=" + GooglePackageLoc);
        }
    }

    /// <summary>
    /// Opens a store publisher search for the account chosen in GameAccount. An account name with
    /// no matching branch opens nothing, and so does an open exit dialog.
    /// </summary>
    public static void LoadMoreFun()
    {

        if (!GameManager.Instance.b_ExitDialogEnable)
        {

            if (AccountNameLoc.Equals("JalvaNex"))
            {
                // Android Market

                Application.OpenURL("market://search?q=pub:JalvaNex");
            }

            else if (AccountNameLoc.Equals("DorralorStudio"))
            {
                // Android Market

                Application.OpenURL("market://search?q=pub:Dorralor Studio");
            }

            else if (AccountNameLoc.Equals("BrameFen"))
            {
                // Android Market

                Application.OpenURL("market://search?q=pub:BrameFen");
            }

            else if (AccountNameLoc.Equals("TalriZa"))
            {
                // Android Market

                Application.OpenURL("market://search?q=pub:TalriZa");
            }

            else if (AccountNameLoc.Equals("BrataLio"))
            {
                // Android Market

                Application.OpenURL("market://search?q=pub:Top 3D Gamers");
            }

           

            else if (AccountNameLoc.Equals("SelvaLin"))
            {
                // ANDROID MARKET
                Application.OpenURL("market://search?q=pub:SelvaLin");
            }

            else if (AccountNameLoc.Equals("RenbeBex"))
            {
                // ANDROID MARKET
                Application.OpenURL("market://search?q=pub:RenbeBex");
            }
        }
    }

    #endregion
}
