// Stand-in for the Unity engine: renderers, materials, particles, cameras, canvases and sound.
// Nothing is drawn or heard; what would be is kept in fields, and sound is logged.
namespace UnityEngine {
	public class Material {
		public Color color = Color.white;
	}

	public class Renderer : Component {
		private Material the_material;
		public bool enabled = true;
		public bool receiveShadows;

		// Each renderer has its own material, made on first use.
		public Material material { get { return the_material ?? (the_material = new Material()); } }

		internal override void OnCopied() {
			if(the_material != null)
				the_material = new Material { color = the_material.color };
		}
	}

	public class SpriteRenderer : Renderer {
	}

	public class ParticleSystem : Component {
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Camera : Behaviour {
	}

	public class Canvas : Behaviour {
	}

	public class Texture2D : Object {
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }
		// The clip it last played, by Play or PlayOneShot.
		public AudioClip last_played;

		public void Play() {
			isPlaying = true;
			last_played = clip;
			Debug.Log("Sound: " + name + " plays " + clip + (loop ? " looped" : ""));
		}

		public void Stop() {
			isPlaying = false;
			Debug.Log("Sound: " + name + " stops");
		}

		public void PlayOneShot(AudioClip the_clip) {
			last_played = the_clip;
			Debug.Log("Sound: " + name + " plays " + the_clip + " once");
		}
	}
}
