/*
 * Makes a tk2d sprite blink by switching its alpha between zero and one, holding each state for a
 * random time.
 */
using UnityEngine;
using System.Collections;

public class BlinkEffect : MonoBehaviour
{
    private float time;
	// Use this for initialization
	void Start ()
    {
       StartCoroutine(blinkEffect());
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    /// <summary>
    /// Each pass hides the sprite, then shows it, each for a random 0 to 1 second, then starts the
    /// next pass, so the blinking repeats without end.
    /// </summary>
    IEnumerator blinkEffect()
    {
        this.gameObject.GetComponent<tk2dSprite>().color = new Color(1,1,1,0);
        time= Random.Range(0f,1f);
        yield return new WaitForSeconds(time);

        this.gameObject.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 1);
        time = Random.Range(0f, 1f);
        yield return new WaitForSeconds(time);

        StartCoroutine(blinkEffect());
    }
}
