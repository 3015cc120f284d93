/// <summary>
/// The moments the game asks for an interstitial, each as the wait in whole seconds that
/// AdManager.showInterstitialAd takes before showing it.
/// </summary>
public static class ADType
{
    // After a game over, with the same one-second pause the rate-us dialog takes.
    public const int GAMEOVER = 1;
}
