/*
 * Drives one cat that chases the player's mouse object through its Rigidbody, switching between
 * chasing, sleeping, being distracted and walking off screen. While the game runs, Update calls
 * the movement, the sleep check, the walk-off check and the target refresh in that order each
 * frame, and it freezes the cat once when the game stops. The flags bored, distracted, walkOff and
 * stoppingBored decide which branch MoveCat takes. Each looping sound keeps a playing flag plus
 * the index PlaySpecific returned, so that same sound can be stopped later. Start caches the
 * singletons and randomises the tuning values before the first Update.
 */
using UnityEngine;
using System.Collections;

public class Cat : MonoBehaviour {
	private GameController gameController;
	
	private AudioController audioController;
	
	public string catName = "Cat1";
		
	private Spawner spawner;
	
	/// <summary>
	/// Used only to scale the run clip's frame rate as animator_maxFPS * catSpeed /
	/// animator_maxSpeed, so the default speed 0.02 gives 200 * 0.02 / 15, about 0.27 fps.
	/// </summary>
	private int animator_maxFPS = 200;
	private int animator_maxSpeed = 15;
	
	public float catSpeed = 0.02f;
	public float speedOffset = 0.01f;
	
	/// <summary>
	/// Start replaces this with a random value in [boredTimerSet, boredTimerSet +
	/// boredTimerOffset], so with the defaults the cat waits 1 to 2 seconds out of range before
	/// sleeping.
	/// </summary>
	public float boredTimerSet = 1f;
	public float boredTimerOffset = 1f;
	/// <summary>
	/// Sleep can start only beyond boredDistance. Waking, and first arming the sleep check, both
	/// need the cat within wakeDistance of targetPos.
	/// </summary>
	public float boredDistance = 4f;
	public float wakeDistance = 2f;
	
	/// <summary>
	/// Seconds the cat sleeps before walking off, randomised in Start to between 5 and 10 with the
	/// defaults.
	/// </summary>
	public float walkOffTimerSet = 5f;
	public float walkOffTimerOffset = 5f;
	
	public bool turboCat;
	
	private Vector3 targetPos = Vector3.zero;
	/// <summary>
	/// walkOffPosOffset pushes the exit point past the screen edge. walkOffDelete counts down in
	/// seconds and destroys a walking-off cat even if it never reaches that point.
	/// </summary>
	private float walkOffPosOffset = 20f;
	private float walkOffDelete = 10f;
	
	private float updatePlayerPosTimerSet = 0.2f;
	private float rotationSpeed = 2f;
	
	public GameObject sleepEffect;
	
	public GameObject scrunchEffect;
	public Transform scrunchPivotPoint;
	private GameObject spawnedScrunch;
	
	private tk2dSpriteAnimator spriteAnimator;
	
	/// <summary>
	/// The flag stops a second instance from starting, and the index is handed back to StopSpecific
	/// to stop this one.
	/// </summary>
	private bool sleepAudioPlaying = false;
	private int sleepAudioIndex = -1;
	
	private bool catFeetAudioPlaying = false;
	private int catFeetAudioIndex = -1;
	
	private bool munchingAudioPlaying = false;
	private int munchingAudioIndex = -1;
	
	/// <summary>
	/// canBeBored stays false until the cat first gets within wakeDistance, so a cat that spawns
	/// far away cannot fall asleep at once. stoppingBored blocks a second wake coroutine while one
	/// is running.
	/// </summary>
	private bool canBeBored = false;
	private bool bored = false;
	private bool stoppingBored = false;
	private float boredTimer = 0f;
	
	private float distance = 0f;

	private bool walkOff = false;
	private float walkOffTimer = 0f;
	private float walkOffSpeed = 0f;
	
	private Vector3 walkOffPos = Vector3.zero;
	
	private bool distracted = false;
	private Transform distraction;

	private PlayerMouse playerMouse;	
	private Transform mouseTrans;
	private float updatePlayerPosTimer = 0f;
	private bool catStopped = false;
	
	void Start () {
		playerMouse = PlayerMouse.instance;
		
		mouseTrans = playerMouse.transform;
		
		gameController = GameController.instance;
		
		spawner = Spawner.instance;
		
		audioController = AudioController.instance;
		
		// Stops physics collisions between this cat's collider and the mouse's grab collider.
		Physics.IgnoreCollision(playerMouse.grabCollider, this.gameObject.collider);
		
		// Each cat gets its own speed, and walkOffSpeed below is fixed at twice that value.
		catSpeed = Random.Range(catSpeed, catSpeed + speedOffset);
		
		boredTimerSet = Random.Range(boredTimerSet, boredTimerSet + boredTimerOffset);
		boredTimer = boredTimerSet;
		
		walkOffSpeed = catSpeed * 2f;
		
		walkOffTimerSet = Random.Range(walkOffTimerSet, walkOffTimerSet + walkOffTimerOffset);
		walkOffTimer = walkOffTimerSet;
		
		spriteAnimator = GetComponent<tk2dSpriteAnimator>();
		// Clip names are built from catName, so each cat's animator needs clips named with the
		// _Run, _Sleep and _Wake suffixes.
		spriteAnimator.Play(spriteAnimator.GetClipByName(catName+"_Run"));
		
		sleepEffect.SetActive(false);
		
		if(turboCat) {
	   		audioController.turboCat.Play();
		}
	}
	
