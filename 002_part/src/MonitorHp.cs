/*
 * Declares an animator state behaviour that overrides no callbacks.
 */
using UnityEngine;

public class MonitorHp : StateMachineBehaviour {
}
