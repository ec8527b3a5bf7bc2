using UnityEngine;

/// <summary>
/// Has no behaviour; CharacterMovement only looks it up.
/// </summary>
public class NetStatus : MonoBehaviour {
}
