/*
 * Marks a trigger zone as blocked while a collider carrying HitPoints stays inside it. It keeps
 * that collider in block so the character can damage it, and tints the highlight material red
 * while blocked and white otherwise.
 */
using UnityEngine;

public class BlockDetector : MonoBehaviour {
	
	public GameObject highlight_object;
	private Material the_material;
	public bool block_detected;
	public Collider2D block;
	
	public BlockDetector () {
		
	}
	
	public virtual void Start () {
		the_material = highlight_object.GetComponent<Renderer>().material;
	}
	
	public virtual void Update () {
		
		// Clears the flag when no collider is stored or the stored one has been destroyed.
		if(!block) {
			block_detected = false;
			if(highlight_object)
				the_material.color = Color.white;
		}
	}
	
	public virtual void OnTriggerStay2D(Collider2D other) {
		var hit_point_obj = other.gameObject.GetComponent<HitPoints>();
			
		if(hit_point_obj) {
			block_detected = true;
			block = other;
			
			if(highlight_object)
				the_material.color = Color.red;
			}
	}
	
	public virtual void OnTriggerExit2D(Collider2D other) {
		var hit_point_obj = other.gameObject.GetComponent<HitPoints>();
			
		if(hit_point_obj) {
			block_detected = false;
			if(highlight_object)
				the_material.color = Color.white;
			}	
	}
}
