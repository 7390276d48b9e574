/*
 * Shows the title scene for three seconds, then loads the scene at index 1.
 */
using UnityEngine;
using System.Collections;

public class title_screen : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
        StartCoroutine(launch_game());
	}

    private IEnumerator launch_game()
    {
        yield return new WaitForSeconds(3.0f);
        Application.LoadLevel(1);
    }
}
