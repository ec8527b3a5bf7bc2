/*
 * Moves a character one grid unit at a time from flags set on a RemoteController, and refuses a
 * step when the BlockDetector on that side reports a block. Each frame it first turns an action
 * flag into damage on the block it faces, then handles a highlight request, then steps toward
 * target_position with MoveTowards. When the position equals the target, it clears is_moving,
 * is_teleporting, the four move flags and moving on the controller, and that is what lets new
 * input through. A teleport target is approached at the same speed, without any block checks.
 */
using UnityEngine;

public enum direction{ 
	UP, DOWN, LEFT, RIGHT 
}

public class CTP_Character_2D : MonoBehaviour {
	public Animator m_anim;
	public Rigidbody2D m_Rigidbody2D;
	public RemoteController m_remote_controller;
	public bool m_FacingRight;
	// These have to be the same for now, as there are some variables that are shared between this and tilesets
	public float grid_size;
	public float movement_speed;
	public int action_strength;

	/// <summary>
	/// The cell being walked to; while it differs from the transform position, the arrival check
	/// does not fire.
	/// </summary>
	private Vector3 target_position;
	private Vector3 current_position;
	public bool is_moving;

	public GameObject collision_up;
	public GameObject collision_down;
	public GameObject collision_left;
	public GameObject collision_right;

	public GameObject colliders;

	private bool collision_l_detected;
	private bool collision_r_detected;
	private bool collision_u_detected;
	private bool collision_d_detected;

	public direction facing_direction;

	// Controlled from the remote controller
	public GameObject highlight;

	/// <summary>
	/// While true, move flags are ignored and only the teleport target is approached.
	/// </summary>
	public bool is_teleporting;
	private Vector3 teleport_targetpos;

	public CTP_Character_2D () {
		m_FacingRight = true;
		grid_size = 1f;
		movement_speed = 1f;
		action_strength = 100;
		facing_direction = direction.RIGHT;
	}

	/// <summary>
	/// Also sets is_moving, so a Teleporter, which only fires on a character that is not moving,
	/// cannot fire again mid-trip.
	/// </summary>
	public virtual void teleport (Vector3 targetpos) {
		is_teleporting = true;
		is_moving = true;
		target_position = targetpos;
	}

	public virtual void Start () {
		m_anim = GetComponent<Animator>();
		m_Rigidbody2D = GetComponent<Rigidbody2D>();
		// The starting target equals the position, so the first Update counts as arrived and
		// clears any pending flags.
		target_position = transform.position;
	}

	public virtual void highlight_player () {
		var the_highlight = gameObject.GetComponentInChildren<Highlight>();
		the_highlight.highlight(11);
	}

	/// <summary>
	/// Subtracts action_strength, 100 by default, from the collider's HitPoints; with the default
	/// 1000 hit points, ten actions bring it to zero.
	/// </summary>
	public virtual void deal_damage (Collider2D the_collider) {
		if(the_collider)
		{
			var hit_point_obj = the_collider.gameObject.GetComponent<HitPoints>();
			hit_point_obj.damage(action_strength);
		}
	}

