/*
 * Controls the catnip mouse the player drags: clicking it grabs it, and while it is held and the
 * game runs it follows the pointer. The first grab also starts the game by setting
 * gameController.gameRunning. Until then, a prompt object appears after two seconds. Awake
 * publishes the component as instance, which Cat.Start reads.
 */
using UnityEngine;
using System.Collections;

public class PlayerMouse : MonoBehaviour {
	public static PlayerMouse instance;
	
	public GameController gameController;
	
	public AudioController audioController;
	
	public Camera gameCamera;
	
	public Collider grabCollider;
	
	private Vector3 currentPlayerPosition = Vector3.zero;
	
	public float mouseSpeed = 2f;
	
	public InterfaceTweenRotateBy rotateBy;
	
	public GameObject grabitItObj;
	
	private bool firstGrab = false;
	private float grabItTimerSet = 2f;
	private float grabItTimer = 0f;
	
	private bool catNipGrabbed = false;
	
	private Quaternion defaultRot;
	 
	/// <summary>
	/// Unity also calls a method named Reset in the editor when the component is added or reset.
	/// </summary>
	public void Reset() {
		currentPlayerPosition = Vector3.zero;
		transform.position = Vector3.zero;
	}
	
	void Awake() {
		instance = this;
		
		defaultRot = transform.rotation;
	}
	
	/// <summary>
	/// Each enable restores the starting rotation, hides the prompt, and rearms the prompt timer
	/// and the first-grab flag.
	/// </summary>
	void OnEnable() {
		transform.rotation = defaultRot;
		grabItTimer = grabItTimerSet;
		firstGrab = false;
		grabitItObj.SetActive(false);
		
		StartCoroutine(fallSoundEffect());
	}
	
	void OnDisable() {
		iTween.Stop(this.gameObject);
	}
	
	IEnumerator fallSoundEffect() {
		yield return new WaitForSeconds(0.2f);
	
		audioController.catFlop.PlayAudio(0.5f);
	}
	
	void Update () {
		if(gameController.gameRunning) {
			if(catNipGrabbed) UpdatePlayerPosition();
			
			MoveMouse();
		} else {
			if(!firstGrab) {
				if(grabItTimer > 0) {
					grabItTimer -= Time.deltaTime;
				} else {
					if(!grabitItObj.activeSelf) {
						grabitItObj.SetActive(true);
					}
				}
			}
		}
		
		if(Input.GetMouseButtonDown(0) && !catNipGrabbed) {
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			
			// Only a raycast hit within 100 units on an object tagged PlayerMouse counts as a
			// grab.
			if (Physics.Raycast(ray, out hit, 100)) {
				if(hit.transform.tag == "PlayerMouse") {
					GrabCatNip();
				}
			}
		} else if(Input.GetMouseButtonUp(0) && catNipGrabbed) {
			ReleaseCatNip();
		}
	}
	
	private void MoveMouse() {
		// Vector3.Lerp clamps its factor to 1, so with the default mouseSpeed of 2 the mouse jumps
		// straight to the target.
		transform.position = Vector3.Lerp(transform.position, currentPlayerPosition, mouseSpeed);
	}
	
	public void GrabCatNip() {
		catNipGrabbed = true;
		
		if(!firstGrab) {
			firstGrab = true;
			if(grabitItObj.activeSelf) grabitItObj.SetActive(false);
			rotateBy.TweenIn();
			gameController.gameRunning = true;
		}
	}
	
	public void ReleaseCatNip() {
		catNipGrabbed = false;
	}
	
	public void RemoveGrabIt() {
		grabitItObj.SetActive(false);
		rotateBy.TweenIn();
	}
	
	private void UpdatePlayerPosition() {
		if(Input.GetMouseButton(0)) {
			// A depth of 100 places the point 100 units in front of gameCamera before z is fixed
			// at -0.04.
			currentPlayerPosition = gameCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100));
			currentPlayerPosition.z = -0.04f;
		}
	}
}
