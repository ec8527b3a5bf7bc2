/*
 * Deactivates every direct child of the assigned canvas, which hides all menus.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour {
	public GameObject the_canvas;

	public void disable_all_menues() {
		foreach(Transform child in the_canvas.transform) {
			child.gameObject.SetActive(false);
		}
	}
}