	public virtual void Update () {
		/*
		* Remote Controller Driven Input
		*/

		if(m_remote_controller) {
			/*
			 * Set state vars
			 */ 

			m_anim.SetBool("Walk", false);
			m_anim.SetBool("Walk_V", false);
			// Rotation is forced to zero each frame; horizontal facing is shown by the sign of the
			// x scale instead (see Flip).
			transform.localRotation = Quaternion.Euler(0, 0, 0);

			/* Perform Actions if player is facing right position */

			if(m_remote_controller.action && (facing_direction == direction.RIGHT)) {
				if(collision_right.GetComponent<BlockDetector>().block_detected)
					deal_damage(collision_right.GetComponent<BlockDetector>().block);
			}

			if(m_remote_controller.action && (facing_direction == direction.LEFT)) {
				if(collision_left.GetComponent<BlockDetector>().block_detected)
					deal_damage(collision_left.GetComponent<BlockDetector>().block);
			}

			if(m_remote_controller.action && (facing_direction == direction.UP)) {
				if(collision_up.GetComponent<BlockDetector>().block_detected)
					deal_damage(collision_up.GetComponent<BlockDetector>().block);
			}

			if(m_remote_controller.action && (facing_direction == direction.DOWN)) {
				if(collision_down.GetComponent<BlockDetector>().block_detected)
					deal_damage(collision_down.GetComponent<BlockDetector>().block);
			}

			/* Set action to false */

			m_remote_controller.action = false;

			/* Perform Highlight actions */

			if(m_remote_controller.highlight && highlight) {
				var highlight_obj = highlight.GetComponent<Highlight>();
				// Shows the highlight for 4 seconds; clearing the request flag makes it fire once
				// per request.
				highlight_obj.highlight(4.0f);

				m_remote_controller.highlight = false;
			}
			/*
			* Move to target position
			*/
			if(is_teleporting) {
				// A teleport moves at movement_speed like a step; with speed 1, a jump of 5 units
				// takes 5 seconds.
				transform.position = Vector3.MoveTowards(transform.position, target_position, movement_speed * Time.deltaTime);
			} else {
				if(m_remote_controller.move_left) {
			
					// A new target is only chosen when not already moving, so a flag held mid-step
					// keeps the current target. If the side is blocked, no target is set, position
					// still equals the old target, and the arrival check clears the flag.
					if(!is_moving && !collision_left.GetComponent<BlockDetector>().block_detected) {
						is_moving = true;
						target_position = transform.position;
						// Steps are exactly one unit from the current position, e.g. from x 3 to x
						// 2, whatever grid_size holds.
						target_position.x = target_position.x - 1;
					}
			
					// Flips only when horizontal facing changes; vertical moves keep the current
					// flip.
					if(m_FacingRight)
						Flip();
			
					facing_direction = direction.LEFT;
			
					if(is_moving)
						m_anim.SetBool("Walk", true);
			
					// Each frame moves at most movement_speed * deltaTime; with speed 1 at 60 fps,
					// a one-unit step takes about 60 frames.
					transform.position = Vector3.MoveTowards(transform.position, target_position, movement_speed * Time.deltaTime);
				}
			
				if(m_remote_controller.move_right) {
					if(!is_moving && !collision_right.GetComponent<BlockDetector>().block_detected) {
						is_moving = true;
						target_position = transform.position;
						target_position.x = target_position.x + 1;
					}
			
					if(!m_FacingRight)
						Flip();
			
					facing_direction = direction.RIGHT;
			
					if(is_moving)
						m_anim.SetBool("Walk", true);
			
					transform.position = Vector3.MoveTowards(transform.position, target_position, movement_speed * Time.deltaTime);
				}
			
			
				if(m_remote_controller.move_up) {
					if(!is_moving && !collision_up.GetComponent<BlockDetector>().block_detected) {
						is_moving = true;
						target_position = transform.position;
						target_position.y = target_position.y + 1;
					}
			
					if(is_moving)
						m_anim.SetBool("Walk_V", true);
			
					facing_direction = direction.UP;
			
					transform.position = Vector3.MoveTowards(transform.position, target_position, movement_speed * Time.deltaTime);
				}
			
				if(m_remote_controller.move_down) {
			
					if( !is_moving && !collision_down.GetComponent<BlockDetector>().block_detected) {
						is_moving = true;
						target_position = transform.position;
						target_position.y = target_position.y - 1;
					}
			
					facing_direction = direction.DOWN;
			
					if(is_moving)
						m_anim.SetBool("Walk_V", true);
			
					transform.position = Vector3.MoveTowards(transform.position, target_position, movement_speed * Time.deltaTime);
				}
			}
			
			/*
			* Check if targeted position has been reached
			*/
			current_position = transform.position;


			// Exact equality works because MoveTowards lands right on the target. A blocked move
			// never sets a target, so the character stays on the last one and the flags clear.
			if(current_position == target_position) {
				// Clearing moving on the controller reopens CanvasPipe's gate, so the next button
				// press can set a move flag.
				is_moving = false;
				is_teleporting = false;
				m_remote_controller.move_left = false;
				m_remote_controller.move_right = false;
				m_remote_controller.move_up = false;
				m_remote_controller.move_down = false;
				
				m_remote_controller.moving = false;
				
				/*
				* Inform remote controller that char is ready to receive input
				*/
			}
		}
	}

	
	/// <summary>
	/// Negates the x scale of both the character and the colliders object and toggles
	/// m_FacingRight, so two calls restore the original scales.
	/// </summary>
	private void Flip () {
		m_FacingRight = !m_FacingRight;
		
        Vector3 theScale = transform.localScale;
		
        theScale.x *= -1;

		Vector3 colliderScale = colliders.transform.localScale;

		colliderScale.x *= -1;

		colliders.transform.localScale = colliderScale;
		transform.localScale = theScale;
	}
}
