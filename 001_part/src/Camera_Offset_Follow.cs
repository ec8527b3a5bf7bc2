using UnityEngine;

/// <summary>
/// Moves this object toward the target in the XY plane only, keeping the depth it started with; it
/// holds still while within max_distance.
/// </summary>
public class Camera_Offset_Follow : MonoBehaviour {
	public GameObject target;
	public float max_distance;
	public float speed;

	private float original_z;
	private Vector3 source_vector;
	private Vector3 target_vector;

	public Camera_Offset_Follow() {
		speed = 100.0f;
	}

	public virtual void Start () {
		original_z = gameObject.transform.position.z;
	}
	
	public virtual void Update () {
		source_vector = gameObject.transform.position;
		target_vector = target.transform.position;

		source_vector.z = original_z;
		target_vector.z = original_z;

		var distance = Vector3.Distance (source_vector, target_vector);

		if(distance > max_distance) {
			// The lerp fraction is deltaTime times speed and Lerp holds it at 1, so with speed 100
			// any frame of 0.01 s or more snaps onto the target.
			var lerped_vector = Vector3.Lerp(source_vector, target_vector, (Time.deltaTime * speed));
			lerped_vector.z = original_z;

			gameObject.transform.position = lerped_vector;
		}
	}
}
