/*
 * Keeps the splash up until at least two seconds of real time have passed since startup, then
 * loads the Main scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour
{
	private void Awake()
	{
		StartCoroutine(DelayInit(0.1f)); 
	}

	IEnumerator DelayInit(float time)
	{
		yield return new WaitForSeconds(time);
		Init();
	}

	private void Init()
	{
		// For example, at 0.5s it waits 1.5s more; past 2s it loads at once, but only if Splash is
		// the active scene.
		if(Time.realtimeSinceStartup >= 2.0f)
		{
			if (SceneManager.GetActiveScene().name == "Splash")
            {
                SceneManager.LoadScene("Main");
            }
            return;
		}
		StartCoroutine(DelayLoadScene(2.0f - Time.realtimeSinceStartup));
	}

	
	IEnumerator DelayLoadScene(float time)
	{
		yield return new WaitForSeconds(time);
		SceneManager.LoadScene("Main");
	}


}
