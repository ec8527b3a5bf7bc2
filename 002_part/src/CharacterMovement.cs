using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// Server-held state lives in SyncVars; the local player changes it only through the Cmd methods
/// below and reads it back each frame.
/// </summary>
public class CharacterMovement : NetworkBehaviour {

	// "Reference" to the canvas prefab.
	public GameObject PlayerCanvas;

	// Is this player moving to a new position?
	// This is tightly coupled with walking animation state.
	[SyncVar] public bool moving = false;

	// Holds the server's master updated desired character position.
	[SyncVar] public Vector3 target_position;

	// move speed, need this to be networked since we set it on initial connect
	// bigger speedups for bigger boards.
	[SyncVar] public float movement_speed     = 2.0f;  

	// Holds the server's master updated current character position.
	[SyncVar] public Vector3 current_position;	

	// is this character teleporting right now ?
	// ie playing the teleporting animation.
	[SyncVar] public bool is_teleporting = false;

	// am i playing the win animation?
	// (cant use the win animation trigger because it resets on connect)
	[SyncVar] public bool win_animation = false;

	// Character animation controller.
	public Animator m_anim;	

	// the matchManager
	public GameObject match_manager;

	// Is the match started ?
	[SyncVar] public bool  match_started = false;

	// Enumerates valid walking directions.
	public enum WalkDir {
		Up, 
		Down, 
		Left, 
		Right
	}

	// Cache the scaling directions.
	public Vector3 original_scale;
	public enum FacingDir {
		Up,
		Down,
		Left,
		Right
	}	

	// Direction the player is currently facing.
	// some weird animation logic is triggered
	// depending on the facing.
	[SyncVar] public FacingDir facing = FacingDir.Right;  
	/// <summary>
	/// This is the localScale applied every frame; only Left and Right change it, so Up and Down
	/// keep the last horizontal mirror.
	/// </summary>
	[SyncVar] public Vector3   facing_scale;

	// dc characters
	[SyncVar] public bool should_disconnect = false;
	

	// Sets up the default target/current position so we
	// dont get weird animation issues or attempts to walk
	// to origin.
	void Awake()
	{
		target_position  = this.gameObject.transform.position;
		current_position = this.gameObject.transform.position;
		// Both scales start equal, so the collision root starts unmirrored.
		facing_scale     = this.gameObject.transform.localScale;
		original_scale   = this.gameObject.transform.localScale;
	}		

	public CharacterCollision   character_collision;
	public CharacterActions     character_actions;			
	public GameObject           character_collision_root;	
	// Use this for initialization
	void Start () {

		// get character controller references
		character_collision = this.gameObject.GetComponent<CharacterCollision>();
		character_actions   = this.gameObject.GetComponent<CharacterActions>();						

		// Local player, setup the player in-game GUI.
		if( isLocalPlayer )
		{
			// Only the local player gets a canvas, so each client has one HUD.
			GameObject gui = Instantiate( PlayerCanvas );

			CanvasController cc = gui.GetComponent<CanvasController>();

			// bind this character to the canvas
			cc.the_player = this.gameObject;			
		}
	}

	// Update is called once per frame
	// This is the primary character update.
	void Update () {
		if( isLocalPlayer )
		{
			// disconnect player is applicable
			if( should_disconnect )
			{
				NetStatus net_status       = (NetStatus)   GameObject.FindObjectOfType( typeof( NetStatus ) );
				NetworkManager    net_mngr = (NetworkManager)GameObject.FindObjectOfType( typeof( NetworkManager ) );
				CustomNetManager  cnm      = net_mngr.GetComponent<CustomNetManager>();
				// The flag is set before StopClient, so it is already true while the client stops.
				cnm.client_should_disconnect = true;
				cnm.StopClient();				
				Application.LoadLevel( "ExitSplash" );
				
			}
		}
		
		// check for the winner's animation
		if( win_animation )
		{
			// Returning here stops all movement and position updates for a winner.
			m_anim.SetBool( "Walk", false );
			m_anim.SetTrigger( "Victory" );
			return;
		}

		// prohibit movement if the match hasnt start
		if( !match_started ) { return; }	

		// Move the character towards its target position.
		this.gameObject.transform.position = Vector3.MoveTowards( this.gameObject.transform.position,
			                                                      target_position,
			                                                      movement_speed * Time.deltaTime );

		// Face the character in their desired direction.
		this.gameObject.transform.localScale = facing_scale;

		// inverse the sprite's character controller.
		// the sprite controller rotation causes a whole fuckton of collisions
		// and i wasnt smart enough to compensate for that 
		if( facing_scale == original_scale )
		{
			// The root is scaled -1 on x whenever the sprite is mirrored, so the two flips cancel
			// and the colliders keep their world orientation.
			character_collision_root.transform.localScale = Vector3.one;
		}
		else {
			Vector3 inverse_x_scale = Vector3.one;
			inverse_x_scale.x       = -1.0f;
			character_collision_root.transform.localScale = inverse_x_scale; 
		}

		// did we move ? send position
		if( !isLocalPlayer ) { return; }

		// Tell the server our current position.
		CmdUpdateCurrentPosition();

		// the same but for rotation
		CmdUpdateFacingDirection();

		// teleportation takes precedence over walking,
		// animation-wise
		if( is_teleporting )
		{
			m_anim.SetBool( "Walk", false );
			m_anim.SetBool( "Teleport", true );
			return;
		}
		// Cleared every non-teleport frame so the animator leaves the teleport state as soon as
		// the server drops the flag.
		m_anim.SetBool( "Teleport", false );


		// Control the walking animation.
		if( current_position != target_position )
		{
			// current_position only changes after the server runs CmdUpdateCurrentPosition, so
			// this flag lags by a round trip.
			m_anim.SetBool( "Walk", true );
		}
		else 
		{
			m_anim.SetBool( "Walk", false );
		}


		// Process keypresses.
		if( Input.GetKey( KeyCode.LeftArrow  ) ){
			// send nudge command to server
			CmdNudge( WalkDir.Left );
		}
		// Keys are not exclusive and can send several nudges in one frame; the server accepts the
		// first, and the rest see target and current differ and are ignored.
		if( Input.GetKey( KeyCode.RightArrow ) ){
			// send nudge command to server
			CmdNudge( WalkDir.Right );
		}
		if( Input.GetKey( KeyCode.UpArrow    ) ){
			// send nudge command to server
			CmdNudge( WalkDir.Up );
		}
		if( Input.GetKey( KeyCode.DownArrow  ) ){
			// send nudge command to server
			CmdNudge( WalkDir.Down );
		}
	}

