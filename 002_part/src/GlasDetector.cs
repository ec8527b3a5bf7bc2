/*
 * Releases a stone when a player enters this trigger: the server makes its Rigidbody2D
 * non-kinematic and sets the synced activated flag.
 */
using UnityEngine.Networking;
using UnityEngine;

public class GlasDetector : NetworkBehaviour {

	[SyncVar] public bool activated;
	public GameObject the_stone;
	
	// Update is called once per frame
	void Update () {
		// Repeating the change every frame lets each instance apply it once activated reaches it.
		if (activated) 
		{
			the_stone.GetComponent<Rigidbody2D> ().isKinematic = false;
		}
	}

	void OnTriggerStay2D(Collider2D coll)
	{
		if(!activated && coll.gameObject.tag == "Player")
		{
			CmdActivateStone();
		}
	}

	[Command]
	void CmdActivateStone()
	{
		if (the_stone) 
		{
			the_stone.GetComponent<Rigidbody2D> ().isKinematic = false;
			activated = true;
		}
	}
}
