/*
 * A block that is drilled by a character standing in its trigger while any move flag is set,
 * losing one hit point per physics step. Once drilled, it shifts toward red as hit points fall and
 * plays particles in frames where the percentage changed. Past 80 percent destruction it grows and
 * flickers each frame until it is destroyed.
 */
using UnityEngine;

public class StandardBlock : MonoBehaviour {
	public float hitpoints;
	private float current_hitpoints;
	private float destruction_percent;
	private float destruction_progress;
	private float old_destruction_percent;
	public GameObject m_particle_system;
	private int scale_count;
	private int max_scale_count;
	private ParticleSystem p_system;
	private bool is_active;
	private Color original_color;
	
	public StandardBlock () {
		hitpoints = 10000;
		max_scale_count = 40;
	}
	
	public virtual void Start () {
		current_hitpoints = hitpoints;
		old_destruction_percent = current_hitpoints / hitpoints * 100;
		original_color = gameObject.GetComponent<Renderer>().material.color;
		p_system = m_particle_system.GetComponent<ParticleSystem>();
	}
	
	public virtual void scale_box () {
		transform.localScale = transform.localScale + new Vector3(0.1f, 0.1f, 0.1f);
		m_particle_system.transform.localScale = m_particle_system.transform.localScale + new Vector3(0.1f, 0.1f, 0.1f);
		// The collider's size shrinks by 0.1 per call while the transform and particle scales grow
		// by 0.1.
		gameObject.GetComponent<BoxCollider2D>().size = gameObject.GetComponent<BoxCollider2D>().size - new Vector2(0.1f, 0.1f);
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if(is_active) {
			destruction_percent = current_hitpoints / hitpoints * 100;
			
			if(destruction_percent != old_destruction_percent)
				p_system.Play();
			else
				p_system.Stop();
			
			destruction_progress = 100 - destruction_percent;
			// Equals (1 - red) times progress / 100, so red rises linearly to 1 at full
			// destruction; e.g. red 0.5 at 50 progress becomes 0.75.
			float fade_color = (1 - original_color.r) / 100 * (destruction_progress / 100) * 100;
			
			Debug.Log(Mathf.Abs((1 - original_color.r) - 1) / 100);
			
			gameObject.GetComponent<Renderer>().material.color = new Vector4(original_color.r + fade_color,
				original_color.g * (destruction_percent / 100),
				original_color.b * (destruction_percent / 100),
				1
			);
			
			// With 10000 hit points this starts after 8000 drill steps. scale_count then rises
			// once per frame, and Destroy is called on the 41st such frame with max_scale_count
			// 40.
			if(destruction_progress >= 80) {
				
				Debug.Log(Random.Range(0, 10) );
				// The integer Random.Range returns 0 to 9, so about half the frames reset the
				// colour, giving the flicker.
				if(Random.Range(0, 10) < 5)
					gameObject.GetComponent<Renderer>().material.color = original_color;
				
				scale_count++;
				
				if(scale_count > max_scale_count)
					Destroy (gameObject);
				
				scale_box();
			}
			old_destruction_percent = destruction_percent;
		} else
			p_system.Stop();
	}
	
	public virtual void OnTriggerStay2D(Collider2D other) {
		var controller = other.GetComponent<CTP_Character_2D>();
		
		if(controller) {
			controller.m_anim.SetBool("Drill", false);

			if(controller.m_remote_controller.move_up || controller.m_remote_controller.move_down || controller.m_remote_controller.move_left || controller.m_remote_controller.move_right) {
				controller.m_anim.SetBool("Drill", true);

				// Decrements only while hit points are not below zero, so they stop at -1.
				if(!(current_hitpoints < 0)) {
					current_hitpoints -= 1;
					is_active = true;
				}
			}
		}
	}
	
	public virtual void OnTriggerExit2D(Collider2D other) {
		var controller = other.GetComponent<CTP_Character_2D>();
		
		if(controller)
			controller.m_anim.SetBool("Drill", false);
	}
		
}
