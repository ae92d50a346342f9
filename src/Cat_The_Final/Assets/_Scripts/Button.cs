/*
 * Animates a sprite button on press: it plays the press sound, shows the pressed sprite for 0.1
 * seconds and the default sprite for another 0.1 seconds, and then sends the configured message to
 * the target object.
 */
using UnityEngine;
using System.Collections;

public class Button : MonoBehaviour 
{
	private AudioController audioController;
	public GameObject target;
	public string message;
	public int defaultSprite = -1;
	public int pressedSprite = -1;
	private tk2dSprite sprite;
	
	void Awake()
	{
		sprite = gameObject.GetComponent<tk2dSprite>();
	}
	
	void Start()
	{
		audioController = AudioController.instance;
	}
	
	public void ButtonPress()
	{
		StartCoroutine(AnimateButton());
	}
	
	IEnumerator AnimateButton()
	{	
		audioController.buttonPress.Play();
		sprite.SetSprite(pressedSprite);
		yield return new WaitForSeconds(0.1f);
		sprite.SetSprite(defaultSprite);
		yield return new WaitForSeconds(0.1f);
		target.SendMessage(message);
	}
}
