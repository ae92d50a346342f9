/*
 * Opens the configured page URL when LaunchPage is called.
 */
using UnityEngine;

public class FacebookPage : MonoBehaviour 
{
	public string facebookPage = string.Empty;
	
	public void LaunchPage()
	{	
		Application.OpenURL(facebookPage);	
	}
}
