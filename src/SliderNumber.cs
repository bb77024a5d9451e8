/*
 * Displays a float on a UI Text label, rounded to one decimal.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderNumber : MonoBehaviour {
	public Text number;

	public void SetValue (float val) {
		// Uses current culture, e.g. 2.46 shows "2.5".
		number.text = val.ToString("F1");
	}
}
