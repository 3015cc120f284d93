/*
 * Plays each job from a fresh state and checks what the player would see. Most tests start through
 * Player.Home or Player.NewGame, which clear the saved PlayerPrefs keys and the ad and store
 * statics. They then drive the game with text commands through Player.Do, where "wait N" advances
 * engine time. Checks fall into three kinds: the console text captured during those commands
 * (lines such as "sound: X", "scene loaded: Y", "banner shown"), the static
 * StaticGeneralController fields, and the UIController's labels and objects. All of this state is
 * static and shared, so the tests rely on the assembly-wide setting in Player.cs that turns off
 * parallel runs.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// One test for each job in JOBS.md, played through the example as the player plays it.
public class JobTests
{
    /// <summary>
    /// True only when the Animator holds the key and its value is boolean true; a missing key gives
    /// false rather than an error.
    /// </summary>
    static bool Shows(GameObject shown, string animatorValue)
    {
        return shown.GetComponent<Animator>().values.TryGetValue(animatorValue, out object value) && (bool)value;
    }

    [Fact]
    public void SplashFadesInStaysFadesToBlackThenLoadsHome()
    {
        // Starts from the splash itself instead of Player.Home, which waits straight past it.
        Player.Capture(Program.Start);
        Image image = Engine.Find<Image>();
        // The expected timeline: at 0.5 s the fade-in is about half done, at 1.5 s the image is
        // hidden while the splash stays, at 2.5 s it is back and half faded to black.
        Player.Do("wait 0.5");
        Assert.InRange(image.color.a, 0.4f, 0.6f);
        Player.Do("wait 1");
        Assert.False(image.gameObject.active);
        Player.Do("wait 1");
        Assert.True(image.gameObject.active);
        Assert.InRange(image.color.a, 0.4f, 0.6f);
        // Home is expected by 3.1 s, the same wait that Player.Home uses to get past the splash.
        Assert.Contains("scene loaded: Home", Player.Do("wait 0.6"));
    }

    [Fact]
    public void HomeMenuPlaysAboutExits()
    {
        Player.Home();
        // About only plays the Home sound; after Trim the output must be exactly that one line.
        Assert.Equal("sound: Home", Player.Do("about").Trim());
        Assert.Contains("scene loaded: Game", Player.Do("play"));
        // Play left the home menu, so the menu is reloaded before exit is tried.
        Player.Home();
        Assert.StartsWith("quit", Player.Do("exit"));
        Assert.True(Engine.quit);
    }

    [Fact]
    public void GameOpensOnTouchToStartWithBestAndOneThemeThenATapStarts()
    {
        Player.NewGame();
        // The best score is saved after the scene has started, so the label is expected to pick it
        // up during the following 0.1 s wait.
        PlayerPrefs.SetInt("BestScore", 7);
        Player.Do("wait 0.1");
        Assert.Equal("Toque para iniciar", Player.UI.touchToStartLabel.GetComponent<Text>().text);
        Assert.Equal("7", Player.UI.bestScoreStartValue.text);
        // Gathers the Theme value of every Animator that has one: eleven themed objects, all with
        // the same theme in 0 to 2.
        int[] themes = Engine.objects.Select(o => o.GetComponent<Animator>()).Where(a => a != null && a.values.ContainsKey("Theme")).Select(a => (int)a.values["Theme"]).ToArray();
        Assert.Equal(11, themes.Length);
        Assert.Single(themes.Distinct());
        Assert.InRange(themes[0], 0, 2);

        Player.Do("tap");
        Assert.False(StaticGeneralController.touchToStart);
        Assert.False(Player.UI.touchToStart.active);
        Assert.False(Player.UI.touchToStartLabel.active);
    }

    [Fact]
    public void BallCameraAndBackgroundRunRightTogetherAsTheSpeedGrows()
    {
        Player.NewGame();
        Transform camera = Camera.main.transform, background = Engine.objects.First(o => o.name == "Background").transform;
        float ball = Player.Ball.position.x, view = camera.position.x, back = background.position.x;
        Player.Do("tap", "wait 1");
        // The 5 to 5.2 window fits about one second at a speed that starts near 5 and has grown to
        // 5.05 by the end.
        Assert.InRange(Player.Ball.position.x - ball, 5f, 5.2f);
        Assert.Equal(Player.Ball.position.x - ball, camera.position.x - view, 3);
        Assert.Equal(Player.Ball.position.x - ball, background.position.x - back, 3);
        Assert.Equal(5.05f, StaticGeneralController.speed, 2);
    }

    [Fact]
    public void LateJumpScoresDoubleTheBlockValueAndShowsIt()
    {
        Player.NewGame();
        Player.Do("tap");
        // PlayUntil checks done before it taps, so it stops on the first scoring frame where the
        // ball is 0.15 past the block's far edge, without jumping; the tap below is the late jump.
        Assert.True(Player.PlayUntil(() => StaticGeneralController.startCountingScore && Player.PastEdge() >= 0.15f, 0.15f));
        float score = StaticGeneralController.score, height = Player.Ball.position.y;
        string output = Player.Do("tap");
        Assert.Contains("sound: Ball jump", output);
        Assert.Contains("sound: jumpScoreLabel", output);
        // A late jump scores double the block value: +2 here, shown on the jump label.
        Assert.Equal(score + 2, StaticGeneralController.score);
        Assert.Equal("+2", Player.UI.jumpScoreLabel.text);
        Player.Do("wait 0.1");
        Assert.True(Player.Ball.position.y > height + 0.5f);
    }

    [Fact]
    public void BlocksAreLaidOutAheadAndEachPassedBlockScoresOnce()
    {
        Player.NewGame();
        GameObject tutorial = Engine.objects.First(o => o.name == "Tutorial");
        BlocksController blocks = Engine.Find<BlocksController>();
        Player.Do("tap");
        Assert.True(tutorial.active);
        // The first block landed on after the start is blocks[1].
        Assert.True(Player.PlayUntil(() => StaticGeneralController.currentBlockTouched == blocks.blocks[1]));
        Assert.True(StaticGeneralController.startCountingScore);
        int landings = 1;
        GameObject landed = blocks.blocks[1];
        // currentBlockTouched is null in the air, so each change to a different non-null block
        // counts as one landing; playing stops at the sixth.
        Player.PlayUntil(() =>
        {
            GameObject block = StaticGeneralController.currentBlockTouched;
            if (block != null && block != landed)
            {
                landings++;
                landed = block;
            }
            return landings == 6;
        });
        // The latest landing may not be scored yet, so the score is landings minus one or
        // landings, that is 5 or 6.
        Assert.InRange(StaticGeneralController.score, landings - 1, landings);
        Assert.False(tutorial.active);
        // blocks[0] has been passed and laid out again ahead of the ball.
        Assert.True(blocks.blocks[0].transform.position.x > Player.Ball.position.x);

        // Pushing the speed just under 5.5 is expected to raise blockScore to 3 within half a
        // second.
        Player.Ball.GetComponent<BallController>().speed = 5.49f;
        Player.PlayUntil(() => false, seconds: 0.5f);
        Assert.Equal(3, StaticGeneralController.blockScore);
    }

    [Fact]
    public void MilestonesPopUpAtTwiceTheLastOne()
    {
        Player.NewGame();
        Player.Do("tap");
        // Traced: 20 pops up, which sets the next milestone to 40; 30 does not reach it, so it
        // stays silent; 40 pops up and sets 80; 80 pops up.
        foreach (int score in new[] { 20, 30, 40, 80 })
        {
            StaticGeneralController.score = score;
            string output = Player.Do("wait 0.02");
            bool milestone = score != 30;
            Assert.Equal(milestone, Shows(Player.UI.accumulatedScoreLabel.gameObject, "ShowAccumScoreText"));
            Assert.Equal(milestone, output.Contains("sound: accumulatedScoreLabel"));
        }
        Assert.Equal("80", Player.UI.accumulatedScoreLabel.text);
    }

    [Fact]
    public void GemStartsAFlightWhoseBonusIsAddedWhenItEndsOverALongBlock()
    {
        Player.NewGame();
        Player.Do("tap");
        Player.PlayUntil(() => StaticGeneralController.startCountingScore);
        Vector3 ball = Player.Ball.position;
        // Puts the gem just ahead of and above the ball so it is hit within the next 0.1 s.
        Engine.Find<DiamondController>().setPosition(new Vector3(ball.x + 0.6f, ball.y + 0.5f, ball.z));
        Assert.Contains("sound: DiamondContainer", Player.Do("wait 0.1"));
        Assert.True(StaticGeneralController.isJumpPowerUp);

        // Four seconds later the flight goes on, with the ball held high at 7 to 7.5.
        Player.Do("wait 4");
        Assert.True(StaticGeneralController.isJumpPowerUp);
        Assert.InRange(Player.Ball.position.y, 7f, 7.5f);
        float view = Camera.main.transform.position.x;
        Player.Do("wait 0.02");
        // During the flight the camera moves 2 × speed per second, so one frame covers 2 × speed ×
        // Engine.step.
        Assert.Equal(2 * StaticGeneralController.speed * Engine.step, Camera.main.transform.position.x - view, 3);
        // The flight bonus label reads "+4" followed by one digit, that is +40 to +49.
        Assert.Matches(@"^\+4\d$", Player.UI.JumpPowerUpScoreLabel.text);

        Assert.True(Player.PlayUntil(() => !StaticGeneralController.isJumpPowerUp));
        int bonus = int.Parse(Player.UI.JumpPowerUpScoreLabel.text.Substring(1));
        float score = StaticGeneralController.score;
        Player.Do("wait 0.02");
        // When the flight ends the bonus is added, possibly together with one block's score in the
        // same 0.02 s.
        Assert.InRange(StaticGeneralController.score - score, bonus, bonus + StaticGeneralController.blockScore);
        Assert.True(Player.PlayUntil(() => StaticGeneralController.currentBlockTouched != null, seconds: 2));
        // The flight ends over a long block, one whose length is above 2.
        Assert.True(StaticGeneralController.currentBlockTouched.transform.localScale.z > 2);
    }

    [Fact]
    public void SideHitEndsTheRunAndSavesANewBest()
    {
        Player.NewGame();
        Player.Do("tap");
        Player.PlayUntil(() => StaticGeneralController.score >= 1);
        // Player.GameOver never taps, so the ball runs into a block's side.
        string output = Player.GameOver() + Player.Do("wait 0.1");
        int score = (int)StaticGeneralController.score;
        Assert.True(score >= 1);
        Assert.Contains("sound: Ball gameover", output);
        // Home deleted BestScore, so any score of 1 or more is saved as a new best.
        Assert.Equal(score, PlayerPrefs.GetInt("BestScore"));
        Assert.Equal(score.ToString(), Player.UI.finalScore.text);
        Assert.True(Shows(Player.UI.newRecordContainer, "ShowNewRecord"));
        // Portuguese is the label language when no Language is saved.
        Assert.Equal("Novo Recorde", Player.UI.newRecordLabel.text);
    }

    [Fact]
    public void RestartReloadsTheRunKeepingTheBestAndExitQuits()
    {
        Player.NewGame();
        Player.Do("tap");
        Player.PlayUntil(() => StaticGeneralController.score >= 1);
        Player.GameOver();
        int best = PlayerPrefs.GetInt("BestScore");
        // Restart reloads the Game scene and resets the run's statics, while the saved best still
        // appears on the start screen.
        Assert.Contains("scene loaded: Game", Player.Do("restart", "wait 0.1"));
        Assert.True(StaticGeneralController.touchToStart);
        Assert.False(StaticGeneralController.stopGame);
        Assert.Equal(0, StaticGeneralController.score);
        Assert.Equal(best.ToString(), Player.UI.bestScoreStartValue.text);
        Assert.Contains("quit", Player.Do("exit"));
        Assert.True(Engine.quit);
    }

    [Fact]
    public void LanguageSwitchesEveryLabelAndIsKept()
    {
        Player.NewGame();
        // The language command switches to English, saves "EN" and relabels every screen at once.
        Player.Do("language", "wait 0.02");
        Assert.Equal("EN", PlayerPrefs.GetString("Language"));
        Assert.Equal("EN", Player.UI.btnLanguageLabel.text);
        Assert.Equal("Touch to start", Player.UI.touchToStartLabel.GetComponent<Text>().text);
        Assert.Equal("Best:", Player.UI.bestScoreStartLabel.text);
        Assert.Equal("Restart", Player.UI.btnRestartLabel.text);
        Assert.Equal("Remove Ads", Player.UI.adsDialogHeaderLabel.text);
        // The saved language survives the reload; a second switch goes back to Portuguese.
        Player.Do("restart", "wait 0.1");
        Assert.Equal("Touch to start", Player.UI.touchToStartLabel.GetComponent<Text>().text);
        Player.Do("language");
        Assert.Equal("Toque para iniciar", Player.UI.touchToStartLabel.GetComponent<Text>().text);
    }

    [Fact]
    public void SoundSwitchesOffAndOnWithItsIconAndIsKept()
    {
        Player.NewGame();
        // Switching the sound off plays nothing, not even the switch itself, and later buttons and
        // the reload stay silent, which shows that "No" is saved.
        Assert.DoesNotContain("sound:", Player.Do("sound", "removeads", "back", "restart", "wait 0.1"));
        Assert.Equal("No", PlayerPrefs.GetString("EnableSound"));
        Assert.Equal("volumeOff", Player.UI.btnVolumeImage.sprite.name);
        Player.Do("tap");
        // A game over plays no sound either while it is switched off.
        Assert.DoesNotContain("sound:", Player.GameOver());

        // Switching the sound back on plays the button sound at once and swaps the icon.
        Assert.Contains("sound: btnVolume", Player.Do("sound"));
        Assert.Equal("volumeOn", Player.UI.btnVolumeImage.sprite.name);
    }

    [Fact]
    public void RemoveAdsDialogOpensWithItsPurchaseButtonAndBackClosesIt()
    {
        Player.NewGame();
        // The dialog's Animator shows it, and its background and purchase button are turned on
        // together; back turns all three off.
        Assert.Contains("sound: btnRemoveAds", Player.Do("removeads"));
        Assert.True(Shows(Player.UI.adsRemoveDialog, "ShowDialog"));
        Assert.True(Player.UI.adsDialogBackground.active);
        Assert.True(Player.UI.adsDialogPurchaseButton.active);
        Player.Do("back");
        Assert.False(Shows(Player.UI.adsRemoveDialog, "ShowDialog"));
        Assert.False(Player.UI.adsDialogBackground.active);
        Assert.False(Player.UI.adsDialogPurchaseButton.active);
    }

    [Fact]
    public void BuyingPremiumThanksAndDropsTheAdsOrSaysWhatWentWrong()
    {
        Player.NewGame();
        Player.Do("language", "removeads");
        // With the store refusing purchases, the dialog shows the English error, hides the
        // purchase button, saves no NoAds and destroys no ad.
        string output = Player.Do("buy", "wait 0.1");
        Assert.Equal("Something went wrong! Please try again later.", Player.UI.adsDialogContentLabel.text);
        Assert.False(Player.UI.adsDialogPurchaseButton.active);
        Assert.NotEqual("true", PlayerPrefs.GetString("NoAds"));
        Assert.DoesNotContain("destroyed", output);

        // NewGame clears the saved English, so the thanks below is in Portuguese.
        Player.NewGame();
        StandInStore.approvePurchases = true;
        output = Player.Do("removeads", "buy", "wait 0.1");
        // The store goes back to refusing right after the buy, so no later command sees approval.
        StandInStore.approvePurchases = false;
        Assert.StartsWith("Obrigado", Player.UI.adsDialogContentLabel.text);
        Assert.False(Player.UI.adsDialogPurchaseButton.active);
        Assert.Equal("true", PlayerPrefs.GetString("NoAds"));
        Assert.Contains("banner destroyed", output);
        Assert.Contains("interstitial destroyed", output);
    }

    [Fact]
    public void AfterTenMinutesOfPlayAGameOverOpensTheRateDialog()
    {
        Player.NewGame();
        // 599 saved seconds plus the one-second wait reaches 600, ten minutes of play.
        PlayerPrefs.SetInt("GameTime", 599);
        Player.Do("wait 1", "tap");
        Player.GameOver();
        // The rate dialog is expected between 0.9 and 1.1 s after the game over.
        Player.Do("wait 0.9");
        Assert.False(Player.UI.rateUsDialogRateButton.active);
        Player.Do("wait 0.2");
        Assert.True(Player.UI.rateUsDialogRateButton.active);
        Assert.True(Shows(Player.UI.adsRemoveDialog, "ShowDialog"));
        // The rate dialog reuses the remove-ads dialog's Animator and header label.
        Assert.Equal("E ai?", Player.UI.adsDialogHeaderLabel.text);
        Assert.Equal("true", PlayerPrefs.GetString("RateUsDialogShowed"));
        // Showing it marks it as shown and resets the play time to 0.
        Assert.Equal(0, PlayerPrefs.GetInt("GameTime"));
        // Rate opens a store link and closes the dialog.
        Assert.Contains("open url: market://details?id=", Player.Do("rate"));
        Assert.False(Shows(Player.UI.adsRemoveDialog, "ShowDialog"));
        Assert.False(Player.UI.rateUsDialogRateButton.active);
    }

    [Fact]
    public void BannerShowsOffPlayAndAnInterstitialFollowsAGameOverOnceItsTimeHasCome()
    {
        // The banner appears as soon as the game scene starts.
        Assert.Contains("banner shown", Player.NewGame());
        // At 59 s since the last ad, the one-second wait brings it to 60.
        StaticGeneralController.timeFromLastAd = 59;
        InterstitialAd first = StaticGeneralController.interstitialAd;
        Assert.Contains("banner hidden", Player.Do("tap", "wait 1"));
        // After the game over the banner returns, the interstitial shows and the ad timer restarts
        // from 0.
        string output = Player.GameOver() + Player.Do("wait 1.1");
        Assert.Contains("banner shown", output);
        Assert.Contains("interstitial shown", output);
        Assert.InRange(StaticGeneralController.timeFromLastAd, 0, 1);
        // The shown interstitial is replaced by a new one that is already loaded.
        Assert.NotSame(first, StaticGeneralController.interstitialAd);
        Assert.True(StaticGeneralController.interstitialAd.IsLoaded());
    }
}
