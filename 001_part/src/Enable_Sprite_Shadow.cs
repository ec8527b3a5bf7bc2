using UnityEngine;

public class Enable_Sprite_Shadow : MonoBehaviour {
	
	public Enable_Sprite_Shadow () {}
	
	// Use this for initialization
	public virtual void Start () {
		// Lets this renderer take shadows cast by other objects.
		GetComponent<Renderer>().receiveShadows = true;
	
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}
}
