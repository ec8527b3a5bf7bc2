/*
 * On entering this state, tells the scene's MatchManager object to mark the players ready through
 * CmdSetPlayersReady.
 */
using UnityEngine;

public class CountdownStartMatch : StateMachineBehaviour {
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		var match_manager_object = GameObject.Find("MatchManager");
		var mc = match_manager_object.GetComponent<MatchManager>();
		mc.CmdSetPlayersReady(true);
	}
}
