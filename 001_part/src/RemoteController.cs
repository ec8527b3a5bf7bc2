/*
 * Holds input flags that a UI sets and the character reads and clears after each step.
 */
using UnityEngine;

public class RemoteController : MonoBehaviour {
	public bool move_up;
	public bool move_down;
	public bool move_left;
	public bool move_right;
	public bool moving;
	public bool action;
	public bool highlight;
	
	public RemoteController () {
	}
}
