using UnityEngine;
using UnityEngine.SceneManagement;

public class HomeUiController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void startGame()
    {
        SceneManager.LoadScene("Game");
        // The sound is started after the scene load call and may be cut off when the scene
        // changes.
        GetComponent<AudioSource>().Play();
    }

    public void exitGame()
    {
        Application.Quit();
        GetComponent<AudioSource>().Play();
    }

    public void loadAbout()
    {    
        GetComponent<AudioSource>().Play();
    }
}
