/*
 * Checks the rules behind the jobs, one branch at a time: the store has to be initialized and has
 * to approve a purchase, each block is placed within reach of the one before it, and the speed
 * stops at 8. Other branches covered are early game overs, play-time counting after reloads, and
 * closing the rate dialog.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// The rules and branches the jobs rest on.
public class RuleTests
{
    [Fact]
    public void NoAdsIsBoughtOnlyWhenTheInitializedStorePays()
    {
        Player.Home();
        IAPManager manager = new GameObject("Store").AddComponent<IAPManager>();
        string answer = null;
        // Straight after AddComponent the store is not initialized, so the buy fails at once.
        manager.BuyNoAds(() => answer = "paid", () => answer = "failed");
        Assert.Equal("failed", answer);

        // One frame initializes the store, but the store still refuses, so nothing is saved.
        Engine.Step();
        answer = null;
        manager.BuyNoAds(() => answer = "paid", () => answer = "failed");
        Assert.Equal("failed", answer);
        Assert.NotEqual("true", PlayerPrefs.GetString("NoAds"));

        // Only an initialized store that approves pays and saves NoAds as "true".
        StandInStore.approvePurchases = true;
        manager.BuyNoAds(() => answer = "paid", () => answer = "failed");
        StandInStore.approvePurchases = false;
        Assert.Equal("paid", answer);
        Assert.Equal("true", PlayerPrefs.GetString("NoAds"));
    }

    [Fact]
    public void ABlockIsLaidAfterItsPredecessorWithinReach()
    {
        Player.NewGame();
        BlocksController controller = Engine.Find<BlocksController>();
        Transform previous = controller.blocks[2].transform, block = controller.blocks[3].transform;
        foreach (float previousY in new[] { 0f, -0.8f })
        {
            float[] lengths = new float[200];
            for (int draw = 0; draw < lengths.Length; draw++)
            {
                // The previous block is put back at x = 10 before every draw, so the gap can be
                // measured from a fixed point.
                previous.position = new Vector3(10, previousY, 0);
                controller.RandomizeBlock(block.gameObject);
                lengths[draw] = block.localScale.z;
                float gap = block.position.x - lengths[draw] / 2 - (10 + previous.localScale.z / 2);
                // The gap between the previous block's far edge and the new block's near edge is
                // 0.4445 × speed.
                Assert.Equal(0.4445f * StaticGeneralController.speed, gap, 0.001f);
                // The new block's height stays between -1 and 0.3 above the previous one, capped
                // at 0: for a previous height of -0.8 that is -1 to -0.5, for 0 it is -1 to 0.
                Assert.InRange(block.position.y, -1f, Math.Min(previousY + 0.3f, 0f));
            }
            // Across 200 draws the lengths are exactly 1, 2 and 3.
            Assert.Equal(new[] { 1f, 2f, 3f }, lengths.Distinct().OrderBy(length => length));
        }

        // Once scoring has started, a gem now and then sits near the far end of a long block.
        DiamondController gem = controller.diamond.GetComponent<DiamondController>();
        // Marks scoring as started, then redraws up to 1000 times until the gem is shown: it sits
        // on a length-3 block, 0.5 past its centre and 1 above its top.
        StaticGeneralController.startCountingScore = true;
        Player.Do("wait 2");
        for (int draw = 0; draw < 1000 && !gem.diamondWrapper.active; draw++)
            controller.RandomizeBlock(block.gameObject);
        Assert.Equal(3, block.localScale.z);
        Assert.Equal(block.position.x + 0.5f, gem.transform.position.x, 0.001f);
        Assert.Equal(block.position.y + block.localScale.y / 2 + 1, gem.transform.position.y, 0.001f);
    }

    [Fact]
    public void AnEarlyGameOverBeatsNoBestAndOpensNoRateDialogOrInterstitial()
    {
        Player.NewGame();
        // A best of 1000 is out of reach; Home reset the play time and the ad timer, so neither
        // the rate dialog nor an interstitial is due.
        PlayerPrefs.SetInt("BestScore", 1000);
        Player.Do("tap");
        string output = Player.GameOver() + Player.Do("wait 1.5");
        Assert.Equal(1000, PlayerPrefs.GetInt("BestScore"));
        Assert.False(Player.UI.showNewRecord);
        Assert.False(Player.UI.rateUsDialogRateButton.active);
        Assert.DoesNotContain("interstitial", output);
    }

    [Fact]
    public void SpeedStopsGrowingAtEight()
    {
        Player.NewGame();
        Player.Do("tap");
        // From 7.99, 0.4 s of growth is expected to stop at 8 with no overshoot.
        Player.Ball.GetComponent<BallController>().speed = 7.99f;
        Player.Do("wait 0.4");
        Assert.InRange(StaticGeneralController.speed, 8f, 8.001f);
    }

    [Fact]
    public void AfterARestartPlaySecondsAreCountedOnce()
    {
        Player.NewGame();
        // Reloading twice must not add a second counter: 3 s of waiting adds exactly 3 to both
        // timers.
        Player.Do("restart", "restart", "wait 0.1");
        StaticGeneralController.timeFromLastAd = 0;
        PlayerPrefs.SetInt("GameTime", 0);
        Player.Do("wait 3");
        Assert.Equal(3, StaticGeneralController.timeFromLastAd);
        Assert.Equal(3, PlayerPrefs.GetInt("GameTime"));
    }

    [Fact]
    public void BackClosesTheRateDialogWithoutItsPurchaseButton()
    {
        Player.NewGame();
        // 600 saved seconds makes the rate dialog due after the game over; back closes it with its
        // buttons hidden.
        PlayerPrefs.SetInt("GameTime", 600);
        Player.Do("tap");
        Player.GameOver();
        Player.Do("wait 1.1", "back");
        Assert.False(Player.UI.adsDialogBackground.active);
        Assert.False(Player.UI.rateUsDialogRateButton.active);
        Assert.False(Player.UI.adsDialogPurchaseButton.active);
    }
}
