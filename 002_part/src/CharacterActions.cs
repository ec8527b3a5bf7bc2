/*
 * Runs a player's highlight and hit actions over the network. Commands change synced fields on the
 * server, and every instance's Update reads those fields to show the highlight sprite and fire
 * animator triggers. CmdHit checks the direction the character faces against CharacterCollision's
 * neighbour on that side and damages that block. Update then clears the hit flags through
 * CmdResetHit once it has fired the trigger.
 */
using UnityEngine;
using UnityEngine.Networking;

public class CharacterActions : NetworkBehaviour {

	public float highlight_duration = 4f;

	public CharacterMovement character_movement;
	public CharacterCollision character_collision;

	public GameObject highlight_sprite;
	public Animator m_anim;

	[SyncVar] public bool is_enabled;
	[SyncVar] public float highlight_time;

	[SyncVar] public bool do_hit;
	[SyncVar] public bool do_hit_up;
	[SyncVar] public bool do_hit_down;

	// Use this for initialization
	void Start () {
		character_movement = gameObject.GetComponent<CharacterMovement>();
		character_collision = gameObject.GetComponent<CharacterCollision>();
	}
	
	// Update is called once per frame
	void Update () {
		highlight_sprite.gameObject.GetComponent<SpriteRenderer>().enabled = is_enabled;
		// Only the server counts the highlight down. With highlight_duration 4, the sprite turns
		// off on the first frame after about four seconds have passed.
		if(isServer) {
			if(highlight_time > 0) {
				highlight_time -= Time.deltaTime;

			} else {
				is_enabled = false;
			}
		}

		if(do_hit) {
			m_anim.SetTrigger("Hit");
			CmdResetHit();
		}

		if(do_hit_down) {
			m_anim.SetTrigger("Hit_Down");
			CmdResetHit();
		}

		if(do_hit_up) {
			m_anim.SetTrigger("Hit_Up");
			CmdResetHit();
		}
	}

	[Command] public void CmdResetHit() {
		do_hit = false;
		do_hit_down = false;
		do_hit_up = false;
	}
	/// <summary>
	/// Facing holds a single value, so at most one branch runs. Left and right share the Hit flag,
	/// while up and down each have their own.
	/// </summary>
	[Command] public void CmdHit() {
		if(character_movement.facing == CharacterMovement.FacingDir.Left && character_collision.left) {
			do_hit = true;
			var bhps = character_collision.left_block.GetComponent<BlockHitPoints>();
			bhps.TakeHit();
		} 

		if(character_movement.facing == CharacterMovement.FacingDir.Right && character_collision.right) {
			do_hit = true;
			var bhps = character_collision.right_block.GetComponent<BlockHitPoints>();
			bhps.TakeHit();
		}

		if(character_movement.facing == CharacterMovement.FacingDir.Up && character_collision.up) {
			do_hit_up = true;
			var bhps = character_collision.up_block.GetComponent<BlockHitPoints>();
			bhps.TakeHit();
		}

		if(character_movement.facing == CharacterMovement.FacingDir.Down && character_collision.down) {
			do_hit_down = true;
			var bhps = character_collision.down_block.GetComponent<BlockHitPoints>();
			bhps.TakeHit();
		}
	}

	[Command] public void CmdActivateHighlight() {
		is_enabled = true;
		highlight_time = highlight_duration;
	}

	[Command] public void CmdDeActivateHighlight() {
		is_enabled = false;
	}
}
