/*
 * Wraps the Facebook SDK for login, permission checks and photo sharing, and reports results
 * through static events that any listener, such as the connect popup, can subscribe to. Start
 * calls FB.Init. Login asks for email, publish_actions and user_friends, then LoginCallback
 * fetches /me/permissions and PermissionCallback turns the result into the canPostToWall and
 * canAccessFriends flags and one of loginSuccessful, loginFail or loginPermissionFail. Each event
 * is null-checked before it is raised, so calls with no listeners are harmless. CheckConnection
 * re-runs init, at most once per 10 minutes, when a web request succeeds.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;

public class FacebookController : MonoBehaviour{

	public delegate void LoginFail();
	public delegate void LoginPermissionFail();
	public delegate void LoginSuccessful();
	public delegate void ShareFail();
	public delegate void ShareSuccessful();

	public static event LoginFail loginFail;
	public static event LoginPermissionFail loginPermissionFail;
	public static event LoginSuccessful loginSuccessful;
	public static event ShareFail shareFail;
	public static event ShareSuccessful shareSuccessful;

	/// <summary>
	/// Set by Login when the SDK reports logged in but init has not finished. OnInitComplete then
	/// completes that login.
	/// </summary>
	bool logInOnInit = false;
	bool isInit = false;
	bool receivedPermissions = false;
	public bool canPostToWall = false;
	public bool canAccessFriends = false;
	/// <summary>
	/// Marks a re-login that asks only for publish_actions, so a declined publish permission raises
	/// loginPermissionFail instead of being passed over.
	/// </summary>
	bool loginForPermission_Post = false;

	GameObject currentLoginObj;

	DateTime lastCheckTime;
	/// <summary>
	/// checkTime starts at 0, so the first CheckConnection always checks. After that it waits 10
	/// minutes.
	/// </summary>
	float checkTime;

	void Start(){
		CallFBInit();
	}

	void CallFBInit(){
		FB.Init(OnInitComplete, OnHideUnity);
	}

	private void OnInitComplete(){
		Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
		isInit = true;
		FB.ActivateApp();

		//User clicked connect on FBConnect
		if (logInOnInit && !FB.IsLoggedIn){
			logInOnInit = false;
			Login();
		}else if(logInOnInit && FB.IsLoggedIn){ //User logged in already start game!
			
			// A deferred login for an account already logged in reports success at once, and still
			// fetches permissions to refresh the flags.
			logInOnInit = false;
			if (loginSuccessful != null){
				loginSuccessful();
			}
			
			FB.API("/me/permissions", HttpMethod.GET, PermissionCallback);
		}else if(FB.IsLoggedIn){ //User already logged in - lets grab their permissions
			Debug.Log("Logged in OnInit - grabbing permissions");
			FB.API("/me/permissions", HttpMethod.GET, PermissionCallback);
		}
	}

	private void OnHideUnity (bool isGameShown){
		Debug.Log("Is game showing? " + isGameShown);
	}

	// Login to facebook - Unity tells the FB IOS device to launch an app (account or if this dosent happen launches the webview)
	public void Login(){

		Debug.Log("normal login");
		// Not logged in: full login. Logged in before init: defer to init. Logged in: re-request
		// publish_actions only if posting is not granted, else report success.
		if (!FB.IsLoggedIn){
			receivedPermissions = false;
			FB.Login("email,publish_actions,user_friends", LoginCallback);
		}else if(!isInit){
			logInOnInit = true;
			CallFBInit();
		}else if(FB.IsLoggedIn){
			if(canPostToWall == false){
				loginForPermission_Post = true;
				FB.Login("publish_actions", LoginCallback);
			}else{
				if (loginSuccessful != null){
					loginSuccessful();
				}
			}
		}
	}

	// First callback - error checking + reports...Second callback is calling to get user permissions
	void LoginCallback(FBResult result){
		if (result.Error != null){
			Debug.Log("Error Response:\n" + result.Error);

			if (loginFail != null){
				loginFail();
			}
		}else if(!FB.IsLoggedIn){
			Debug.Log("Login cancelled by Player");

			if (loginFail != null){
				loginFail();
			}
		}else{
			Debug.Log("Login was successful! - getting user's permissions");
			FB.API("/me/permissions", HttpMethod.GET, PermissionCallback);
		}
	}

	// Here is where we can check to see what permissions the user accepted - if they accepted permissions we can begin the game
	void PermissionCallback(FBResult result){

		if (!string.IsNullOrEmpty(result.Error)){
			Debug.Log("Error Response:\n" + result.Error);

			if (loginFail != null){
				loginFail();
			}
		}
		else{

			Debug.Log("Get user's permissions was successful!");

			Debug.Log("Result: "+ result.Text);

			// The response is expected as {"data":[{"permission":…,"status":…},…]}. A declined
			// publish_actions in a normal login only clears canPostToWall, and the loop goes on.
			var data = Json.Deserialize(result.Text) as Dictionary<string, object>;

			foreach (IDictionary item in (List<object>) data["data"])
			{
				if ((string) item["permission"] == "publish_actions")
				{
					if ((string) item["status"] == "granted")
					{
						// Can post to wall!
						canPostToWall = true;
					}else{
						canPostToWall = false;

						if(loginForPermission_Post){
							
							loginForPermission_Post = false;

							if (loginPermissionFail != null){
								loginPermissionFail();
							}
							return;
						}
					}
				}

				if ((string) item["permission"] == "user_friends")
				{
					if ((string) item["status"] == "granted")
					{
						// Can post to friends!
						canAccessFriends = true;
					}else{//"declined"
						canAccessFriends = false;

						// A declined user_friends revokes all permissions, logs out and raises
						// loginPermissionFail, and success is never reported.
						FB.API("me/permissions", HttpMethod.DELETE, RemovePermissionCallback);

						FB.Logout();

						//friends denied we dont start the game - service closes / restart
						if (loginPermissionFail != null){
							loginPermissionFail();
						}
						receivedPermissions = true;
						return;
					}
				}
				
			}

			// Reached only when no entry returned early.
			receivedPermissions = true;
			loginForPermission_Post = false;

			if (loginSuccessful != null){
				loginSuccessful();
			}
		}
	}

	void RemovePermissionCallback(FBResult result){
		if (!string.IsNullOrEmpty(result.Error))
		{
			Debug.Log("Error Response:\n" + result.Error);
		}
		else
		{
			Debug.Log("RemovePermissionCallback was successful!");
			Debug.Log("Result: " + result.Text);
		}
	}

	//For the User's photo
	public void Share(byte[] imageData){

		// imageData must not be null, since its Length is read here.
		Debug.Log("Sharing image: " + imageData.Length);
		
		WWWForm form = new WWWForm();
		// The image goes as multipart field "image" with an empty message. PostImageCallback maps
		// the result to shareFail or shareSuccessful.
		form.AddBinaryData("image", imageData, "NippyCats.png");
		form.AddField("message", string.Empty);

		FB.API("me/photos", HttpMethod.POST, PostImageCallback, form);
	}

	void PostImageCallback(FBResult result){
		if (!string.IsNullOrEmpty(result.Error)){
			Debug.Log("Error Response:\n" + result.Error);

			if (shareFail != null){
				shareFail();
			}
		}else{
			Debug.Log("Success Response:\n");

			if (shareSuccessful != null){
				shareSuccessful();
			}
		}
	}

	public void CheckConnection(){

		if (!FB.IsLoggedIn){

			// With checkTime 10, a call passes only if the last check was over 10 minutes ago.
			if(System.DateTime.Now.AddMinutes(-checkTime) > lastCheckTime){
				
				lastCheckTime = System.DateTime.Now;
				checkTime = 10f;
				StartCoroutine(checkInternetConnection( (bool isConnected) => {
					if(isConnected){ CallFBInit(); }
					
				}));
			}
		}
	}

	public IEnumerator checkInternetConnection(Action<bool> action){

		WWW www = new WWW("http://google.com");
		yield return www;
		// Any non-null error counts as no connection.
		if (www.error != null) {
			action(false);
		} else {
			action(true);
		}
	}
}
