using UnityEngine;
using System.Collections;

/// <summary>
/// Runs the share overlay for the player's score. It confirms first, logs in to Facebook if needed,
/// then renders a square score image as PNG and hands it to FacebookController.
/// </summary>
public class ShareController : MonoBehaviour
{
    public GameController gameController;
    public FacebookController facebookController;
    public Camera snapShotCamera;
    
    bool processingSnapShot;
    byte[] captureData;
    
    /// <summary>
    /// Asset references from scene
    /// </summary>
    public tk2dTextMesh scoreText, captionText;
    
    /// <summary>
    /// Asset references from scene
    /// </summary>
    public GameObject[] glasses;
    
    /// <summary>
    /// Asset references from scene
    /// </summary>
    public Vector2[] glassesScoreRange;
    
    /// <summary>
    /// Asset references from scene
    /// </summary>
    public SharePopUpController sharePopUp;
    
    /// <summary>
    /// Asset references from scene
    /// </summary>
    public GameObject verifyObj, sharePopupObj, facebookObj, backgroundObj;
    
    /// <summary>
    /// Captions of photo randomly placed on photo
    /// </summary>
    public string[] captions = new string[] 
    {
        "Apparently I think this \n is a good score",
        "promise I didn't photoshop this",
        "What am I doing with my life?",
        "RIP Noobs",
        "Ball so hard lil' kittens \n wanna find me",
        "my kitten game be tight",
        "high score OMGOMGOMG",
        "Such result. Many score. Wow.",
        "Cats... cats everywhere!",
        "Dude do you even nip?",
        "Son, I am disappoint.",
        "We're up all night to get nippy",
        "Game over man... Game over..",
        "Time to go outside."
    };
    
    /// <summary>
    /// Each enable reattaches to the static share events and resets the overlay through Initiate.
    /// </summary>
    void OnEnable()
    {
        FacebookController.shareSuccessful += shareSuccessful;
        FacebookController.shareFail += shareFail;
        
        Initiate();
    }
    
    /// <summary>
    /// The events are static, so they must be removed here. Otherwise a disabled overlay would
    /// still receive share results. CloseShare's SetActive(false) on this object triggers this.
    /// </summary>
    void OnDisable()
    {
        FacebookController.shareSuccessful -= shareSuccessful;
        FacebookController.shareFail -= shareFail;
    }
    
