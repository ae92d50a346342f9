/*
 * Picks one of three display setups from the screen size when enabled, turning on the matching
 * video and screen objects and turning off the rest. Awake stores the resolution that OnEnable's
 * second check reads.
 */
using UnityEngine;

public class DeviceCheck : MonoBehaviour 
{
	public GameObject iphone4Obj;
	
	public GameObject tabletVideo;
	public GameObject universalVideo;
	
	public GameObject tabletScreenObj;
	public GameObject universalScreenObj;

	private Vector2 screenRes;

	void Awake()
	{
		screenRes.y = Screen.height;
		screenRes.x = Screen.width;
		
		Debug.Log("ipad: " + ((float)Screen.width/(float)Screen.height));
		Debug.Log("screenRes: " + screenRes);
	}

	void OnEnable()
	{
		// The aspect ratio is scaled by ten and truncated, so 1024x768 gives 1.333, then 13.33,
		// then 13, which selects the first branch, while 960x640 gives 15.
		float tabletCheck = (float)Screen.width/(float)Screen.height;
		tabletCheck = (int)(tabletCheck * 10.0f);
		
		Debug.Log("tabletCheck: " + tabletCheck);
		
		if (tabletCheck == 13.0f)
		{
			Debug.Log("tablet");
			iphone4Obj.SetActive(false);
			universalVideo.SetActive(false);
			tabletVideo.SetActive(true);
			tabletScreenObj.SetActive(true);
			universalScreenObj.SetActive(false);
		}
		else if(screenRes.y <= 640 && screenRes.x <= 960)
		{
			Debug.Log("iPhone 4");
			iphone4Obj.SetActive(true);
			universalVideo.SetActive(false);
			tabletVideo.SetActive(false);
			tabletScreenObj.SetActive(false);
			universalScreenObj.SetActive(false);
		}else{
			Debug.Log("universal");
			iphone4Obj.SetActive(false);
			universalVideo.SetActive(true);
			tabletVideo.SetActive(false);
			tabletScreenObj.SetActive(false);
			universalScreenObj.SetActive(true);
		}
	}
}
