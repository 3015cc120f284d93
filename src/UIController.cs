/*
 * Runs the game's on-screen interface by reading the shared static flags in
 * StaticGeneralController every frame and turning them into animator booleans, label texts and
 * sounds. Start resets that static state, caches the animators and loads the sound and language
 * settings from PlayerPrefs. Update then shows the live score, the score milestones, the per-jump
 * bonus and the jump power-up bonus, and adds that bonus to the score when the power-up ends. The
 * button handlers restart or quit, switch language and sound, and open, close or reuse one shared
 * dialog both to remove ads and to ask for a rating. All visible text comes from applyLanguage or
 * from the dialog handlers, which pick Portuguese for "BR" and English otherwise.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class UIController : MonoBehaviour
{
	#region Public variables

	public Text scoreLabel;
	public Text accumulatedScoreLabel;

	public Image stopBackground;
	public Image divider;
	public Text finalScore;

	public GameObject bestScore;
	public GameObject bestScoreStart;

	public Text bestScoreLabel;

	public GameObject btnRestart;
	public Text btnRestartLabel;

	public GameObject btnExit;
	public Text btnExitLabel;

	public GameObject touchToStartLabel;

	public GameObject touchToStart;


	public Text bestScoreValue;

	public Text bestScoreStartValue;

	public Text bestScoreStartLabel;


	public GameObject jumpScoreContainer;

	public Text jumpScoreLabel;

	/// <summary>
	/// One-frame trigger: when other code sets it, Update shows the jump bonus text and plays its
	/// sound, then clears it in the same frame.
	/// </summary>
	public bool showJumpScoreText;

	/// <summary>
	/// World position of the jump bonus text; Update converts it to screen coordinates through the
	/// main camera every frame.
	/// </summary>
	public Vector3 jumpScoreTextPosition;


	public GameObject btnVolume;

	public GameObject btnLanguage;

	public GameObject btnRemoveAds;


	public Text btnLanguageLabel;

	public Sprite volumeOnImage;

	public Sprite volumeOffImage;

	public Image btnVolumeImage;


	public Text JumpPowerUpScoreLabel;


	public GameObject ball; 


	public int targetFps;


	public GameObject newRecordContainer;

	public Text newRecordLabel;

	/// <summary>
	/// Has an effect only while the game is stopped, because Update combines it with stopGame
	/// before passing it to the new-record animator.
	/// </summary>
	public bool showNewRecord;


	public GameObject adsRemoveDialog;

	public GameObject adsDialogBackground;

	public Text adsDialogHeaderLabel;

	public Text adsDialogContentLabel;

	public Text adsDialogBackButtonLabel;

	public GameObject adsDialogPurchaseButton;

	public Text adsDialogPurchaseButtonLabel;

	public GameObject rateUsDialogRateButton;

	public Text rateUsDialogRateButtonLabel;

	/// <summary>
	/// Start replaces whatever is assigned here with the AdManager on this same GameObject.
	/// </summary>
	public AdManager adManager;
	#endregion

	#region Private variables

	Animator accumulatedScoreLabelAnimator;

	Animator stopBackgroundAnimator;
	Animator dividerAnimator;
	Animator finalScoreAnimator;
	Animator scoreAnimator;

	Animator bestScoreAnimator;
	Animator bestScoreStartAnimator;

	Animator btnRestartAnimator;
	Animator btnExitAnimator;
	Animator jumpScoreLabelAnimator;

	Animator btnVolumeAnimator;
	Animator btnLanguageAnimator;

	Animator btnRemoveAdsAnimator;

	Animator jumpPowerUpScoreAnimator;


	/// <summary>
	/// Fractional bonus that builds up during a jump power-up; only its integer part is shown and
	/// later added to the score.
	/// </summary>
	float jumpPowerUpScore;

	/// <summary>
	/// Integer bonus from the previous frame; comparing it with the current one plays one tick
	/// sound for each whole point gained.
	/// </summary>
	int previousJumpPowerUpScore;


	BallController ballController;


	/// <summary>
	/// Open state of the single dialog shared by the remove-ads and rate-us flows; every open or
	/// close path flips it rather than setting it.
	/// </summary>
	bool showAdsRemoveDialog;


	Animator newRecordAnimator;


	Animator adsRemoveDialogAnimator;

	#endregion

	#region Public Methods

	/// <summary>
	/// Must run before the first Update, which uses every cached animator and the ball controller
	/// without null checks.
	/// </summary>
	void Start ()
	{
		accumulatedScoreLabelAnimator = accumulatedScoreLabel.GetComponent<Animator>();

		stopBackgroundAnimator = stopBackground.GetComponent<Animator>();
		dividerAnimator = divider.GetComponent<Animator>();
		finalScoreAnimator = finalScore.GetComponent<Animator>();
		scoreAnimator = scoreLabel.GetComponent<Animator>();

		bestScoreAnimator = bestScore.GetComponent<Animator>();
		bestScoreStartAnimator = bestScoreStart.GetComponent<Animator>();

		btnRestartAnimator = btnRestart.GetComponent<Animator>();
		btnExitAnimator = btnExit.GetComponent<Animator>();

		jumpScoreLabelAnimator = jumpScoreLabel.GetComponent<Animator>();

		btnVolumeAnimator = btnVolume.GetComponent<Animator>();
		btnLanguageAnimator = btnLanguage.GetComponent<Animator>();
		btnRemoveAdsAnimator = btnRemoveAds.GetComponent<Animator>();

		jumpPowerUpScoreAnimator = JumpPowerUpScoreLabel.GetComponent<Animator>();

		ballController = ball.GetComponent<BallController>();

		newRecordAnimator = newRecordContainer.GetComponent<Animator>();

		adsRemoveDialogAnimator = adsRemoveDialog.GetComponent<Animator>();

		adsDialogBackground.SetActive(false);

		Application.targetFrameRate = targetFps;

		// Static fields survive scene loads, so restartGame's reload of the "Game" scene depends
		// on this reset; setting accumulatedScore to 10 makes 20 the first score milestone.
		StaticGeneralController.touchToStart = true;
		StaticGeneralController.stopGame = false;
		StaticGeneralController.score = 0;
		StaticGeneralController.accumulatedScore = 10;
		StaticGeneralController.currentBlockTouched = null;
		StaticGeneralController.startCountingScore = false;
		StaticGeneralController.scoreMultiplier = 1;
		StaticGeneralController.isJumpPowerUp = false;
		StaticGeneralController.canStopJumpPowerUp = false;
		StaticGeneralController.canDecreaseSpeed = false;

		jumpPowerUpScore = 0;

		adManager = GetComponent<AdManager>();


		// PlayerPrefs.GetString returns an empty string for a missing key, so on the first run
		// sound defaults to on and the language to "BR".
		if (PlayerPrefs.GetString("EnableSound") == string.Empty)
		{
			PlayerPrefs.SetString("EnableSound", "Yes");
		}

		if (PlayerPrefs.GetString("Language") == string.Empty)
		{
			PlayerPrefs.SetString("Language", "BR");
		}

		StaticGeneralController.language = PlayerPrefs.GetString("Language");
		StaticGeneralController.enableSound = PlayerPrefs.GetString("EnableSound") == "Yes" ? true : false;

		applyLanguage();
	}
	
	void Update ()
	{
		int tempScore = (int)StaticGeneralController.score;
		finalScore.text = tempScore.ToString();

		// The "GameStoped" parameter has a different meaning per element: some follow stopGame
		// only, some touchToStart only, and some either one.
		stopBackgroundAnimator.SetBool("GameStoped", StaticGeneralController.stopGame);
		dividerAnimator.SetBool("GameStoped", StaticGeneralController.stopGame);
		finalScoreAnimator.SetBool("GameStoped", StaticGeneralController.stopGame);

		scoreAnimator.SetBool("GameStoped", (StaticGeneralController.stopGame || StaticGeneralController.touchToStart));

		bestScoreAnimator.SetBool("GameStoped", StaticGeneralController.stopGame);
		bestScoreStartAnimator.SetBool("GameStoped", StaticGeneralController.touchToStart);

		btnRestartAnimator.SetBool("GameStoped", StaticGeneralController.stopGame);
		btnExitAnimator.SetBool("GameStoped", (StaticGeneralController.stopGame || StaticGeneralController.touchToStart));

		btnLanguageAnimator.SetBool("GameStoped", (StaticGeneralController.touchToStart));
		btnVolumeAnimator.SetBool("GameStoped", (StaticGeneralController.touchToStart));

		newRecordAnimator.SetBool("ShowNewRecord", (StaticGeneralController.stopGame && showNewRecord));

		jumpScoreLabelAnimator.SetBool("ShowJumpScoreText", showJumpScoreText);

		jumpScoreContainer.transform.position = Camera.main.WorldToScreenPoint(jumpScoreTextPosition);

		if (showJumpScoreText)
		{
			jumpScoreLabel.text = "+" + (StaticGeneralController.blockScore * StaticGeneralController.scoreMultiplier * 2);

			if (StaticGeneralController.enableSound)
			{
				jumpScoreLabel.GetComponent<AudioSource>().Play();
			}
		}

		// Clearing here makes each set of showJumpScoreText show the text and play the sound for
		// exactly one frame.
		showJumpScoreText = false;

		// Best score, language and volume icon are read from PlayerPrefs only on the start and
		// game-over screens, not during play.
		if (StaticGeneralController.stopGame || StaticGeneralController.touchToStart)
		{
			bestScoreValue.text = PlayerPrefs.GetInt("BestScore").ToString();
			bestScoreStartValue.text = PlayerPrefs.GetInt("BestScore").ToString();

			btnLanguageLabel.text = PlayerPrefs.GetString("Language");

			btnVolumeImage.sprite = (PlayerPrefs.GetString("EnableSound") == "Yes" ? volumeOnImage : volumeOffImage);
		}

		if (!StaticGeneralController.stopGame && !StaticGeneralController.touchToStart)
		{
			scoreLabel.text = tempScore.ToString();

			accumulatedScoreLabel.GetComponent<Animator>().SetBool("ShowAccumScoreText", false);

			// Milestones double: starting from 10, score 20 matches 20 % 20 and stores 20, so the
			// next match needs 40 % 40, then 80. Storing the score also stops the same score from
			// triggering again on later frames.
			if (tempScore > 0 && tempScore % (StaticGeneralController.accumulatedScore * 2) == 0)
			{
				accumulatedScoreLabel.text = tempScore.ToString();
				accumulatedScoreLabelAnimator.SetBool("ShowAccumScoreText", true);

				StaticGeneralController.accumulatedScore = tempScore;

				if (StaticGeneralController.enableSound)
				{
					accumulatedScoreLabel.GetComponent<AudioSource>().Play();
				}
			}
		}

		touchToStartLabel.SetActive(StaticGeneralController.touchToStart);
		jumpPowerUpScoreAnimator.SetBool("ShowJumpPowerUpScoreText", StaticGeneralController.isJumpPowerUp);

		// Puts the power-up bonus label just to the right of and slightly below the ball,
		// recomputed every frame as the ball moves.
		JumpPowerUpScoreLabel.transform.position = Camera.main.WorldToScreenPoint(ball.transform.position + new Vector3(1f, -0.1f, 0));

		if (StaticGeneralController.isJumpPowerUp)
		{
			previousJumpPowerUpScore = (int)jumpPowerUpScore;

			// Grows at twice the ball's speed per second; for example, speed 5 at 60 fps adds
			// about 0.167 a frame, so the shown integer rises about every six frames.
			jumpPowerUpScore += Time.deltaTime * (ballController.speed * 2);

			JumpPowerUpScoreLabel.text = "+" + (int)jumpPowerUpScore;

			if (StaticGeneralController.enableSound && (int)jumpPowerUpScore > previousJumpPowerUpScore)
			{
				JumpPowerUpScoreLabel.GetComponent<AudioSource>().pitch += 0.1f;
				JumpPowerUpScoreLabel.GetComponent<AudioSource>().Play();
			}
		}
		else
		{
			// Runs once after a power-up ends: the integer bonus is added to the score, the tick
			// pitch returns to 1 and the counters reset so this branch does not repeat.
			if (jumpPowerUpScore > 0)
			{
				JumpPowerUpScoreLabel.GetComponent<AudioSource>().pitch = 1;
				StaticGeneralController.score += ((int)jumpPowerUpScore);

				jumpPowerUpScore = 0;
				previousJumpPowerUpScore = 0;
			}
		}
	}

	public void restartGame()
	{
		if (StaticGeneralController.enableSound)
		{
			btnRestart.GetComponent<AudioSource>().Play();
		}

		SceneManager.LoadScene("Game");
	}

	public void exitGame()
	{
		if (StaticGeneralController.enableSound)
		{
			btnExit.GetComponent<AudioSource>().Play();
		}

		Application.Quit();
	}

	public void startGame()
	{
		StaticGeneralController.touchToStart = false;
		StaticGeneralController.stopGame = false;

		touchToStart.SetActive(false);
	}

	public void changeLanguage()
	{
		// Toggles between "BR" and "EN"; any other stored value becomes "BR".
		PlayerPrefs.SetString("Language", (StaticGeneralController.language == "BR" ? "EN" : "BR"));
		StaticGeneralController.language = PlayerPrefs.GetString("Language");

		if (StaticGeneralController.enableSound)
		{
			btnLanguage.GetComponent<AudioSource>().Play();
		}

		applyLanguage();
	}

	public void enableSound()
	{
		// Stores the opposite of the current flag and then flips the flag, so the click sound
		// plays only when sound is switched on.
		PlayerPrefs.SetString("EnableSound", (StaticGeneralController.enableSound ? "No" : "Yes"));
		StaticGeneralController.enableSound = !StaticGeneralController.enableSound;

		if (StaticGeneralController.enableSound)
		{
			btnVolume.GetComponent<AudioSource>().Play();
		}
	}

	/// <summary>
	/// Any language other than "BR" gets the English texts.
	/// </summary>
	public void applyLanguage()
	{
		if (StaticGeneralController.language == "BR")
		{
			bestScoreLabel.text = "Melhor:";
			bestScoreStartLabel.text = "Melhor:";
			touchToStartLabel.GetComponent<Text>().text = "Toque para iniciar";
			btnRestartLabel.text = "Reiniciar";
			btnExitLabel.text = "Sair";
			newRecordLabel.text = "Novo Recorde";

			adsDialogHeaderLabel.text = "Remover Anúncios";
			adsDialogContentLabel.text = "Adquira o TapLeap Premium e livre-se dos banners e anúncios em tela cheia entre os jogos.";
			adsDialogBackButtonLabel.text = "Voltar";
			adsDialogPurchaseButtonLabel.text = "Adquirir";

			rateUsDialogRateButtonLabel.text = "Claro";
		}
		else
		{
			bestScoreLabel.text = "Best:";
			bestScoreStartLabel.text = "Best:";
			touchToStartLabel.GetComponent<Text>().text = "Touch to start";
			btnRestartLabel.text = "Restart";
			btnExitLabel.text = "Exit";
			newRecordLabel.text = "New Record";

			adsDialogHeaderLabel.text = "Remove Ads";
			adsDialogContentLabel.text = "Buy TapLeap Premium and get rid of banners and full screen ads between games.";
			adsDialogBackButtonLabel.text = "Back";
			adsDialogPurchaseButtonLabel.text = "Buy";

			rateUsDialogRateButtonLabel.text = "Of course";
		}
	}

	public void openAdsRemoveDialog(GameObject button)
	{
		if (StaticGeneralController.enableSound && button != null)
		{
			button.GetComponent<AudioSource>().Play();
		}

		showAdsRemoveDialog = !showAdsRemoveDialog;
		adsRemoveDialogAnimator.SetBool("ShowDialog", showAdsRemoveDialog);
		adsDialogBackground.SetActive(showAdsRemoveDialog);

		// When the rate button is showing, the dialog is in rate-us mode, so closing it only hides
		// that button. Otherwise the purchase button is toggled together with the dialog.
		if (!rateUsDialogRateButton.active)
		{
			adsDialogPurchaseButton.SetActive(!adsDialogPurchaseButton.active);
		}
		else
		{
			rateUsDialogRateButton.SetActive(false);
		}
	}

	public void BuyPremium(GameObject button)
	{
		if (StaticGeneralController.enableSound)
		{
			button.GetComponent<AudioSource>().Play();
		}

		// Both callbacks hide the pressed button and leave the dialog open with an OK back button.
		// The first shows a thank-you message and the second an error message.
		IAPManager.Instance.BuyNoAds(
			() => {
				button.SetActive(false);

				if (StaticGeneralController.language == "BR")
				{
					adsDialogContentLabel.text = "Obrigado por adquirir o TapLeap Premium! Aproveite o jogo.";
					adsDialogBackButtonLabel.text = "OK";
				}
				else
				{
					adsDialogContentLabel.text = "Thank you for buying TapLeap Premium! Enjoy the game.";
					adsDialogBackButtonLabel.text = "OK";
				}
			}, 
			() =>
			{
				button.SetActive(false);

				if (StaticGeneralController.language == "BR")
				{
					adsDialogContentLabel.text = "Algo deu errado! Tente novamente mais tarde.";
					adsDialogBackButtonLabel.text = "OK";
				}
				else
				{
					adsDialogContentLabel.text = "Something went wrong! Please try again later.";
					adsDialogBackButtonLabel.text = "OK";
				}
			}
		);
	}

	public void OpenRateUsDialog()
	{
		// After one second, reuses the remove-ads dialog with rate-us texts and the rate button.
		// Clearing "GameTime" and setting "RateUsDialogShowed" records that the prompt was shown.
		StartCoroutine(Timeout(1, () =>
			{
				if (StaticGeneralController.language == "BR")
				{
					adsDialogHeaderLabel.text = "E ai?";
					adsDialogContentLabel.text = "Está gostando do jogo? Deixe sua opinião para os outros jogadores. Avalie-nos!";
					adsDialogBackButtonLabel.text = "Não obrigado";
				}
				else
				{
					adsDialogHeaderLabel.text = "So";
					adsDialogContentLabel.text = "Are you enjoying the game? Share your opinion with other players. Rate-us!";
					adsDialogBackButtonLabel.text = "No thanks";
				}

				showAdsRemoveDialog = !showAdsRemoveDialog;
				adsRemoveDialogAnimator.SetBool("ShowDialog", showAdsRemoveDialog);
				adsDialogBackground.SetActive(showAdsRemoveDialog);

				rateUsDialogRateButton.SetActive(true);

				PlayerPrefs.DeleteKey("GameTime");
				PlayerPrefs.SetString("RateUsDialogShowed", "true");
			})
		);
	}

	public void RateUs(GameObject button)
	{
		if (StaticGeneralController.enableSound)
		{
			button.GetComponent<AudioSource>().Play();
		}

		Application.OpenURL("market://details?id=com.quanelix.tapleap");

		// Flips the shared dialog state, so it closes only if it was open, and hides the rate
		// button so the next open shows the remove-ads form.
		showAdsRemoveDialog = !showAdsRemoveDialog;
		adsRemoveDialogAnimator.SetBool("ShowDialog", showAdsRemoveDialog);
		adsDialogBackground.SetActive(showAdsRemoveDialog);
		rateUsDialogRateButton.SetActive(false);
	}

	#endregion

	#region Private Methods

	/// <summary>
	/// Coroutine that waits the given number of whole seconds of scaled game time before running
	/// the callback on the main thread.
	/// </summary>
	IEnumerator Timeout(int timeout, System.Action callback) 
	{
		yield return new WaitForSeconds(timeout);
		callback();
	}

	#endregion
}
