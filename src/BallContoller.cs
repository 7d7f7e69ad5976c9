/*
 * Steers the ball by touch. A touch on the left half of the screen tilts its anchor −15° about z,
 * the right half tilts it +15°, and no touch recenters it. UpdateBall must be called each frame
 * with a speed; it eases the tilt, picks a squash or stretch scale from the current angle and
 * spins the ball mesh. Trigger hits are passed on to GameManager and TrackManager.
 */
using UnityEngine;

public class BallContoller : MonoBehaviour {

	// Directional faces
	Quaternion centerRotation = Quaternion.identity;
	Quaternion leftRotation = Quaternion.identity;
	Quaternion rightRotation = Quaternion.identity;
	Quaternion targetRotation = Quaternion.identity;
	Quaternion lastTargetRotation = Quaternion.identity;

	// Scaling movement
	Vector3 stretchScale = new Vector3(1.1f, 1f, 0.9f);
	Vector3 squashScale = new Vector3(0.9f, 1f, 1.1f);
	Vector3 targetScale = Vector3.one;




	public GameManager gameManager;
	public Transform ballAnchor;
	float moveSpeed = 10f;
	float ballRotationSpeed = -140f;
	float screenCenter;

	Transform transform;
	
	public Transform ballBaseTransform;
	public Transform ballObjectTransform;
	bool ballMoving;

	public SphereCollider sphere;
	float cir;

	/// <summary>
	/// Index in Input's touch list of the touch steering the ball, or -1 when no touch does.
	/// </summary>
	int touchBegin = -1;

	float scaleSpeed = 28f;

	public TrackManager trackManager;

	public AudioClip swooshSound;

	public float sinceLastSwoosh;

	void Awake(){
	}

	void Start () {
		screenCenter = Screen.width / 2f;
		transform = gameObject.transform;
		// Circumference as 2·π·r, with π taken as 3.14. UpdateBall multiplies it by speed to get
		// the degrees of roll for the frame.
		cir = sphere.radius * 2f * 3.14f;


		leftRotation = Quaternion.Euler (new Vector3(0f,0f,-15f));
		rightRotation = Quaternion.Euler (new Vector3(0f, 0f, 15f));
	
		
	}

	public void StartMoving(){
		ballMoving = true;
	}

	public void StopMoving(){
		ballMoving = false;
	}

	public void Reset(){
		sinceLastSwoosh = 0f;
		ballAnchor.rotation = centerRotation;
		ballBaseTransform.localScale = Vector3.one; 
		touchBegin = -1;
	}

	public void UpdateBall(float speed){

		if (ballMoving) {

			for(int i=0;i<Input.touchCount;i++){


				if(Input.GetTouch(i).phase == TouchPhase.Began){
					Vector2 touchPosition = Input.GetTouch (i).position;
					
					if(touchPosition.x<screenCenter){
						targetRotation = leftRotation;
					} else{
						targetRotation = rightRotation;
					}
					touchBegin = i;

				}

				
				// A held touch takes control when no touch is tracked, or when it is the only
				// touch, so lifting one of two fingers hands steering to the remaining one.
				if(Input.GetTouch(i).phase == TouchPhase.Stationary || Input.GetTouch(i).phase == TouchPhase.Moved){
					if(touchBegin==-1){
						touchBegin = i;
					} else {
						if(Input.touchCount == 1){
							touchBegin = i;
						}
					}
					if(i==touchBegin){
						Vector2 touchPosition = Input.GetTouch (i).position;
						
						if(touchPosition.x<screenCenter){
							targetRotation = leftRotation;
						} else {
							targetRotation = rightRotation;
						}
					}
				}
				if(Input.GetTouch(i).phase == TouchPhase.Canceled || Input.GetTouch(i).phase == TouchPhase.Ended){
					if(touchBegin == i){
						targetRotation = centerRotation;
						touchBegin = -1;
					}
				}

				

			}

			if(Input.touchCount==0){
				targetRotation = centerRotation;
				touchBegin = -1;
			}

			// A swoosh plays only when the target side changes and more than 0.1 s have passed
			// since the last one; playing it resets the timer.
			if(sinceLastSwoosh>0.1f && lastTargetRotation!=targetRotation){
				audio.PlayOneShot(swooshSound);
				sinceLastSwoosh = 0f;
			} else {
				sinceLastSwoosh+=Time.deltaTime;
			}

			ballAnchor.rotation = Quaternion.Slerp (ballAnchor.rotation, targetRotation, Time.deltaTime * moveSpeed);
			lastTargetRotation = targetRotation;

			float angle = ballAnchor.rotation.eulerAngles.z;
			// eulerAngles.z lies in 0–360, so a −15° tilt reads as 345. At 12° or more either way
			// the ball squashes, between 2° and 12° it stretches, and within 2° of center it
			// returns to normal scale; for example 5° gives stretch and 345 gives squash.
			if((angle<180f && angle>=12f) || (angle>180f && angle<=348f)){
				targetScale = squashScale;
			} else if((angle<180f && angle>=2f) || (angle>180f && angle<=358f)){
				targetScale = stretchScale;
			} else {
				targetScale = Vector3.one;
			}


		}
		// Runs even when the ball isn't moving, so scales set through SetTargetScale still animate
		// in menus.
		ballBaseTransform.localScale = Vector3.Slerp (ballBaseTransform.localScale, targetScale, Time.deltaTime * scaleSpeed);
		ballObjectTransform.Rotate (Vector3.left * cir * speed, Space.World);
	}

	void OnTriggerEnter(Collider other){
		// Layer 9 hides the hit object and counts it as a coin, layer 10 kills the ball, and layer
		// 14 plays the start sound and starts the track timer.
		if(other.gameObject.layer == 9){
			other.gameObject.SetActive(false);
			gameManager.CollectCoin(other.gameObject);
		} else if(other.gameObject.layer == 10){
			gameManager.Death();
		} else if(other.gameObject.layer == 14){
			gameManager.PlayStartSound();
			trackManager.StartTimer();
		}

	}

	public void SetTargetScale(Vector3 target){
		targetScale = target;
	}

	public void ShowBall(bool show){
		ballAnchor.gameObject.SetActive (show);
	}
}
