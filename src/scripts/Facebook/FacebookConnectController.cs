/*
 * Runs a login popup as a small state machine: an optional connect prompt, then a waiting
 * ("pouncing") state while login runs, ending in success, whoops (error or timeout) or permissions
 * (a permission was declined), with Nope closing it. Results arrive through the static events of
 * FacebookController. They are subscribed in OnEnable and removed in OnDisable, so only an active
 * popup reacts. Each state swap tweens the old group of objects out and, after a delay, the new
 * group in. Update runs a 15 s countdown while pouncing.
 */
using UnityEngine;
using System.Collections;
using Facebook;
using System.Collections.Generic;
using Facebook.MiniJSON;

public class FacebookConnectController : MonoBehaviour {

	public FacebookController facebookController;
	private AudioController audioController;

	public InterfaceTweenFade bgObjTween;
	public InterfaceTweenScale poupPanelTween;

	public GameObject rootObj;

	public enum ConnectState{

		connect,
		pouncing,
		whoops,
		permissions,
		nope,
		success
	}
		
	public GameObject[] pouncingObject;
	public GameObject[] whoopsObject;
	public GameObject[] permissionsObject;
	public GameObject[] connectObject;
	public GameObject successObject;

	public bool useConnect;

	public GameObject target;
	public string successMessage;
	public string failMessage;

	/// <summary>
	/// Seconds pouncing may last before Update gives up. curTimeOut counts down from it and is
	/// reset in OnEnable and after each timeout.
	/// </summary>
	private float timeOutSet = 15f;
	private float curTimeOut;
	/// <summary>
	/// Set when the countdown runs out. While true, the login callbacks are ignored, so a late
	/// reply cannot replace the whoops screen. ConnectProcess clears it on retry.
	/// </summary>
	private bool timedOut;

	ConnectState connectState;

	/// <summary>
	/// The countdown is reset before InitiatePopup, so a popup shown again starts with the full 15
	/// s.
	/// </summary>
	void OnEnable(){

		FacebookController.loginFail += new FacebookController.LoginFail(loginFail);
		FacebookController.loginSuccessful += new FacebookController.LoginSuccessful(loginSuccessful);
		FacebookController.loginPermissionFail += new FacebookController.LoginPermissionFail(loginPermissionFail);
		timedOut = false;
		curTimeOut = timeOutSet;
		InitiatePopup();
	}

	void OnDisable(){

		FacebookController.loginFail -= new FacebookController.LoginFail(loginFail);
		FacebookController.loginSuccessful -= new FacebookController.LoginSuccessful(loginSuccessful);
		FacebookController.loginPermissionFail -= new FacebookController.LoginPermissionFail(loginPermissionFail);

		successObject.SetActive(false);
		for(int i=0; i<whoopsObject.Length; i++){
			whoopsObject[i].SetActive(false);
		}

		for(int i=0; i<permissionsObject.Length; i++){
			permissionsObject[i].SetActive(false);
		}

		for(int i=0; i<connectObject.Length; i++){
			connectObject[i].SetActive(false);
		}
	}

	void Start () {

		audioController = AudioController.instance;
	}
	
	void Update () {

		// Only pouncing counts down; at 60 fps that is about 900 frames before Whoops.
		// WhoopsProcess switches the state before its first yield, so the countdown stops at once.
		if(connectState == ConnectState.pouncing){
			if(curTimeOut > 0f){
				curTimeOut -= Time.deltaTime;
			}else{
				timedOut = true;
				Whoops();
				curTimeOut = timeOutSet;
			}
		}
	}

	void InitiatePopup(){

		// useConnect shows the connect prompt and waits for Connect. Otherwise the popup goes
		// straight to pouncing and starts login.
		if(useConnect){
			connectState = ConnectState.connect;
			for(int i=0; i<connectObject.Length; i++){
				connectObject[i].SetActive(true);
				connectObject[i].SendMessage("TweenIn");
			}
		}else{
			
			connectState = ConnectState.pouncing;

			for(int i=0; i<pouncingObject.Length; i++){
				pouncingObject[i].SetActive(true);
				pouncingObject[i].SendMessage("TweenIn");
			}
			StartCoroutine(LoginTimer());
		}
	}

	IEnumerator LoginTimer(){

		// Login starts 0.6 s after the pouncing objects begin tweening in.
		yield return new WaitForSeconds(0.6f);
		facebookController.Login();
	}

	public void Connect(){

		StartCoroutine(ConnectProcess());
	}