	void Update () {
		if(gameController.gameRunning) {
			MoveCat();
			
			// The sleep check is skipped once the cat walks off, so a leaving cat can no longer
			// fall asleep or wake.
			if(!walkOff) BoredCheck();
			
			WalkOffCheck();
			
			// This runs after the movement, so MoveCat steers toward the target read on an earlier
			// frame.
			UpdateTargetPos();

		} else {
			// catStopped limits the freeze to the first frame the game is not running. Nothing
			// here clears the flag.
			if(!catStopped) {
				catStopped = true;
				
				this.gameObject.rigidbody.velocity = Vector3.zero;
				this.gameObject.rigidbody.isKinematic = true;
				spriteAnimator.Stop();
				
				return;
			}
		}
	}
	
	/// <summary>
	/// Stops the feet, sleep and munching sounds this cat may still own and destroys the scrunch
	/// effect. WalkOffCheck calls it just before destroying the cat.
	/// </summary>
	public void RemoveCat() {
		if(catFeetAudioPlaying) audioController.catFeet.StopSpecific(catFeetAudioIndex);
		if(sleepAudioPlaying) audioController.catSleep.StopSpecific(sleepAudioIndex);
		if(munchingAudioPlaying) {
			munchingAudioPlaying = false;
			audioController.munchingCat.StopSpecific(munchingAudioIndex);	
		}
		if(spawnedScrunch != null) Destroy(spawnedScrunch);
	}
	
	/// <summary>
	/// Does nothing while the cat sleeps, since the rigidbody is kinematic then. Otherwise chasing
	/// wins first, then walking off, then distraction; each branch sets velocity along the cat's
	/// local -Y and turns that axis toward its goal.
	/// </summary>
	private void MoveCat() {
		if(!bored) {
			if(!distracted && !walkOff) {
				if(!catFeetAudioPlaying) {
					catFeetAudioPlaying = true;
					catFeetAudioIndex = audioController.catFeet.PlaySpecific();
				}
				// Velocity is rebuilt each frame in local space, so turning the transform is what
				// steers the cat.
				this.gameObject.rigidbody.velocity = transform.TransformDirection( new Vector3(0f, -catSpeed, 0f));
				spriteAnimator.ClipFps = animator_maxFPS * (catSpeed / animator_maxSpeed);
				
				Vector3 diff = targetPos - transform.position;
	            float angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
				// Adding 90 degrees points local -Y at the goal. A goal straight to the right
				// gives angle 0 and rotation 90, which turns local -Y to face +X.
				Quaternion rotation = Quaternion.Euler(new Vector3(0,0,angle + 90));
				
				transform.rotation = Quaternion.Lerp(transform.rotation, rotation, Time.time * rotationSpeed);
				
			} else if(walkOff) {
				// Walking off uses walkOffSpeed, twice catSpeed, and leaves the clip frame rate
				// unchanged.
				this.gameObject.rigidbody.velocity = transform.TransformDirection( new Vector3(0f, -walkOffSpeed, 0f));
				
				Vector3 diff = walkOffPos - transform.position;
	            float angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
				Quaternion rotation = Quaternion.Euler(new Vector3(0,0,angle + 90));
				
				transform.rotation = Quaternion.Lerp(transform.rotation, rotation, Time.time * rotationSpeed);
			
			} else if(distracted) {
				// While distracted, the cat heads for the distraction object at its normal speed,
				// and the feet sound is left in whatever state it was.
				this.gameObject.rigidbody.velocity = transform.TransformDirection( new Vector3(0f, -catSpeed, 0f));

				Vector3 diff = distraction.position - transform.position;
	            float angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
				Quaternion rotation = Quaternion.Euler(new Vector3(0,0,angle + 90));
				
				transform.rotation = Quaternion.Lerp(transform.rotation, rotation, Time.time * rotationSpeed);
			}
		}
	}
	
	/// <summary>
	/// Once the countdown reaches zero or less, targetPos is copied from the mouse. The second
	/// assignment replaces the random delay with -0.1, so the copy happens again on the next frame.
	/// </summary>
	private void UpdateTargetPos() {
		if(updatePlayerPosTimer > 0) {
			updatePlayerPosTimer -= Time.deltaTime;
		} else {
			updatePlayerPosTimer = Random.Range(updatePlayerPosTimerSet * 0.5f, updatePlayerPosTimerSet);
			updatePlayerPosTimer = -.1f;
			targetPos = mouseTrans.position;
		}
	}
	
