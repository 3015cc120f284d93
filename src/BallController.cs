/*
 * Runs the player's ball in an endless side-scroller: Update moves the ball, camera and background
 * together and slowly raises the speed. FixedUpdate reads input and applies jumps and extra fall
 * acceleration. The collision callbacks decide between landing and game over. State is shared with
 * other scripts through StaticGeneralController, mainly the speed, score, stopGame/touchToStart
 * gates and the jump power-up flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class BallController : MonoBehaviour {

    public Rigidbody rigidBody;
    /// <summary>
    /// Set only by the block collision callbacks, and required for a jump to start in FixedUpdate.
    /// </summary>
    bool isLanded;
    bool jump;

    public float jumpForce;
    public float speed;
    public AudioClip gameOverSound;
    public GameObject background;

    public GameObject UIRef;
    UIController UI;

    AudioSource audioSource;

	void Start () {      
        // Start copies the inspector speed into both shared speed fields, which other scripts read
        // from then on.
        rigidBody = GetComponent<Rigidbody>();

        StaticGeneralController.speed = speed;
        StaticGeneralController.startSpeed = speed;

        UI = UIRef.GetComponent<UIController>();
        audioSource = GetComponent<AudioSource>();  
	}

	void Update () {
        //if game is running
        if (!StaticGeneralController.stopGame && !StaticGeneralController.touchToStart)
        {
            //move X axis if jump power up is disable
            if (!StaticGeneralController.isJumpPowerUp)
            {
                // Ball, main camera and background all shift by the same distance each frame, so
                // the view follows the ball.
                transform.Translate(Vector3.right * speed * Time.deltaTime);
                Camera.main.transform.Translate(Vector3.right * speed * Time.deltaTime);
                background.transform.Translate(Vector3.right * speed * Time.deltaTime);
            }
            //move X and Y if jump power up is enable
            else
            {
                // During the power-up the ball moves at double speed and is held in the band y 7
                // to 7.5: below it the ball climbs at 1 unit/s, above it it sinks at 1 unit/s, and
                // inside it it moves only forward.
                if (transform.position.y < 7f)
                    transform.Translate((Vector3.up + Vector3.right * speed * 2f) * Time.deltaTime);
                else if (transform.position.y > 7.5f)
                    transform.Translate((Vector3.down + Vector3.right * speed * 2f) * Time.deltaTime);
                else
                    transform.Translate((Vector3.right * speed * 2f) * Time.deltaTime);

                
                Camera.main.transform.Translate(Vector3.right * (speed * 2f) * Time.deltaTime);
                background.transform.Translate(Vector3.right * (speed * 2f) * Time.deltaTime);
            }
        }

        //increase speed when game is running
        if (!StaticGeneralController.stopGame && !StaticGeneralController.touchToStart && speed < 8)
        {
            // Speed grows by 0.05 per second while below 8; going from 5 to 8 takes about 60 s.
            // The check runs before the add, so speed can end slightly above 8.
            speed += Time.deltaTime * 0.05f;
            StaticGeneralController.speed = speed;
        }
	}

    void FixedUpdate () {
        //jump action event
        if (!StaticGeneralController.stopGame && !StaticGeneralController.touchToStart)
            jump = (Input.GetButton("Fire1") || Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) && isLanded ? true : false;

        //perform jump
        if (jump)
        {
            //add score if ball jumps in the right position
            if(transform.position.x >= StaticGeneralController.currentBlockTouched.transform.position.x + StaticGeneralController.currentBlockTouched.transform.localScale.z / 2 + 0.1f
                && StaticGeneralController.startCountingScore)
            {
                // The score popup is placed at the ball's lower edge. The bonus is given only when
                // the jump starts at least 0.1 past the far edge of the touched block, with the
                // block's z scale used as its length along x.
                Vector3 jumpScoreTextPosition = new Vector3(transform.position.x, transform.position.y - transform.localScale.y / 2, transform.position.z);
                UI.jumpScoreTextPosition = jumpScoreTextPosition;
                UI.showJumpScoreText = true;

                // The jump bonus is double the normal block score, e.g. blockScore 10 × multiplier
                // 1 × 2 = 20.
                StaticGeneralController.score += StaticGeneralController.blockScore * StaticGeneralController.scoreMultiplier * 2;
            }

            if (StaticGeneralController.enableSound)
            {
                audioSource.Play();
            }

            //add jump force to ball
            rigidBody.AddForce(new Vector3(0, jumpForce, 0), ForceMode.Impulse);
        }

        //increase ball velocity if it's not jumping
        if (!isLanded && !StaticGeneralController.isJumpPowerUp)
        {
            // While airborne, outside the power-up, the ball gets an extra 20 units/s² of downward
            // speed on top of gravity.
            Vector3 velocity = rigidBody.velocity;
            velocity.y -= 20f * Time.deltaTime;
            rigidBody.velocity = velocity;
        }

        //set velocity to zero if ball has jump power up enable
        if (StaticGeneralController.isJumpPowerUp)
        {
            // During the power-up, zeroing the velocity and making the body kinematic leave the
            // Translate calls in Update as the only motion.
            rigidBody.velocity = new Vector3();
        }

        //enable gravity and kinematic depending on jump power up state
        rigidBody.useGravity = !StaticGeneralController.isJumpPowerUp;
        rigidBody.isKinematic = StaticGeneralController.isJumpPowerUp;
    }

    /// <summary>
    /// The ball's centre below the block's top surface means it struck the block's side, which ends
    /// the game; otherwise it landed on top.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        //verify if ball is in a block
        if (collision.gameObject.tag.Equals("Block"))
        {
            //verify if ball fell down 
            if (transform.position.y < (collision.gameObject.transform.position.y + (collision.gameObject.transform.localScale.y / 2)))
            {
                // The best score is stored as an int, so the fractional part of the float score is
                // dropped.
                if((int)StaticGeneralController.score > PlayerPrefs.GetInt("BestScore"))
                {
                    PlayerPrefs.SetInt("BestScore", (int)StaticGeneralController.score);
                    UI.showNewRecord = true;
                }
                else
                {
                    UI.showNewRecord = false;
                }                

                // The rate dialog opens only while the "RateUsDialogShowed" pref is not "true" and
                // the "GameTime" pref is at least 600.
                if (PlayerPrefs.GetString("RateUsDialogShowed") != "true" && PlayerPrefs.GetInt("GameTime") >= 600)
                {
                    UI.OpenRateUsDialog();
                }

                // While touchToStart is set, a side hit does not set stopGame.
                StaticGeneralController.stopGame = StaticGeneralController.touchToStart ? false : true;
                StaticGeneralController.startCountingScore = false;
                
                if (StaticGeneralController.enableSound)
                {
                    GetComponent<AudioSource>().clip = gameOverSound;
                    GetComponent<AudioSource>().Play();
                }

                // An interstitial ad is requested on every side hit.
                UI.adManager.showInterstitialAd(ADType.GAMEOVER);
            }
            //set props if is in the surface of a block when collision
            else
            {
                // Landing on top enables the next jump and records the block for the jump-bonus
                // position check.
                isLanded = true;
                StaticGeneralController.currentBlockTouched = collision.gameObject;
                // Scoring starts on landing on "Cube_1" while the score is still 0.
                if (StaticGeneralController.score == 0 && collision.gameObject.name.Equals("Cube_1"))
                {
                    StaticGeneralController.startCountingScore = true;
                }
            }
        }
    }

    //called on lost the surface of a block
    private void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.tag.Equals("Block"))
        {
            // Leaving any block clears both the landed flag and the touched block, which are set
            // together on landing.
            isLanded = false;
            StaticGeneralController.currentBlockTouched = null;
        }
    }

}
