using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Server-authoritative contact state: the server copies each side's detector result into SyncVars
/// so every client sees the same flags and blocks without running its own detection.
/// </summary>
public class CharacterCollision : NetworkBehaviour
{
    //this script is to check whether the character is colliding with something in Up, Down, Left and Right, also they will
    //keep the block which they are colliding with and keep it in the respected variables. Also opprents, blocks and props can refer
    //to these info

    [SyncVar]
    public bool up = false;
    /// <summary>
    /// A GameObject SyncVar only reaches clients as a networked object; a block without a
    /// NetworkIdentity will not arrive on clients.
    /// </summary>
    [SyncVar]
    public GameObject up_block;
    [SyncVar]
    public bool down = false;
    [SyncVar]
    public GameObject down_block;
    [SyncVar]
    public bool left = false;
    [SyncVar]
    public GameObject left_block;
    [SyncVar]
    public bool right = false;
    [SyncVar]
    public GameObject right_block;

    public GameObject detector_up;
    public GameObject detector_down;
    public GameObject detector_left;
    public GameObject detector_right;

    private void Update() {
        // Only the server writes these; on clients the values come from sync.
        if (isServer) {
            up = detector_up.GetComponent<DirectionCheck>().collision_detected;
            down = detector_down.GetComponent<DirectionCheck>().collision_detected;
            left = detector_left.GetComponent<DirectionCheck>().collision_detected;
            right = detector_right.GetComponent<DirectionCheck>().collision_detected;
            up_block = detector_up.GetComponent<DirectionCheck>().block;
            down_block = detector_down.GetComponent<DirectionCheck>().block;
            left_block = detector_left.GetComponent<DirectionCheck>().block;
            right_block = detector_right.GetComponent<DirectionCheck>().block;
        }
    }
}