    /// <summary>
    /// Called to close out any variables
    /// </summary>
    public void CloseShare()
    {
        //restart game set up back to its starting state
        
        gameController.CloseShare();
        
        verifyObj.SetActive(false);
        facebookObj.SetActive(false);
        sharePopupObj.SetActive(false);
        
        backgroundObj.SetActive(false);
        
        gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Called from GameController, loading the buttons and animating them on screen
    /// </summary>
    public void Initiate()
    {
        Debug.Log("ShareToFacebook");
        gameController.SetGameOverTimerActive(false);
        
        backgroundObj.SetActive(true);
        verifyObj.SetActive(true);
    }
    
    /// <summary>
    /// Start process of sharing to facebook
    /// </summary>
    public void ShareToFacebook()
    {
        StartCoroutine(ShareToProcess());
    }
    
    IEnumerator ShareToProcess()
    {
        verifyObj.SendMessage("TweenOut");
        // The wait lets the TweenOut animation finish before the next panel appears.
        yield return new WaitForSeconds(0.4f);
        
        // The login panel handles both cases: not logged in, or logged in without permission to
        // post to the wall.
        if (!FB.IsLoggedIn || !facebookController.canPostToWall)
        {
            facebookObj.SetActive(true);
        }
        else
        {
            StartShare();
        }
        
    }
    
    /// <summary>
    /// This is called when the user clicked the second option in sharing
    /// </summary>
    public void CancelShare()
    {
        StartCoroutine(CancelProcess());
    }
    
    IEnumerator CancelProcess()
    {
        verifyObj.SendMessage("TweenOut");
        backgroundObj.SendMessage("FadeOut");
        yield return new WaitForSeconds(0.4f);
        
        CloseShare();
    }
    
    public void FacebookLoginSuccessful()
    {
        Debug.Log("FacebookLoginSuccessful");
        StartShare();
    }
    
    public void FacebookLoginFail()
    {
        Debug.Log("FacebookLoginFail");
        OpenShareFail();
    }
    
    public void StartShare()
    {
        StartCoroutine(ShareProcess());
        
        // Show Sharing Please Wait
        sharePopupObj.SetActive(true);
        sharePopUp.SharingActive();
    }
    
    public void OpenShareFail()
    {
        StartCoroutine(OpenShareFailProcess());
    }
    
    IEnumerator OpenShareFailProcess()
    {
        // Waits one second before closing the overlay.
        yield return new WaitForSeconds(1f);
        
        // Close out share prompt
        CloseShare();
    }
    
    public void shareSuccessful()
    {
        sharePopUp.ShareSuccessful();
    }
    
    public void shareFail()
    {
        sharePopUp.ShareFail();
    }
    
    /// <summary>
    /// Set up game controller for facebook share, saves the photo to binary data
    /// and feed to facebook flow process
    /// </summary>
    IEnumerator ShareProcess()
    {
        // Waits for the whole snapshot, so captureData is set before Share is called.
        yield return StartCoroutine(SaveSnapShot());
        facebookController.Share(captureData);
    }
    
    /// <summary>
    /// Start coroutine to save a snapshot of the players score as a png and changing the data on screen to the players input
    /// </summary>
    public IEnumerator SaveSnapShot()
    {          
        int score = gameController.shareScore;
        
        scoreText.text = string.Empty + score;
        
        // The upper bound of Random.Range for ints is exclusive, so every caption can be picked.
        captionText.text = captions[Random.Range(0, captions.Length)];
        
        for (int i = 0; i < glasses.Length; i++)
        {
            glasses[i].SetActive(false);
        }
        
        // Ranges are inclusive at both ends. Only the first match is shown, and a score outside
        // every range shows no glasses. glasses needs at least as many entries as
        // glassesScoreRange.
        for (int i = 0; i < glassesScoreRange.Length; i++)
        {
            if (score >= glassesScoreRange[i].x && score <= glassesScoreRange[i].y)
            {
                glasses[i].SetActive(true);
                break;
            }
        }
        

        captureData = null;
        
        // Take screenshot of socre
        yield return new WaitForFixedUpdate();
            
        Texture2D newCap = capture(snapShotCamera, (int)snapShotCamera.pixelWidth, (int)snapShotCamera.pixelHeight);
        captureData = newCap.EncodeToPNG();
        // The PNG bytes are already copied out, so the texture is destroyed here to free it.
        Destroy(newCap);
        yield return new WaitForFixedUpdate();
        Debug.Log("captureData.Length: " + captureData.Length);
    }
    
    /// <summary>
    /// Returns a texture 2d at square aspect ratio, can change so its not square itt
    /// </summary>
    public Texture2D capture(Camera camera, int width, int height)
    {
        // Prepare the camera.
        camera.enabled = false;
     
        // The camera is disabled so it draws only through the explicit Render below. It is
        // re-enabled at the end.
        RenderTexture renderTexture = new RenderTexture(width, height, 24);
        camera.targetTexture = renderTexture;

        Texture2D capturedImage = new Texture2D(height, height, TextureFormat.RGB24, false);
        
        // Render the camera's view.
        camera.Render();
     
        // Make the rendered image active and read it into the Texture2D.
        RenderTexture.active = renderTexture;
        // This crops a height-by-height square from the horizontal center. For example, at
        // 1920x1080 the crop starts at x = (1920-1080)*0.5 = 420 and is 1080 pixels wide.
        capturedImage.ReadPixels(new Rect((int)((width - height) * 0.5f), 0, height, height), 0, 0);
     
        // Returns to normal
        camera.targetTexture = null;
        // Both the active target and the camera target are cleared before the RenderTexture is
        // destroyed.
        RenderTexture.active = null;
        Destroy(renderTexture);
        camera.enabled = true;
     
        return capturedImage;
    }
}