	private void BoredCheck() {
		// distance is shared with WalkOffCheck, which overwrites it with the distance to
		// walkOffPos while the cat walks off.
		distance = Vector3.Distance(transform.position, targetPos);
		
		if(!canBeBored) {
			if(distance < wakeDistance) {
				canBeBored = true;
			}
		} else {
			if(!distracted && !bored) {
				if(distance > boredDistance) {
					// The countdown runs only while the cat is too far away. It is not reset when
					// the target comes back in range, so separate stretches far away add up.
					if(boredTimer > 0) {
						boredTimer -= Time.deltaTime;
					} else {
						// Both timers are rearmed here, so each sleep starts a full walk-off
						// countdown.
						boredTimer = boredTimerSet;
						walkOffTimer = walkOffTimerSet;
						bored = true;
						
						this.gameObject.rigidbody.velocity = Vector3.zero;
						this.gameObject.rigidbody.isKinematic = true;
						
						spriteAnimator.Stop();
						spriteAnimator.Play(spriteAnimator.GetClipByName(catName+"_Sleep"));
						sleepEffect.SetActive(true);
						
						if(catFeetAudioPlaying) {
							catFeetAudioPlaying = false;
							audioController.catFeet.StopSpecific(catFeetAudioIndex);
						}
						
						sleepAudioPlaying = true;
						audioController.catFlop.Play();
						sleepAudioIndex = audioController.catSleep.PlaySpecific();
					}
				}
			} else if(bored && distance < wakeDistance && !stoppingBored) {
				StartCoroutine(StopBored());
			}
		}
	}
	
	/// <summary>
	/// Plays the wake clip, waits 0.2 seconds, then restores physics and the run clip. bored stays
	/// true during the wait, so the cat stays still and WalkOffCheck keeps counting down.
	/// </summary>
	IEnumerator StopBored() {
		stoppingBored = true;
		spriteAnimator.Play(spriteAnimator.GetClipByName(catName+"_Wake"));
		sleepEffect.SetActive(false);
		yield return new WaitForSeconds(0.2f);
		
		bored = false;
		this.gameObject.rigidbody.isKinematic = false;
		spriteAnimator.Play(spriteAnimator.GetClipByName(catName+"_Run"));
		
		if(sleepAudioPlaying) {
			sleepAudioPlaying = false;
			audioController.catSleep.StopSpecific(sleepAudioIndex);
		}
		stoppingBored = false;
	}
	
	private void WalkOffCheck() {
		if(bored) {
			if(walkOffTimer > 0) {
				walkOffTimer -= Time.deltaTime;
			} else {
				bored = false;
				walkOff = true;
				
				// Disabling the collider stops further trigger contacts, and turning kinematic off
				// lets MoveCat's velocity move the cat again.
				this.gameObject.collider.enabled = false;
				this.gameObject.rigidbody.isKinematic = false;
				spriteAnimator.Play(spriteAnimator.GetClipByName(catName+"_Run"));
				sleepEffect.SetActive(false);
				
				spawnedScrunch = Instantiate(scrunchEffect) as GameObject;
				ScrunchRotateAround scrunch = spawnedScrunch.GetComponent<ScrunchRotateAround>();
				scrunch.SetPivotPoint(scrunchPivotPoint);
				
				if(sleepAudioPlaying) {
					sleepAudioPlaying = false;
					audioController.catSleep.StopSpecific(sleepAudioIndex);
				}
				
				audioController.catWalkOff.Play();
				
				walkOffPos.z = transform.position.z;
				
				float distX = 0f;
				float distY = 0f;
				
				// The exit point comes from the cat's screen position. The nearer side edge and
				// the nearer top or bottom edge are found first, then the closer of the two wins
				// and the other axis keeps the cat's own coordinate.
				Vector3 currentPos = Camera.main.WorldToScreenPoint(transform.position);
								
				if(currentPos.x < Screen.width * 0.5f) {
					distX = currentPos.x;
					walkOffPos.x = 0f-walkOffPosOffset;
				} else {
					distX = Screen.width - currentPos.x;
					walkOffPos.x = Screen.width + walkOffPosOffset;
				}
				
				if(currentPos.y < Screen.height * 0.5f) {
					distY = currentPos.y;
					walkOffPos.y = 0f-walkOffPosOffset;					
				} else {
					distY = Screen.height - currentPos.y;
					walkOffPos.y = Screen.height + walkOffPosOffset;
				}
				
				// Take an 800 by 600 screen with the cat at screen point (100, 400). distX is 100
				// toward x = -20 and distY is 200 toward y = 620; since 100 <= 200, y is replaced
				// and the cat heads left.
				if(distX <= distY) {
					walkOffPos.y = transform.position.y;
				} else {
					walkOffPos.x = transform.position.x;
				}
			}
		} else {
			if(walkOff) {
				distance = Vector3.Distance(transform.position, walkOffPos);
				
				// Arrival within 0.1 units removes the cat, and the timeout below is the fallback.
				if(distance < 0.1f) {
					if(sleepAudioPlaying) {
						sleepAudioPlaying = false;
						audioController.catSleep.StopSpecific(sleepAudioIndex);
					}
					
					spawner.RemoveCatSpawn(this);
					RemoveCat();
					if(spawnedScrunch != null) Destroy(spawnedScrunch);
					Destroy(this.gameObject);
				}
				
				walkOffDelete -= Time.deltaTime;
				if(walkOffDelete <= 0) {
					// Resetting the countdown keeps it from reaching zero again.
					walkOffDelete = 666f;

					if(sleepAudioPlaying) {
						sleepAudioPlaying = false;
						audioController.catSleep.StopSpecific(sleepAudioIndex);
					}
				
					spawner.RemoveCatSpawn(this);
					
					RemoveCat();
					
					Destroy(this.gameObject);
				}
			}
		}
	}
	
