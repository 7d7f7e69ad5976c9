/*
 * Runs an endless track built from pooled pieces. FixedUpdate moves every piece in play by speed.
 * When a piece is handed back, a new one is chained trackLength past the last piece. Pieces,
 * spikes, coins and distance lines each come from their own ObjectRecycler, and while playing is
 * set each new piece is filled from a TrackProgression layout. Reset rebuilds the opening pieces,
 * StartMoving turns on filling and the ground start, and StartTimer starts distance counting and
 * the speed-up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrackManager : MonoBehaviour {
	public float trackLength = 8;
	
	/// <summary>
	/// Reset, the timed speed-up and SlowQuickly all rewrite z. A negative z moves the pieces
	/// toward -z.
	/// </summary>
	public Vector3 speed = new Vector3(0, 0, -5);
	public BallContoller ball;
	
	public GameManager gameManager;
	
	//Object Recyclers
	private ObjectRecycler trackRecycler;
	private ObjectRecycler spikeRecycler;
	private ObjectRecycler coinRecycler;
	private ObjectRecycler lineRecycler;
	
	//Object Prefabs
	public GameObject trackPiece;
	public GameObject spikes;
	public GameObject coins;
	public GameObject distanceLine;
	public Transform startPosition;
	
	private GameObject lastTrack;
	/// <summary>
	/// Every piece in play, in the order added; FixedUpdate moves each of them.
	/// </summary>
	private List<TrackPiece> list;
	
	private TrackProgression trackProgression;
	private bool slowingDown;
	
	//score
	public float distance;
	public int distanceInt;
	private bool trackMoving = true;
	public int coinCounter = 0;

	//distance lines
	private Dictionary<string, int> friendsDistances;
	/// <summary>
	/// Track length laid out while playing, used to decide which saved distances fall on the next
	/// piece.
	/// </summary>
	private float distanceTracking = 0;

	//for adding the ground start
	public GameObject groundStartPrefab;
	private GameObject groundStart;
	
	//added states for the track manager to stay in until we tell it to change
	private bool playing = false;
	/// <summary>
	/// Makes the next filled piece carry the ground start, then is cleared.
	/// </summary>
	private bool addStarterNextTrack = false;
	private bool timerRunning = false;
	
	//helper transform for rotating coins
	private Transform coinRotation;
	
	void Awake() {
		friendsDistances = new Dictionary<string, int>();
		
		// The manager's own transform is spun, and its rotation is copied to every coin, so all
		// coins turn together.
		coinRotation = transform;
		
		list = new List<TrackPiece>();
		trackProgression = new TrackProgression();
		trackProgression.LoadLevels();
		
		spikeRecycler = new ObjectRecycler(spikes, 50);
		coinRecycler = new ObjectRecycler(coins, 50);
		trackRecycler = new ObjectRecycler(trackPiece, 10);
		lineRecycler = new ObjectRecycler(distanceLine, 5);
		groundStart = Instantiate(groundStartPrefab) as GameObject;
		groundStart.SetActive(false);
		
		// Reset uses trackProgression and the recyclers, so it has to run after they are created.
		Reset();
		
		Shader.WarmupAllShaders();
	}
	
	void Start() {
		UpdateYouHighScore();
	}
	
	public void UpdateYouHighScore()
	{
		if(friendsDistances.ContainsKey("You")) {
			// The player's own best distance sits under "You" so that it gets a distance line like
			// any friend's.
			friendsDistances["You"] = ScoreManager.GetHighDistance();
		} else {
			friendsDistances.Add("You", ScoreManager.GetHighDistance());
		}
	}
	
	public void SlowQuickly(float duration)
	{
		slowingDown = true;
		StartCoroutine(DoSlowQuickly(duration));
	}
	
	IEnumerator DoSlowQuickly(float duration)
	{
		float time = 0;
		while(time < duration) {
			time += Time.deltaTime;
			// Each frame lerps from the current speed, so speed falls faster than linearly; the
			// last pass has t at or above 1 and sets speed to exactly 0. slowingDown stops
			// FixedUpdate from overwriting it.
			speed.z = Mathf.Lerp(speed.z, 0, time / duration);
			yield return 0;
		}
	}
	
	public void StartMoving()
	{
		trackMoving = true;
		slowingDown = false;
		playing = false;
		timerRunning = false;
		// The next piece filled after this call receives the ground start.
		addStarterNextTrack = true;
		playing = true;
	}
	
	public void StopMoving()
	{
	}
	
	public void StartTimer()
	{
		timerRunning = true;
	}
	
	public void Reset()
	{
		playing = false;
		timerRunning = false;
		addStarterNextTrack = false;
		
		distance = 0;
		distanceInt = 0;
		slowingDown = false;
		trackProgression.ResetProgression();
		speed.z = trackProgression.GetStartSpeed();
		
		// With now true, ReturnSlowly never yields, so each piece is freed and removed from list
		// inside StartCoroutine. Walking backwards keeps the remaining indices valid.
		for(int i = list.Count - 1; i >= 0; i--) {
			ReturnTrackPiece(list[i].gameObject, false, true);
		}
		coinCounter = 0;
		
		// The first piece sits at startPosition, and every later one is chained from lastTrack.
		GameObject firstTrack = trackRecycler.nextFree;
		firstTrack.SetActive(true);
		firstTrack.transform.position = startPosition.position;
		lastTrack = firstTrack;
		list.Add( firstTrack.GetComponent<TrackPiece>() );
		distanceTracking = 0;
		// playing is false here, so these two pieces finish straight away with no spikes or coins,
		// giving three plain pieces to start.
		AddNextTrackPiece();
		AddNextTrackPiece();
		gameManager.SetDistance(0);
	}
	
	void FixedUpdate() {
		if(trackMoving) {
			// Movement and distance use the smoothed frame time, not the raw step.
			float deltaTime = Time.smoothDeltaTime;
			Vector3 deltaPos = speed * deltaTime;
			
			//rotate coins
			coinRotation.Rotate( Vector3.up * deltaTime * 180.0f );
			
			for(int i = 0; i < list.Count; i++) {
				list[i].UpdatePosition(deltaPos, coinRotation.rotation);
			}
			
			ball.UpdateBall(speed.z);
			
			if(timerRunning) {
				// speed.z is negative, so subtracting deltaPos.z adds the distance covered; at -5
				// with a 0.02 s step, distance grows by 0.1.
				distance -= deltaPos.z; //Update distance as we move
				if(!slowingDown) {
					speed.z = trackProgression.GetIncrementedSpeed();
				}
				// Truncation means SetDistance is called only when the whole number changes; going
				// from 9.9 to 10.05 makes one call, with 10.
				int newInt = (int)distance;
				if(distanceInt != newInt) {
					gameManager.SetDistance(newInt); //Update score
				}
				distanceInt = newInt;
			}
		}
	}
	
	public void ReturnTrackPiece(GameObject trackPiece, bool addNextPiece, bool now) {
		StartCoroutine(ReturnSlowly(trackPiece, addNextPiece, now));
	}
	
	/// <summary>
	/// The replacement piece is started first. With now false, each freed object takes one frame,
	/// which spreads out the work.
	/// </summary>
	IEnumerator ReturnSlowly(GameObject trackPiece, bool addNextPiece, bool now) {
		if(addNextPiece) {
			AddNextTrackPiece();
		}
		TrackPiece track = trackPiece.GetComponent<TrackPiece>();
		List<GameObject> spikeObjects = track.getSpikesInCells();
		for(int i = 0; i < spikeObjects.Count; i++) {
			spikeRecycler.freeObject( spikeObjects[i] );
			if(!now) yield return 0;
		}
		List<Coin> coinObjects = track.getCoinsInCells();
		for(int i = 0; i < coinObjects.Count; i++) {
			coinRecycler.freeObject( coinObjects[i].gameObject);
			if(!now) yield return 0;
		}
		List<DistanceLine> lines = track.getDistanceLines();
		for(int i = 0; i < lines.Count; i++) {
			lineRecycler.freeObject( lines[i].gameObject);
			if(!now) yield return 0;
		}
		//get rid of the ground start if it is on this piece
		if(groundStart.activeSelf && groundStart.transform.parent == track.transform) {
			groundStart.SetActive(false);
			groundStart.transform.parent = null;
			if(!now) yield return 0;
		}

		// The piece's lists are emptied only after the loops above have read them.
		track.ClearObjects();
		list.Remove(track);
		trackRecycler.freeObject(trackPiece);
	}
	
	void AddNextTrackPiece() {
		StartCoroutine(AddNextTrackPieceSlowly());
	}
	
	IEnumerator AddNextTrackPieceSlowly() {
		GameObject nextPiece = trackRecycler.nextFree;
		nextPiece.SetActive(true);
		// lastTrack is updated before any yield, so a second call in the same frame chains after
		// this piece.
		Vector3 nextPosition = lastTrack.transform.position;
		nextPosition.z += trackLength;
		nextPiece.transform.position = nextPosition;
		TrackPiece track = nextPiece.GetComponent<TrackPiece>();
		
		lastTrack = nextPiece;
		list.Add(track);
		
		if(playing) {
			// The layout is read as rows of three cells, so index 7 gives xCell 1 and yCell 2. A 1
			// places spikes, a 2 places a coin, and an empty pool skips that item.
			int[] levelItems = trackProgression.GetLevel();
			for(int i = levelItems.Length - 1; i >= 0; i--)
			{
				int xCell = i % 3;
				int yCell = i / 3;
				
				if(levelItems[i] == 1) {
					GameObject spikes = spikeRecycler.nextFree;
					if(spikes) {
						spikes.SetActive(true);
						track.AddSpikeAtCell(spikes, xCell, yCell);
					}
				} else if(levelItems[i] == 2) {
					GameObject coin = coinRecycler.nextFree;
					if(coin) {
						coin.SetActive(true);
						track.AddCoinAtCell(coin, xCell, yCell);
						SetCoinNumber(track, coin);
					}
				}
				// One cell is handled per frame, so the piece fills over several frames while it
				// keeps moving.
				yield return 1;
			}
			
			//set up distance lines
			float lastDistance = distanceTracking;
			distanceTracking += trackLength;
			
			if(friendsDistances != null) {
				foreach(string name in friendsDistances.Keys) {
					int friendDist = friendsDistances[name];
					
					// Lines go where a saved distance lies in (lastDistance, distanceTracking]:
					// with lastDistance 16, a distance of 20 sits 4 units past the piece's start,
					// taken where the piece is now, as it has moved while it filled.
					if(friendDist > lastDistance && friendDist <= distanceTracking) {
						Vector3 linePos = track.transform.position;
						linePos.z += friendDist - lastDistance;
						AddDistanceLine(track, name, linePos);
					}
				}
			}
			
			// The ground start is placed at the piece's origin and parented to it, so it moves
			// with the piece.
			if(addStarterNextTrack) {
				addStarterNextTrack = false;
				groundStart.SetActive(true);
				groundStart.transform.position = track.transform.position;
				groundStart.transform.parent = track.transform;
			}
		}
	}
	
	public void SetCoinNumber(TrackPiece track, GameObject coin)
	{
		Coin c = coin.GetComponent<Coin>();
		// Pre-increment, so the first coin placed after Reset is numbered 1.
		c.coinNumber = ++coinCounter;
	}
	
	public void AddFriendsDistances(Dictionary<string, int> friends)
	{
		// A name that is already present has its distance replaced; new names are added.
		foreach(string key in friends.Keys) {
			if(friendsDistances.ContainsKey(key)) {
				friendsDistances[key] = friends[key];
			} else {
				friendsDistances.Add(key, friends[key]);
			}
		}
	}
	
	void AddDistanceLine(TrackPiece track, string name, Vector3 pos)
	{
		GameObject lineObj = lineRecycler.nextFree;
		// When the pool has no line free, no line is placed.
		if(lineObj) {
			lineObj.SetActive(true);
			DistanceLine line = lineObj.GetComponent<DistanceLine>();
			line.SetName(name);
			line.transform.position = pos;
			track.AddDistanceLine(line);
		}
	}
}
