/*
 * Shows the SpriteRenderer for the given number of seconds after highlight is called, counting
 * down by frame time, then hides it.
 */
using UnityEngine;

public class Highlight : MonoBehaviour {
	private float time_left;
	private bool disabled;
	
	public Highlight() {
		disabled = true;
	}
	
	public virtual void highlight(float seconds) {
		disabled = false;
		time_left = 0;
		time_left += seconds;
		
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if(time_left > 0) {
			GetComponent<SpriteRenderer>().enabled = true;
			time_left -= Time.deltaTime;
		}
		
		// While disabled is true, the renderer is left untouched until the first highlight call.
		if(disabled == false && !(time_left > 0))
			GetComponent<SpriteRenderer>().enabled = false; 
	}
}
