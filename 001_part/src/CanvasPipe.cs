/*
 * Forwards UI button calls to the RemoteController on controller_network_node by setting its
 * flags. The move methods act only while moving is false and then set moving, so one step is
 * accepted until the character clears it on arrival. Attack is gated the same way but does not set
 * moving, and highlight is never gated.
 */
using UnityEngine;

public class CanvasPipe : MonoBehaviour {

	public GameObject controller_network_node;
	
	public CanvasPipe () {
	}
	
	// Use this for initialization
	public virtual void Start () {
	}

	// Update is called once per frame
	public virtual void Update () {
	}
	
    public virtual void move_up (bool move_bool) {
		if(controller_network_node) {
			var controller = controller_network_node.GetComponent<RemoteController>();
			
			// Passing false sets no direction but still sets moving; since no target changes, the
			// character's arrival check clears it on its next frame.
			if(controller && !controller.moving) {
				controller.move_up = move_bool;
				controller.moving = true;
			}
		}
    }
	
    public virtual void move_right (bool move_bool) {
		if(controller_network_node) {
			var controller = controller_network_node.GetComponent<RemoteController>();
			
			if(controller && !controller.moving) {
				controller.move_right = move_bool;
				controller.moving = true;
			}
		}
    }
	
    public virtual void move_left (bool move_bool) {
		if(controller_network_node) {
			var controller = controller_network_node.GetComponent<RemoteController>();
			
			if(controller && !controller.moving) {
				controller.move_left = move_bool;
				controller.moving = true;
			}
		}
    }
	
    public virtual void move_down (bool move_bool) {
		if(controller_network_node) {
			var controller = controller_network_node.GetComponent<RemoteController>();

			if(controller && !controller.moving) {
				controller.move_down = move_bool;
				controller.moving = true;
			}				
		}
    }
	
    public virtual void attack (bool attack_bool) {
		if(controller_network_node) {
			var controller = controller_network_node.GetComponent<RemoteController>();
			
			// Action requests arriving during a step are dropped, not queued.
			if(controller && !controller.moving)
				controller.action = true;
				
		}
    }
	
    public virtual void highlight (bool attack_bool) {
		if(controller_network_node) {
			var controller = controller_network_node.GetComponent<RemoteController>();
			
			if(controller)
				controller.highlight = true;
		}
    }

}