	/// <summary>
	/// munchingAudioPlaying guards both starting and stopping, so repeated calls neither stack
	/// sounds nor stop the same index twice.
	/// </summary>
	public void StartEating() {
		if(!munchingAudioPlaying) {
			munchingAudioPlaying = true;
			munchingAudioIndex = audioController.munchingCat.PlaySpecific();
		}
	}
	
	public void StopEating() {	
		if(munchingAudioPlaying) {
			munchingAudioPlaying = false;
			audioController.munchingCat.StopSpecific(munchingAudioIndex);	
		}
	}
	
	/// <summary>
	/// Forces an immediate walk-off from any state, with the same exit-point choice as
	/// WalkOffCheck. It also drops the distraction and stops the munching loop.
	/// </summary>
	public void ButHurt() {
		distracted = false;
		bored = false;
		walkOff = true;
		
		this.gameObject.collider.enabled = false;
		this.gameObject.rigidbody.isKinematic = false;
		spriteAnimator.Play(spriteAnimator.GetClipByName(catName+"_Run"));
		sleepEffect.SetActive(false);
		
		spawnedScrunch = Instantiate(scrunchEffect) as GameObject;
		ScrunchRotateAround scrunch = spawnedScrunch.GetComponent<ScrunchRotateAround>();
		scrunch.SetPivotPoint(scrunchPivotPoint);
		
		if(sleepAudioPlaying) {
			sleepAudioPlaying = false;
			audioController.catSleep.StopSpecific(sleepAudioIndex);
		}

		if(munchingAudioPlaying) {
			munchingAudioPlaying = false;
			audioController.munchingCat.StopSpecific(munchingAudioIndex);	
		}

		audioController.catWalkOff.Play();
		
		walkOffPos.z = transform.position.z;
		
		float distX = 0f;
		float distY = 0f;
		
		Vector3 currentPos = Camera.main.WorldToScreenPoint(transform.position);
						
		if(currentPos.x < Screen.width * 0.5f) {
			distX = currentPos.x;
			walkOffPos.x = 0f-walkOffPosOffset;
		} else {
			distX = Screen.width - currentPos.x;
			walkOffPos.x = Screen.width + walkOffPosOffset;
		}
		
		if(currentPos.y < Screen.height * 0.5f) {
			distY = currentPos.y;
			walkOffPos.y = 0f-walkOffPosOffset;					
		} else {
			distY = Screen.height - currentPos.y;
			walkOffPos.y = Screen.height + walkOffPosOffset;
		}
		
		if(distX <= distY) {
			walkOffPos.y = transform.position.y;
		} else {
			walkOffPos.x = transform.position.x;
		}
	}
	
	void OnTriggerEnter(Collider col) {
		// Catching the mouse counts only while the cat is neither distracted nor asleep.
		if(col.transform.tag == "PlayerMouse") {
			if(!distracted && !bored) {
				gameController.MouseCaught();
			}
		}
	}
	
	/// <summary>
	/// Points MoveCat at the distraction object. Unless the cat is asleep, canBeBored is cleared,
	/// so the cat must come within wakeDistance of targetPos again before it can fall asleep.
	/// </summary>
	public void Distraction(GameObject distractionObj) {		
		distraction = distractionObj.transform;
		
		distracted = true;
		
		if(!bored) {
			canBeBored = false;
		}
	}
	
	public void DistractionRemoved() {
		distraction = null;
		
		distracted = false;
		
		if(munchingAudioPlaying) {
			munchingAudioPlaying = false;
			audioController.munchingCat.StopSpecific(munchingAudioIndex);	
		}
	}
	
}
