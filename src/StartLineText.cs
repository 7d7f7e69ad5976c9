/*
 * Each time the object is enabled, it shows a random entry of startText; the int Random.Range
 * excludes its upper bound, so the index stays in range.
 */
using UnityEngine;

public class StartLineText : MonoBehaviour {
	
	public tk2dTextMesh textMesh;
	
	string[] startText = new string[] { "Good Luck!" };
	
	void OnEnable () {
		textMesh.text = startText[Random.Range(0, startText.Length)];
	}
}
