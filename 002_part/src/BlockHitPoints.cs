/*
 * Tracks a block's hit points as network-synced values and mirrors the remaining percentage into
 * the animator parameter hp_percent. Damage comes in fixed steps of 100 through TakeHit or the
 * server command CmdTakeHit, while CmdSetHp sets an exact value; each path recomputes the
 * percentage from current and maximum hit points.
 */
using UnityEngine.Networking;
using UnityEngine;

public class BlockHitPoints : NetworkBehaviour {

	[SyncVar] public float hitpoints = 1000;
	[SyncVar] public float current_hitpoints;
	[SyncVar] public float hitpoint_percent = 100;

	public GameObject impulse;
	public Animator animator;

	void Awake () {
		current_hitpoints = hitpoints;
	}
	public void TakeHit()
	{
		Debug.Log("Taking Hit");
		current_hitpoints -=100;
		// With the default maximum of 1000, one hit leaves 900, giving 90 percent.
		hitpoint_percent = (current_hitpoints / hitpoints) *100;
		animator.SetFloat ("hp_percent", hitpoint_percent);
		GameObject effects_manager = GameObject.Find ("EffectsManager");
		if(effects_manager)
		{
			EffectsManager effects_manager_script = effects_manager.GetComponent<EffectsManager> ();
			effects_manager_script.CmdPlayClip (4);
		}
	}
	[Command]
	public void CmdTakeHit()
	{
		Debug.Log("Taking Hit");
		current_hitpoints -=100;
		hitpoint_percent = (current_hitpoints / hitpoints) *100;
		animator.SetFloat ("hp_percent", hitpoint_percent);
	}
	[Command]
	public void CmdSetHp(float hp)
	{
		current_hitpoints = hp;
		hitpoint_percent = (current_hitpoints / hitpoints) * 100;
		animator.SetFloat ("hp_percent", hitpoint_percent);
	}

	[Command]
	public void CmdSpawnImpulse()
	{
		if (impulse) {
			GameObject cloned_impulse = Instantiate (impulse, this.gameObject.transform.position, Quaternion.identity);
			NetworkServer.Spawn (cloned_impulse);
		}
	}
}
