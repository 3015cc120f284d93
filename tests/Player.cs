using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the example's scenes with the player's commands, each test from a new install.
static class Player
{
    public static UIController UI { get { return Engine.Find<UIController>(); } }
    public static Transform Ball { get { return Engine.objects.First(o => o.name == "Ball").transform; } }

    public static string Capture(Action play)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            play();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public static string Do(params string[] commands)
    {
        return Capture(() => Array.ForEach(commands, Program.Command));
    }

    // A new install past the splash, at the home menu: no saved choices, ads or store yet.
    public static string Home()
    {
        foreach (string key in new[] { "BestScore", "GameTime", "RateUsDialogShowed", "NoAds", "Language", "EnableSound" })
            PlayerPrefs.DeleteKey(key);
        StaticGeneralController.bannerAd = null;
        StaticGeneralController.interstitialAd = null;
        StaticGeneralController.timeFromLastAd = 0;
        StaticGeneralController.m_StoreController = null;
        StandInStore.approvePurchases = false;
        return Capture(() =>
        {
            Program.Start();
            Program.Command("wait 3.1");
        });
    }

    // The Game scene started, at touch to start.
    public static string NewGame()
    {
        return Home() + Do("play", "wait 0.1");
    }

    // How far the ball has rolled past the far edge of the block it stands on; NaN in the air.
    public static float PastEdge()
    {
        GameObject block = StaticGeneralController.currentBlockTouched;
        return block == null ? float.NaN : Ball.position.x - block.transform.position.x - block.transform.localScale.z / 2;
    }

    // Plays frame by frame until done, tapping when the ball reaches jumpAt past a block's far edge.
    public static bool PlayUntil(Func<bool> done, float jumpAt = -0.3f, float seconds = 30)
    {
        for (int frame = 0; frame < seconds / Engine.step; frame++)
        {
            if (done())
                return true;
            if (PastEdge() >= jumpAt)
                Do("tap");
            else
                Engine.Step();
        }
        return done();
    }

    // Runs into a block's side: no more jumps until the run ends.
    public static string GameOver()
    {
        return Capture(() => Assert.True(PlayUntil(() => StaticGeneralController.stopGame, float.PositiveInfinity)));
    }
}
