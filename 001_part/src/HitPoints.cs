/*
 * Tracks hit points and their percentage. With an Animator present, damage only feeds hp_percent
 * to it; without one, the object is destroyed at zero or below.
 */
using UnityEngine;

public class HitPoints : MonoBehaviour {
	public int hitpoints;
	public float current_hitpoints;
	public float hitpoint_percent;
	
	public HitPoints () {
		hitpoints = 1000;
	}
	
	public virtual void Start () {
		// A preset current value is kept, while 0 means start full; e.g. 1000 of 1000 gives 100
		// percent.
		if(current_hitpoints == 0)
			current_hitpoints = hitpoints;
		
		hitpoint_percent = current_hitpoints / hitpoints * 100;
	}
    public virtual void damage (int the_dmg) {
		current_hitpoints -= the_dmg;
		hitpoint_percent = current_hitpoints / hitpoints * 100;
		
		var anim = GetComponent<Animator>();
		
		if(anim) {
			anim.enabled = true;
			anim.SetFloat("hp_percent", hitpoint_percent);
		}
		else {
			if(!(current_hitpoints > 0))
				Destroy(gameObject);
		}
    }

}
