/*
 * Shows a profile image for a stored id on this object's material. The image is downloaded when
 * the object becomes visible and the leaderboard is not closing. After a successful download, an
 * image that is not square is cropped to a centered square sized by its shorter side. A failed
 * download only logs the error.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProfilePicture : MonoBehaviour 
{
	public Texture2D defaultTexture;
	
	private Texture2D facebookTexture;
	
	private string facebookId;
	
	private LeaderboardController leaderboardController;
	
	private void Start()
	{
		leaderboardController = LeaderboardController.instance;
	}
	
	
	private void OnBecameVisible()
	{
		if (!leaderboardController.closingLeaderboard)
		{
			// facebookTexture is set only after a successful download, so a failed download is
			// tried again on the next visibility, while a finished one is not fetched again.
			if (facebookTexture == null)
			{
				DownloadFacebookPicture();
			}
		}
	}	
	
	
	//set facebook id
	public void SetFacebookId(string id)
	{
		facebookId = id;
	}
	
	
	
	public void DownloadFacebookPicture()
	{
		// Without an id, nothing is requested.
		if (facebookId != null)
		{
			StartCoroutine(PullImage());	
		}		
	}
	
	
	private IEnumerator PullImage()
	{
		WWW imageRequest = new WWW("http://graph.facebook.com/" + facebookId + "/picture?type=large");
		
	    yield return imageRequest;
	
		// Check for errors
	    if (!string.IsNullOrEmpty(imageRequest.error))
	    {
	        Debug.Log("ImagePullFailed - Error: " + imageRequest.error);
	    }
	
	    else
	    {			
			facebookTexture = imageRequest.texture;
						
			int textureHeight = facebookTexture.height;
			int textureWidth = facebookTexture.width;
			
			// The uncropped image is shown at once and is replaced by the crop below when it is
			// not square.
			gameObject.renderer.material.mainTexture = facebookTexture;
			
		
			//process texture
			if (textureHeight != textureWidth)
			{
				if (textureHeight < textureWidth)
				{
					// For example, 200 wide and 100 high gives newX 50, so the square covers x 50
					// to 149 at full height.
					int newX = (int)((textureWidth-textureHeight) * 0.5f);
					int newY = 0;
					
					Color[] facebookPix = facebookTexture.GetPixels(newX, newY, textureHeight, textureHeight);
					// The crop goes into a new texture, so facebookTexture still holds the
					// uncropped download.
					Texture2D destTex = new Texture2D(textureHeight, textureHeight);
					destTex.SetPixels( facebookPix );
					destTex.anisoLevel = 9;
					destTex.mipMapBias = -2.0f;
					destTex.Apply();	
					
					//Use rescaled facebook image
					gameObject.renderer.material.mainTexture = destTex;
				}
				else
				{
					int newX = 0;
					int newY = (int)((textureHeight-textureWidth) * 0.5f);
					
					Color[] facebookPix = facebookTexture.GetPixels(newX, newY, textureWidth, textureWidth);
					Texture2D destTex = new Texture2D(textureWidth, textureWidth);
					destTex.SetPixels( facebookPix );
					destTex.anisoLevel = 9;
					destTex.mipMapBias = -2.0f;
					destTex.Apply();	
					
					//Use rescaled facebook image
					gameObject.renderer.material.mainTexture = destTex;
				}
			}
			else
			{
				gameObject.renderer.material.mainTexture = facebookTexture;
			}	
		}		
	}
}
