/*
 * Scales the object every frame by between 1 and 1.06 times startScale, following a sine of game
 * time.
 */
using UnityEngine;

public class PulseAnim : MonoBehaviour {
	
	public float pulseFrequency = 0.8f;
	public Vector3 startScale = Vector3.one;
	
	// Update is called once per frame
	void Update () {
		float scale = pulse(Time.time) * 0.06f + 1;
		transform.localScale = startScale * scale;
	}
	
	float pulse(float time) {
		// 6.28 is close to 2π, so the 0..1 value runs pulseFrequency cycles per second; at 0.8 one
		// cycle takes 1.25 s.
		return 0.5f * (1 + Mathf.Sin( 6.28f * pulseFrequency * time) );
	}
}
