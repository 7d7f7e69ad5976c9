/*
 * Runs the life cycle of one run. BallContoller's triggers call CollectCoin and Death. Death plays
 * effects, slows the track and starts DeathReset, which waits for the particle duration and then
 * resets track and ball, updates high scores, fills the menu summary, submits scores and logs
 * analytics; it also caches or shows an ad on a three-run cycle. Coin pickups reuse pooled
 * particle effects.
 */
using UnityEngine;
using System.Collections;
using Prime31;

public class GameManager : MonoBehaviour {

	public TrackManager trackManager;
	public BallContoller ballContoller;
	
	public MainMenu menu;

	public GameObject deathParticlePrefab;
	ParticleSystem deathParticles;

	ObjectRecycler coinEffectRecycler;
	public GameObject coinsEffect;

	public AudioClip coinSound;
	public AudioClip ballDeath;
	public AudioClip startSound;

	int coinCounter;
	int gameCounter;

	void Awake(){
		Application.targetFrameRate = 60;
		coinCounter = 0;
		GameObject temp = Instantiate (deathParticlePrefab) as GameObject;
		deathParticles = temp.GetComponent<ParticleSystem> ();
		deathParticles.gameObject.SetActive (false);

		// Pool of ten coin-effect objects; CollectCoin takes one and ReturnCoin frees it after its
		// particles finish.
		coinEffectRecycler = new ObjectRecycler (coinsEffect, 10);
		gameCounter = 0;
	}
	
	public void Death(){
		deathParticles.transform.position = ballContoller.transform.position; 
		deathParticles.gameObject.SetActive (true);
		deathParticles.Emit (50);
		audio.PlayOneShot (ballDeath);
		ballContoller.ShowBall (false);
		// The track is given three quarters of the particle duration, a shorter span than
		// DeathReset waits.
		trackManager.SlowQuickly (deathParticles.duration * 0.75f);
		MusicManager.PlayGameMusic (false);
		StartCoroutine (DeathReset(deathParticles.duration));
	}

	IEnumerator DeathReset(float waitTime){
		
		yield return new WaitForSeconds(waitTime);

		// Read before TrackManager.Reset below runs.
		int distance = (int)trackManager.distance;

		deathParticles.gameObject.SetActive (false);
		ballContoller.ShowBall (true);

		trackManager.StopMoving ();
		ballContoller.StopMoving ();

		trackManager.Reset ();
		ballContoller.Reset ();

		bool newCoinHighScore = false;
		bool newDistanceHighScore = false;

		int highCoins = ScoreManager.GetHighCoins ();
		// A true result from SetHighCoins is taken as a new record, so the shown high becomes this
		// run's count; the distance check works the same way.
		if (ScoreManager.SetHighCoins (coinCounter)) {
			newCoinHighScore = true;
			highCoins = coinCounter;
		}

		int highDist = ScoreManager.GetHighDistance ();
		if (ScoreManager.SetHighDistance (distance)) {
			newDistanceHighScore = true;
			highDist = distance;
			trackManager.UpdateYouHighScore ();
		}


		menu.SetSummary (newCoinHighScore, newDistanceHighScore, coinCounter, distance, highCoins, highDist);

		//Reset Menu
		menu.Reset ();

		// Scores are submitted only while ScoreManager reports them as not yet submitted.
		if (!ScoreManager.IsHighCoinsSubmitted()) {
			LeaderBoardService.SubmitCoins(highCoins);
		}
		if(!ScoreManager.IsHighDistanceSubmitted()){
			LeaderBoardService.SubmitDistance(highDist);
		}

		GRFlurry.GamePlayedEvent (coinCounter, distance);
		// Cleared after the analytics call so that the event carries this run's coins.
		coinCounter = 0;

		MusicManager.PlayGameMusic (false);

		// gameCounter counts finished runs from 0: run 1 (0) caches an ad, run 2 (1) does nothing,
		// run 3 (2) shows it, and run 4 (3) caches again.
		if (gameCounter % 3 == 0) {
			AdManager.CacheFullscreenAd();
		} else if(gameCounter % 3 == 2) {
			AdManager.DisplayFullscreenAd();
		}

		gameCounter++;
	}

	public void Play(){


		MusicManager.PlayMenuMusic (false);
		MusicManager.PlayGameMusic (true);
	}

	public void CollectCoin(GameObject coin){
		audio.PlayOneShot (coinSound);
		coinCounter++;
		menu.SetScore (coinCounter);

		//Create Particles
		GameObject ps = coinEffectRecycler.nextFree;
		ps.SetActive (true);
		ParticleSystem coinParticles = ps.GetComponent<ParticleSystem> ();
		coinParticles.transform.position = coin.transform.position;
		// Parented to the coin's parent so the burst moves with it; ReturnCoin unparents it before
		// freeing it to the pool.
		coinParticles.transform.parent = coin.transform.parent;

		//Emit them
		coinParticles.Emit (10);
		
		StartCoroutine (ReturnCoin (ps, coinParticles.duration));
	}

	IEnumerator ReturnCoin(GameObject coineffect, float duration){

		yield return new WaitForSeconds (duration);
		
		coineffect.transform.parent = null;
		coinEffectRecycler.freeObject (coineffect);
	}

	public void SetDistance(int distance){
		menu.SetDistance (distance);
	}

	public void PlayStartSound(){
		audio.PlayOneShot (startSound);
	}
}
