using UnityEngine;

public class SceneManager : MonoBehaviour {

	public SceneManager () {
	}
	
	// Use this for initialization
	public virtual void Start () {
	}

	// Update is called once per frame
	public virtual void Update () {
	}
	
	/// <summary>
	/// Reloads the scene named NewAssets.
	/// </summary>
	public virtual void reload_scene () {
		Application.LoadLevel("NewAssets");
	}
}
