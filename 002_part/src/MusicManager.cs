/*
 * Plays the same music on every client. A local call goes to a server Command, which checks the
 * clip index and broadcasts a ClientRpc that sets the clip and loop flag on each client's source,
 * then plays it. faster_active is a SyncVar set on the server. A Player-tagged collider entering
 * the trigger switches to track 1, looping.
 */
using UnityEngine;
using UnityEngine.Networking;

public class MusicManager : NetworkBehaviour
{
    public AudioClip[] audio_clips;
    public AudioSource source;

    [SyncVar]
    public bool faster_active;

    //netcode
    public void PlayTrack(int id, bool doloop)
    {
        CmdPlayTrack(id, doloop);
    }

    [Command]
    public void CmdPlayTrack(int id, bool doloop)
    {
        // Out-of-range ids are dropped here, so RpcPlayTrack indexes audio_clips without a check.
        if (id >= 0 && id < audio_clips.Length)
        {
            RpcPlayTrack(id, doloop);
        }
    }

    [Command]
    public void CmdStopTrack()
    {
        RpcStopTrack();
    }

    [ClientRpc]
    public void RpcPlayTrack(int id, bool doloop)
    {
        source.clip = audio_clips[id];
        source.loop = doloop;
        source.Play();
    }

    [ClientRpc]
    public void RpcStopTrack()
    {
        source.Stop();
    }

    [Command]
    private void CmdSetFasterActive()
    {
        faster_active = true;
    }

    //switches to the faster track once a player enters the trigger
    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (!faster_active && coll.gameObject.tag == "Player")
        {
            // Setting it locally too makes later trigger entries on this instance skip before the
            // server's synced value arrives.
            faster_active = true;
            CmdSetFasterActive();
            PlayTrack(1, true);
        }
    }
}
