/*
 * Static hooks that GameManager calls after a run with the best coin and distance totals.
 */
using UnityEngine;

public class LeaderBoardService : MonoBehaviour {

	public TrackManager trackManager;

	void Awake (){
		new GameObject ();
	}

	void Start () {
	
	}

	public static void SubmitDistance(int distance){
	}

	public static void SubmitCoins(int coins){
	}




}
