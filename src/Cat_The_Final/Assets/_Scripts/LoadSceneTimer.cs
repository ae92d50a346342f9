/*
 * Each time it is enabled, plays its audio and loads the named level 5.35 seconds later.
 */
using UnityEngine;
using System.Collections;

public class LoadSceneTimer : MonoBehaviour 
{
	public string level;
	public AudioSource audio;
	
	void OnEnable()
	{
		audio.Play();
		StartCoroutine(loadScene());
	}
	
	IEnumerator loadScene()
	{
		yield return new WaitForSeconds(5.35f);
		Application.LoadLevel(level);
	}
}
