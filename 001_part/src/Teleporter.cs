/*
 * A pad that, when a character that is not moving stands in its trigger, sends it to the paired
 * target_teleporter and disables both pads for reactivation_time seconds. While inactive, a pad
 * fades its alpha down toward 0.5; once active, it fades back up. Neither fade runs while its
 * animator's teleporting flag is set.
 */
using UnityEngine;

public class Teleporter : MonoBehaviour {

	public bool is_active;
	public GameObject target_teleporter;
	public float reactivation_time;
	public float current_reactivation_time;
	public Animator the_animator;
	
	/*
	* Target transportation vars
	*/
	
	public Teleporter target_comp;
	public Animator target_animator;
	
	
	public Teleporter () {
		is_active = true;
		reactivation_time = 5;
	}

	// Use this for initialization
	public virtual void Start () {
		the_animator = GetComponent<Animator>();
		
		/*
		* Get the target vars
		*/
		
		target_comp = target_teleporter.GetComponent<Teleporter>();
		target_animator = target_teleporter.GetComponent<Animator>()	;
	}

	// Update is called once per frame
	public virtual void Update () {
		/*
		* Calculate reactivation time
		*/ 
		
		if(current_reactivation_time > 0) {
			// The pad stays inactive until the countdown reaches zero or below; the default is 5
			// seconds.
			is_active = false;
			current_reactivation_time -= Time.deltaTime;
		} else 
			is_active = true;
		
		/*
		* Calculate Alpha
		*/
		
		if(is_active) {
			// Alpha changes by 2 per second, so going from 0.5 back to 1 takes about a quarter
			// second.
			if(gameObject.GetComponent<Renderer>().material.color.a <= 1.0f) {
				if(!the_animator.GetBool("teleporting")) {
					float alpha = gameObject.GetComponent<Renderer>().material.color.a + (Time.deltaTime * 2);
					var source_color = gameObject.GetComponent<Renderer>().material.color;
					source_color.a = alpha;
					
					gameObject.GetComponent<Renderer>().material.color = source_color;
				}
			}
		} else {
			// Fading stops once alpha falls below 0.5.
			if(gameObject.GetComponent<Renderer>().material.color.a >= 0.5f) {
				if(!the_animator.GetBool("teleporting")) {
					float alpha = gameObject.GetComponent<Renderer>().material.color.a - (Time.deltaTime * 2);
					var source_color = gameObject.GetComponent<Renderer>().material.color;
					source_color.a = alpha;
					
					gameObject.GetComponent<Renderer>().material.color = source_color;
				}
			}
		}
	}
	
	public virtual void OnTriggerStay2D(Collider2D other) {
		var controller = other.GetComponent<CTP_Character_2D>();
		
		if(controller && is_active && !controller.is_moving) {
			
			/*
			* Calculate overlap corection
			*/
			
			var pos_1 = gameObject.transform.position;
			var pos_2 = other.gameObject.transform.position;
			var target_pos = target_teleporter.gameObject.transform.position;
			// The character keeps its offset from the pad: pad (2,0), character (2.2,0) and target
			// (8,3) give correction (-0.2,0) and destination (8.2,3).
			var correction_pos = pos_1 - pos_2;
			
			/* Set animations to active */
			
			the_animator.SetBool("teleporting", true);
			target_animator.SetBool("teleporting", true);
			
			controller.teleport(target_pos - correction_pos);
			
			/* Reset the activation time of this comp and the target comp */
			
			current_reactivation_time = reactivation_time;
			is_active = false;
			
			// Disabling the target too keeps the arriving character, now standing in that pad's
			// trigger, from being sent straight back.
			target_comp.current_reactivation_time = target_comp.reactivation_time;
			target_comp.is_active = false;
		}
	}
}
