using UnityEngine;
using UnityEngine.Networking;

public class DirectionCheck : NetworkBehaviour {

	[SyncVar] public bool        collision_detected = false;
	[SyncVar] public GameObject  block              = null;

	// FixedUpdate is called once per physics step
	void FixedUpdate () 
	{
		// reset on tick 
		collision_detected = false;
		// Triggers fire after FixedUpdate in the same step, so these are set again while an
		// overlap persists.
		block              = null;
	}

	// Determine if we are in contact with a block...or rather another GameObject.
	void OnTriggerStay2D( Collider2D other )
	{	
		// Only "Block" tagged objects count; with several, the last reported one is kept.
		if( other.tag == "Block" )
		{
			collision_detected = true;
			block              = other.gameObject;			
		}				
	}
}