	IEnumerator ConnectProcess(){

		// After Nope nothing happens. Otherwise the visible group tweens out and the state becomes
		// pouncing at once, so the countdown runs during the transition. The pouncing group
		// appears 0.7 s later, and login starts 0.7 s after that.
		if(connectState != ConnectState.nope){

			if(connectState == ConnectState.connect){
				for(int i=0; i<connectObject.Length; i++){
					connectObject[i].SendMessage("TweenOut");
				}
			}else if(connectState == ConnectState.whoops){
				for(int i=0; i<whoopsObject.Length; i++){
					whoopsObject[i].SendMessage("TweenOut");
				}
			}else if(connectState == ConnectState.permissions){
				for(int i=0; i<permissionsObject.Length; i++){
					permissionsObject[i].SendMessage("TweenOut");
				}
			}

			connectState = ConnectState.pouncing;
			timedOut = false;
			yield return new WaitForSeconds(0.7f);

			for(int i=0; i<pouncingObject.Length; i++){
				pouncingObject[i].SetActive(true);
				pouncingObject[i].SendMessage("TweenIn", 0.5f);
			}

			yield return new WaitForSeconds(0.7f);
			facebookController.Login();
		}
	}

	public void Nope(){
		
		connectState = ConnectState.nope;

		if(bgObjTween != null) { bgObjTween.FadeOut(); }
		poupPanelTween.TweenOut();

		// The fail message goes to target only when it is non-empty.
		if(target != null){ if(failMessage.Length > 0){ target.SendMessage(failMessage); } }
	}

	IEnumerator Success(){

		yield return new WaitForSeconds(0.5f);
		// The pouncing group tweens out only if still shown. The success object tweens in, and the
		// close tweens start about 1.5 s after entry.
		if(connectState == ConnectState.pouncing){
			for(int i=0; i<pouncingObject.Length; i++){
				pouncingObject[i].SendMessage("TweenOut");
			}
		}

		connectState = ConnectState.success;
		successObject.SetActive(true);
		successObject.SendMessage("TweenInDelay", 0.5f);

		yield return new WaitForSeconds(0.6f);
		audioController.gameBreakLand.Play();
		yield return new WaitForSeconds(0.4f);
		if(bgObjTween != null) { bgObjTween.FadeOut(); }
		poupPanelTween.TweenOut();
	}

	public void ClosePopup(){

		// successMessage is sent only when the state reached success. Hiding rootObj, or this
		// object, fires OnDisable, which unsubscribes and hides the groups.
		if(target != null){ if(connectState == ConnectState.success){ target.SendMessage(successMessage); } }	
		if(rootObj != null){
			rootObj.SetActive(false);
		}else{
			gameObject.SetActive(false);
		}
	}

	void Whoops(){

		StartCoroutine(WhoopsProcess());
	}

	IEnumerator WhoopsProcess(){

		// The state changes before the yield, so the countdown and later loginFail calls stop at
		// once. The old state is kept so the pouncing group is tweened out only if it was showing.
		ConnectState prevState = connectState;
		connectState = ConnectState.whoops;

		yield return new WaitForSeconds(0.5f);
		if(prevState == ConnectState.pouncing){
			for(int i=0; i<pouncingObject.Length; i++){
				pouncingObject[i].SendMessage("TweenOut");
			}
		}

		yield return new WaitForSeconds(0.7f);

		for(int i=0; i<whoopsObject.Length; i++){
			whoopsObject[i].SetActive(true);
			whoopsObject[i].SendMessage("TweenIn", 0.5f);
		}
	}


	void Permissions(){

		StartCoroutine(PermissionsProcess());
	}

	IEnumerator PermissionsProcess(){

		ConnectState prevState = connectState;
		connectState = ConnectState.permissions;

		yield return new WaitForSeconds(0.5f);
		if(prevState == ConnectState.pouncing){
			for(int i=0; i<pouncingObject.Length; i++){
				pouncingObject[i].SendMessage("TweenOut");
			}
		}

		yield return new WaitForSeconds(0.7f);

		for(int i=0; i<permissionsObject.Length; i++){
			permissionsObject[i].SetActive(true);
			permissionsObject[i].SendMessage("TweenIn", 0.5f);
		}
	}
	public void loginFail(){

		// Failures count only while pouncing and before a timeout.
		if(connectState == ConnectState.pouncing && timedOut == false){
			Whoops();
		}
	}

	public void loginPermissionFail(){

		if(connectState == ConnectState.pouncing && timedOut == false){
			Permissions();
		}
	}

	public void loginSuccessful(){
		
		// Unlike the failure handlers, success is not gated on the pouncing state.
		if(timedOut == false){
			StartCoroutine(Success());
		}
	}
}
