/*
 * Once match_started is set, moves this object toward a point y_distance below where it stood at
 * Awake, at movement_speed units per second, and destroys it on arrival. For example, a start at y
 * 20 gives a target at y 5.
 */
using UnityEngine;
using UnityEngine.Networking;

public class FlagDriver : NetworkBehaviour {

	[SyncVar] public bool match_started;
	[SyncVar] public Vector3 target_position;

	public float  y_distance     = 15.0f;
	public float  movement_speed = 2.0f;

    void Awake()
    {
		Vector3 init_off = this.gameObject.transform.position;
		init_off.y -= y_distance;
		target_position = init_off;
    }

    public void Update()
    {	
		if( match_started )
		{
			this.gameObject.transform.position = Vector3.MoveTowards( this.gameObject.transform.position,
			                                                      target_position,
			                                                      movement_speed * Time.deltaTime );

			// The equality test succeeds because MoveTowards returns the target itself once the
			// remaining distance fits within one frame's step.
			if( this.gameObject.transform.position == target_position )
			{
				Destroy( this.gameObject );
			}
		}		
    } 
}
