/*
 * Destroys its own GameObject during Awake when googlePlay is false, and otherwise leaves it
 * alone.
 */
using UnityEngine;

public class PlatformSpecific : MonoBehaviour {

	public bool googlePlay = true;
	public bool amazon = true;
	public bool ios = true;
	
	// Use this for initialization
	void Awake () {
		bool destroyObject = false;
		
		if(!googlePlay) {
			destroyObject = true;
		}
		
		if(destroyObject) {
			Destroy(gameObject);
		}
	}
}