	// sync the new position from the client
	[Command]
	public void CmdSetTargetPosition( Vector3 new_position )
	{
		target_position = new_position;
	}

	// let the server know were teleporting
	// as opposed to walking
	[Command]
	public void CmdSetTeleportationState( bool the_state )
	{
		is_teleporting = the_state;
	}

	// only operation on the server.
	// sets the server player speed from match manager
	[Command]
	public void CmdSetMovementSpeed( float speed )
	{
		movement_speed = speed;
	}

	// This is only executed on the server, updates the player's
	// master current position, which can be synced to both client's.
	[Command]
	public void CmdUpdateCurrentPosition()
	{
		// Reads the server copy's transform, which the server moves itself in Update.
		current_position = this.gameObject.transform.position;
	}

	// sync da mirror
	[Command]
	public void CmdUpdateFacingDirection()
	{
		// Up and Down fall through both checks and leave facing_scale as it was.
		if( facing == FacingDir.Left )
		{
			Vector3 inverse_facing = original_scale;
			// Mirrors x only, e.g. (2, 2, 1) becomes (-2, 2, 1).
			inverse_facing.x *= -1;
			facing_scale      = inverse_facing;
		}

		if( facing == FacingDir.Right )
		{
			facing_scale = original_scale;
		}
	}

	// Process walk requests from keypresses.
	[Command]
	public void CmdNudge( WalkDir direction )
	{
		// code repetition from CharacterActions
        // the server walkin dont ask questions	
		NetworkManager net_mgr   = (NetworkManager)GameObject.FindObjectOfType( typeof( NetworkManager ) );
		CustomNetManager cnm     = net_mgr.GetComponent<CustomNetManager>();
		switch( direction )
		{
			case WalkDir.Left:				
				// A step is accepted only while standing still, so a held key moves one unit per
				// arrival; Vector3 == compares within a small tolerance.
				if( current_position == target_position )
				{					
					// Facing turns even when the step is blocked, so a player can face a wall.
					facing = FacingDir.Left;
					if( !character_collision.left )
					{
						Vector3 next_pos = target_position;
						next_pos.x -= 1.0f;
						target_position = next_pos;		
						// Called only after an accepted step.
						cnm.update_player_positions();
					}
				}
			break;
			case WalkDir.Right:
				if( current_position == target_position )
				{
					facing = FacingDir.Right;
					if( !character_collision.right )
					{
						Vector3 next_pos = target_position;
						next_pos.x += 1.0f;
						target_position = next_pos;	
						cnm.update_player_positions();						
					}
				}
			break;
			case WalkDir.Up:
				if( current_position == target_position )
				{
					facing = FacingDir.Up;
					if( !character_collision.up )
					{
						Vector3 next_pos = target_position;
						next_pos.y += 1.0f;
						target_position = next_pos;	
						cnm.update_player_positions();						
					}
				}
			break;
			case WalkDir.Down:
				if( current_position == target_position )
				{
					facing = FacingDir.Down;
					if( !character_collision.down )
					{
						Vector3 next_pos = target_position;
						next_pos.y -= 1.0f;
						target_position = next_pos;	
						cnm.update_player_positions();						
					}
				}
			break;
		}
	}	
}
