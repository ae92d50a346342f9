/*
 * Plays the intro movie with a delayed soundtrack and loads nextScene when the movie finishes.
 */
using UnityEngine;

public class IntroVideo : MonoBehaviour 
{
	public MMT.MobileMovieTexture m_movieTexture;
	public string nextScene = "Game";
	public AudioSource audio;
	public float delay;

	void OnEnable () 
	{
		m_movieTexture.onFinished += new MMT.MobileMovieTexture.OnFinished(OnFinished);
		m_movieTexture.Play();
	}
	void Start()
	{
		// Play takes its delay in samples at 44100 per second, so a delay of 0.5 becomes 22050.
		audio.Play((ulong)(delay * 44100));
	}
	void OnDisable()
	{
		Resources.UnloadUnusedAssets();
	}
	private void OnFinished(MMT.MobileMovieTexture sender) 
	{
		Application.LoadLevel(nextScene);
	}
}
