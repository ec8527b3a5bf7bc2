/*
 * Turns UI button presses into network commands on the player object. Each movement handler sends
 * CmdNudge with one walking direction to its CharacterMovement, while the hit and highlight
 * handlers vibrate the handheld and call CharacterActions commands. Every handler does nothing
 * while the_player is unassigned.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class CanvasController : MonoBehaviour {
	public GameObject the_player;
	public void move_up() {
		if(the_player) {
			Debug.Log("Move Up");
			// The component is looked up again on each press, so a newly assigned player takes
			// effect at once.
			var the_cm_script = the_player.GetComponent<CharacterMovement>();
			the_cm_script.CmdNudge(CharacterMovement.WalkDir.Up);
		}
	}
	public void move_down() {
		if(the_player) {
			Debug.Log("Move Down");
			var the_cm_script = the_player.GetComponent<CharacterMovement>();
			the_cm_script.CmdNudge(CharacterMovement.WalkDir.Down);
		}
	}
	public void move_left() {
		if(the_player) {
			Debug.Log("Move Left");
			var the_cm_script = the_player.GetComponent<CharacterMovement>();
			the_cm_script.CmdNudge(CharacterMovement.WalkDir.Left);
		}
	}
	public void move_right() {
		if(the_player) {
			Debug.Log("Move Right");
			var the_cm_script = the_player.GetComponent<CharacterMovement>();
			the_cm_script.CmdNudge(CharacterMovement.WalkDir.Right);
		}
	}
	public void activate_highlight() {
		if(the_player) {
			Handheld.Vibrate();
			Debug.Log("Activating Highlight");
			var the_chara_script = the_player.GetComponent<CharacterActions>();
			the_chara_script.CmdActivateHighlight();
		}
	}

	public void hit() {
		if(the_player) {
			Debug.Log("Hitting");
			Handheld.Vibrate();
			var the_chara_script = the_player.GetComponent<CharacterActions>();
			the_chara_script.CmdHit();
		}
	}
}
