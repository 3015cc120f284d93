/*
 * Shows the splash for timeToDisplayImage seconds, then fades to black and loads the scene at
 * build index nextScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashLoad : MonoBehaviour {

	public float timeToDisplayImage;
	float timeForNextLevel;
    
	public int nextScene;
    bool loadinglevel = false;

    public GameObject imageFade;

	public void Start()
	{
		timeForNextLevel = Time.time + timeToDisplayImage;
	}

	public void OnGUI()
	{
        if (Time.time >= timeForNextLevel && !loadinglevel)
        {
            // OnGUI can run several times per frame, so this flag keeps the fade and load from
            // starting twice.
            loadinglevel = true;

            // With timeout 0 the fade-in lasts about 1 s before the callback loads the scene.
            imageFade.GetComponent<ImageFade>().FadeScreen(false, 0, () =>
            {
                SceneManager.LoadScene(nextScene);
            });	

        }
	}
}
