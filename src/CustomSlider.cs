/*
 * Stores slider range fields and the bar and handle references, and runs no code.
 */
using UnityEngine;

public class CustomSlider : MonoBehaviour {
	float min;
	float max = 1;
	float current = 1;
	public RectTransform bar, handle;

	void Start () {
	}

	void Update () {
		
	}
}
