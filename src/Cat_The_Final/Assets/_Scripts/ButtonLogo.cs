/*
 * Gives the logo button a squash effect on press. It plays a sound and scales to scaleDownPercent
 * of its starting scale over 0.2 seconds, then tweens back. The message goes to the target 0.1
 * seconds into the return, 0.3 seconds after the press.
 */
using UnityEngine;
using System.Collections;

public class ButtonLogo : MonoBehaviour 
{
	private AudioController audioController;
	public GameObject target;
	public string message;
	private Vector3 defaultScale;
	public float scaleDownPercent = 0.8f;
	
	void Start()
	{
		defaultScale = transform.localScale;
		audioController = AudioController.instance;
	}
	
	public void ButtonPress()
	{
		StartCoroutine(AnimateButton());
	}
	
	IEnumerator AnimateButton()
	{	
		audioController.catWalkOff.Play();
		
		Hashtable ht = iTween.Hash("scale", defaultScale * scaleDownPercent, 
		"time", 0.2f, "easetype", iTween.EaseType.easeOutQuart);
		iTween.ScaleTo(gameObject, ht);
				
		yield return new WaitForSeconds(0.2f);
		
		Hashtable ht2 = iTween.Hash("scale", defaultScale, 
		"time", 0.2f, "easetype", iTween.EaseType.easeInQuart);
		iTween.ScaleTo(gameObject, ht2);
		
		yield return new WaitForSeconds(0.1f);
		target.SendMessage(message);
	}
}
