/*
 * A trigger that hands any object on layer 15 back to TrackManager as it enters and asks for a
 * replacement piece.
 */
using UnityEngine;

public class TrackCollector : MonoBehaviour {

	public TrackManager trackManager;
	
	void OnTriggerEnter (Collider other) {
		if(other.gameObject.layer == 15) {
			trackManager.ReturnTrackPiece(other.gameObject, true, false);
		}
	}
}
