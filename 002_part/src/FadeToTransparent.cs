/*
 * Fades the object's material to transparent black through a coroutine that sets alpha once per
 * frame for five seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FadeToTransparent : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		StartCoroutine(FadeTo(0.0f, 5.0f));
	}

	IEnumerator FadeTo(float aValue, float aTime) {
		float alpha = 3.0f;
		for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime) {
			float alpha_fade = Mathf.Lerp(alpha, aValue, t);
			// The lerp starts at 3, so alpha stays clamped at 1 until t passes two thirds, about
			// 3.3 seconds in.
			if (alpha_fade >= 1) {
				alpha_fade = 1;

			}

			Color newColor = new Color(0,0,0, alpha_fade);
			this.gameObject.GetComponent<Renderer>().material.color = newColor;
			yield return null;
		}
	}
}
