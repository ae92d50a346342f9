/*
 * On enable, resets position, plays the scale tween-in and starts a chain of rotations. The chain
 * is a 0.7 s linear full turn on z, then a small 0.02-turn settle over one second, then an endless
 * ping-pong of -0.04 turns over two seconds. Disabling resets both position and angles.
 */
using UnityEngine;
using System.Collections;

public class TitleTween : MonoBehaviour 
{
	public InterfaceTweenRotateBy tweenRotateBy;
	public InterfaceTweenScale tweenScale;	
	
	public Vector3 startPos;
	
	private bool rotateBack = false;
	
	private void OnEnable()
	{
		transform.localPosition = startPos;
		tweenScale.TweenIn();
		Rotate();
	}	
	
	private void OnDisable()
	{
		transform.localPosition = startPos;
		transform.localEulerAngles = Vector3.zero;
	}
	
	
	public void Rotate()
	{
		Hashtable args;
		args = iTween.Hash("amount", new Vector3(0, 0, 1), "time", 0.7f, "easetype", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "RotateIdle");
		iTween.RotateBy(gameObject, args);
	}
	
	public void RotateIdle()
	{
		Hashtable args;
		args = iTween.Hash("delay", 0.0f, "amount", new Vector3(0, 0, 0.02f), "time", 1.0f, "easetype", iTween.EaseType.easeOutQuad, "oncompletetarget", gameObject, "oncomplete", "RotateIdleComp");
		iTween.RotateBy(gameObject, args);
	}
	
	
	private void RotateIdleComp()
	{									
		Hashtable args;
		args = iTween.Hash("looptype", iTween.LoopType.pingPong, "amount", new Vector3(0, 0, -0.04f), "time", 2.0f, "easetype", iTween.EaseType.easeInOutQuad);
		iTween.RotateBy(gameObject, args);
	}
}
