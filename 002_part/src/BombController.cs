/*
 * Turns a bomb pickup into damage: a player on it spawns an explosion at each listed block and
 * sets that block's hit points to zero, then the bomb destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class BombController : NetworkBehaviour {

	public GameObject explosion;

	public List<GameObject> to_destroy;

	void OnTriggerStay2D(Collider2D coll)
	{


		if (coll.gameObject.tag == "Player")
		{
			CharacterMovement character_movement = coll.gameObject.GetComponent<CharacterMovement>();
			if (character_movement.current_position == character_movement.target_position) 
			{
				foreach (GameObject block in to_destroy) 
				{
					// Destroyed blocks compare as null in Unity and are skipped, so the list may
					// still hold blocks that are already gone.
					if(block)
					{
						CmdSpawnExplosion(block);
						block.GetComponent<BlockHitPoints>().CmdSetHp(0);
					}
				}
				Debug.Log ("Bomb Collected");
				Destroy (this.gameObject);
			}
		}
	}

	[Command]
	public void CmdSpawnExplosion(GameObject block)
	{
		Debug.Log ("Bomb");
		if (block && explosion) {
			GameObject cloned_explosion = Instantiate(explosion, block.gameObject.transform.position, Quaternion.identity);
			NetworkServer.Spawn(cloned_explosion);
		}
	}
}
