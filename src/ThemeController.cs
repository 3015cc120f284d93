/*
 * Picks one random theme at scene start and passes it as the "Theme" int to the Animators on the
 * background, ball, trail and every block, so they all match.
 */
using UnityEngine;

public class ThemeController : MonoBehaviour {

    public GameObject background;
    public GameObject[] blocks;
    public GameObject ball;
    public GameObject ballTrail;

    public int themesCount;

	void Start () {

        // Set a random number for every theme element
        int number = Random.Range(0, themesCount);

        // Random.Range with ints excludes the upper bound, so the number is between 0 and
        // themesCount - 1.
        background.GetComponent<Animator>().SetInteger("Theme", number);
        ball.GetComponent<Animator>().SetInteger("Theme", number);
        ballTrail.GetComponent<Animator>().SetInteger("Theme", number);

        if (blocks.Length > 0)
        {
            for (int i = 0; i < blocks.Length; i++)
            {
                blocks[i].GetComponent<Animator>().SetInteger("Theme", number);
            }
        }

    }
}
