/*
 * Holds game state as static members shared by every script, so the values persist across scene
 * loads. These include the score, speed, game-state gates, power-up flags, sound and ad settings.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;

public static class StaticGeneralController {

    //para que no se pierda con el reload de la escena
    public static float score { set; get; }
    public static GameObject currentBlockTouched { set; get; }
    public static GameObject currentBlockCounting { set; get; }    
    /// <summary>
    /// Game logic in the ball and block scripts runs only while stopGame and touchToStart are both
    /// false.
    /// </summary>
    public static bool stopGame { set; get; }
    public static bool startCountingScore { set; get; }
    public static bool touchToStart { set; get; }
    public static int accumulatedScore { set; get; }
    /// <summary>
    /// Written each frame by BallController while it speeds up, and read by BlocksController for
    /// block spacing and score steps.
    /// </summary>
    public static float speed { set; get; }
    public static bool enableSound { set; get; }    
    public static string language { set; get; }
    public static int scoreMultiplier { set; get; }    
    public static int blockScore { set; get; }
    /// <summary>
    /// Set on gem pickup; cleared only once canStopJumpPowerUp is true and a block longer than 2 is
    /// near the ball.
    /// </summary>
    public static bool isJumpPowerUp { set; get; }
    public static bool canStopJumpPowerUp { set; get; }
    public static float startSpeed { set; get; }

    public static bool canDecreaseSpeed { set; get; }    
    public static int timeFromLastAd { set; get; }
    public static InterstitialAd interstitialAd { set; get; }
    public static BannerView bannerAd { set; get; }
    public static bool bannerIsVisible { set; get; }

    public static IStoreController m_StoreController;    
    public static IExtensionProvider m_StoreExtensionProvider;
}
