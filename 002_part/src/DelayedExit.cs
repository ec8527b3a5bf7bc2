using UnityEngine;
using System.Collections;

public class DelayedExit : MonoBehaviour {
	
    // Seconds to wait before quitting.
    public float showSplashTimeout = 5.0f;

	// Use this for initialization
	void Start () 
	{
        // Started by name, so the coroutine method must stay DelayedQuit.
        StartCoroutine( "DelayedQuit" );
	}

	// Enforce a minimum splash screen iime.
	IEnumerator DelayedQuit()
	{
		// Scaled time; with timeScale at zero this never finishes.
		yield return new WaitForSeconds( showSplashTimeout );
        Debug.Log( "Exiting" );
        Application.Quit();
	}

}
