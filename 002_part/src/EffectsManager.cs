/*
 * Plays a sound clip on every client: a range-checked index goes to the server, which broadcasts
 * it for one-shot playback.
 */
using UnityEngine;
using UnityEngine.Networking;

public class EffectsManager : NetworkBehaviour {

	public AudioClip[] audio_clips;
	public AudioSource source;

	public void PlayClip(int id){

		if (id >= 0 && id < audio_clips.Length){
			CmdPlayClip(id);
		}

	}

	[Command]
	public void CmdPlayClip(int id){

		if (id >= 0 && id < audio_clips.Length){
			RpcOneShotPlayClip(id);
		}

	}

	[ClientRpc]
	public void RpcOneShotPlayClip(int id){
		source.PlayOneShot(audio_clips[id]);
	}

}
