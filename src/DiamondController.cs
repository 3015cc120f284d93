/*
 * Controls the single collectible gem that grants the jump power-up. BlocksController places it
 * with setPosition; touching it sets the shared power-up flags and starts a timer. After
 * jumpPowerUpTimeOut seconds the timer hides the gem and allows the power-up to stop. The power-up
 * itself ends elsewhere, when a long block comes near, which also resets collected.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DiamondController : MonoBehaviour {

    public GameObject diamond;
    public float rotateSpeed;

    public GameObject diamondContainer;
    Animator diamondContainerAnimator;

    public GameObject diamondLight;
    Animator diamondLightAnimator;

    public GameObject diamondWrapper;
    /// <summary>
    /// Stays true from pickup until the power-up is ended, and stops a new gem from being placed.
    /// </summary>
    public bool collected;

    public GameObject ball;

    public int jumpPowerUpTimeOut;

    void Start () {
        diamondContainerAnimator = diamondContainer.GetComponent<Animator>();
        diamondLightAnimator = diamondLight.GetComponent<Animator>();

        // The gem is hidden 2 s after the scene starts.
        StartCoroutine(hideDiamondOnStart());
	}
	
	/// <summary>
	/// The rotation is rotateSpeed degrees per frame, not scaled by time.
	/// </summary>
	void Update () {
        //keep rotating diamond
        if (diamondWrapper.active)
            diamond.transform.Rotate(new Vector3(0, 0, rotateSpeed));
	}

    /// <summary>
    /// Any collider entering the trigger counts while the gem is visible. canStopJumpPowerUp is
    /// cleared so the power-up cannot end before the timeout.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        //start jump power up when ball take it.
        if (diamondWrapper.active)
        {
            diamondContainerAnimator.SetBool("DiamondCollected", true);
            diamondLightAnimator.SetBool("DiamondCollected", true);

            StaticGeneralController.isJumpPowerUp = true;
            StaticGeneralController.canStopJumpPowerUp = false;

            collected = true;

            if (StaticGeneralController.enableSound)
            {
                diamondContainer.GetComponent<AudioSource>().Play();
            }

            StartCoroutine(StartJumpPowerUpTimeout());
        }
    }

    /// <summary>
    /// Showing the wrapper is what makes the gem collectible and rotating again.
    /// </summary>
    public void setPosition(Vector3 position)
    {
        diamondWrapper.SetActive(true);
        transform.position = position;
    }


    IEnumerator hideDiamondOnStart()
    {
        yield return new WaitForSeconds(2.0f);
        diamondWrapper.SetActive(false);
    }

    IEnumerator StartJumpPowerUpTimeout()
    {
        // The gem stays visible, with its collected animation, for the whole timeout.
        yield return new WaitForSeconds(jumpPowerUpTimeOut);

        StaticGeneralController.canStopJumpPowerUp = true;

        diamondContainerAnimator.SetBool("DiamondCollected", false);
        diamondLightAnimator.SetBool("DiamondCollected", false);
        diamondWrapper.SetActive(false);
    }
}
