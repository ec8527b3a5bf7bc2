using UnityEngine;

public class FlagWatcher : MonoBehaviour {

	// Introduce the flag asset into the scene.
	public GameObject flag_object;

	// flag object render animator, has scale intro from 0 ~ 'x' over a fixed length.
	public Animator flag_animator;


	// Use this for initialization
	void Start () {
		flag_animator = flag_object.GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {

		// when the flag becomes available, announce its presence.
		if( flag_animator && flag_animator.GetBool( "FlagReady" ) )
		{
			// Latches true; nothing here sets it back.
			this.GetComponent<Animator>().SetBool( "FlagReady", true );
		} 
	}
}
