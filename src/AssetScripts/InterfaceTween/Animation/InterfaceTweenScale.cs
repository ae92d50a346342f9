/*
 * Scales the object with iTween in two directions. Tween-in goes to tweenIn_scale with the
 * configured loop type and an optional delay. Tween-out goes to tweenOut_scale and passes no loop
 * type. Each direction can first snap localScale to its own start scale. iTween calls
 * TweenInComplete or TweenOutComplete by name when the tween ends. These forward a message to a
 * target, and tween-out can also deactivate the object. The end-call setters decide whether any
 * message is sent.
 */
using UnityEngine;
using System.Collections;

public class InterfaceTweenScale : MonoBehaviour 
{
	public bool tweenIn_OnEnable = false;
	public float onEnableDelay = 0.0f;
	
	public Vector3 tweenIn_scale = Vector3.zero;
	public float tweenIn_time = 1.0f;
	public iTween.EaseType tweenIn_easeType = iTween.EaseType.easeInBounce;
	public iTween.LoopType tweenIn_loopType;
	public bool tweenIn_useStartScale = false;
	public Vector3 tweenIn_startScale = Vector3.zero;
	public bool tweenIn_SendMessage = false;
	public GameObject tweenIn_targetMessage;
	public string tweenIn_message = "";
	
	
	public Vector3 tweenOut_scale = Vector3.zero;
	public float tweenOut_time = 1.0f;
	public iTween.EaseType tweenOut_easeType = iTween.EaseType.easeInBounce;
	public bool tweenOut_useStartScale = false;
	public Vector3 tweenOut_startScale = Vector3.zero;
	public bool tweenOut_SendMessage = false;
	public GameObject tweenOut_targetMessage;
	public string tweenOut_message = "";
	/// <summary>
	/// When true, the finished tween-out turns the whole object off.
	/// </summary>
	public bool tweenOut_deactive = false;
	
	
	
	
	/// <summary>
	/// If tweenIn_OnEnable is set, an object turned off by tween-out plays its tween-in again when
	/// it is next enabled.
	/// </summary>
	private void OnEnable()
	{
		if (tweenIn_OnEnable)
		{
			TweenIn(onEnableDelay);
		}
	}	
	
	public void TweenIn()
	{		
		// Snapping first makes each run start from the same scale; without it the tween starts
		// from whatever scale the object has now.
		if (tweenIn_useStartScale)
		{
			transform.localScale = tweenIn_startScale;
		}
		
		Hashtable args;					
		args = iTween.Hash("looptype", tweenIn_loopType,
						   	"scale", tweenIn_scale, 
						  	"time", tweenIn_time, 
						   	"easetype", tweenIn_easeType,
						   	"oncompletetarget", gameObject,
						   	"oncomplete", "TweenInComplete");
		iTween.ScaleTo(gameObject, args);
	}
	
	public void TweenIn(float delay)
	{
		if (tweenIn_useStartScale)
		{
			transform.localScale = tweenIn_startScale;
		}
		
		Hashtable args;					
		args = iTween.Hash("looptype", tweenIn_loopType,
							"scale", tweenIn_scale,
							"delay", delay,
							"time", tweenIn_time, 
							"easetype", tweenIn_easeType,
							"oncompletetarget", gameObject,
							"oncomplete", "TweenInComplete");
		iTween.ScaleTo(gameObject, args);
	}
	
	/// <summary>
	/// This does the same as TweenIn(float); it is a second name for a delayed tween-in.
	/// </summary>
	public void TweenInDelay(float delay)
	{
		if (tweenIn_useStartScale)
		{
			transform.localScale = tweenIn_startScale;
		}
		
		Hashtable args;					
		args = iTween.Hash("looptype", tweenIn_loopType,
							"scale", tweenIn_scale,
							"delay", delay,
							"time", tweenIn_time, 
							"easetype", tweenIn_easeType,
							"oncompletetarget", gameObject,
							"oncomplete", "TweenInComplete");
		iTween.ScaleTo(gameObject, args);
	}	
	
	
	void TweenInComplete()
	{
		if (tweenIn_SendMessage)
		{
			tweenIn_targetMessage.SendMessage(tweenIn_message);
		}
	}
	
	
	public void TweenOut()
	{				
		if (tweenOut_useStartScale)
		{
			transform.localScale = tweenOut_startScale;
		}
		
		Hashtable args;					
		// No looptype is passed, so tween-out does not use tweenIn_loopType.
		args = iTween.Hash("scale", tweenOut_scale, 
						   "time", tweenOut_time, 
						   "easetype", tweenOut_easeType,
						   "oncompletetarget", gameObject,
						   "oncomplete", "TweenOutComplete");
		iTween.ScaleTo(gameObject, args);
	}
	
	public void TweenOutDelay(float delay)
	{		
		if (tweenOut_useStartScale)
		{
			transform.localScale = tweenOut_startScale;
		}		
		
		// Every delayed tween-out writes its delay to the console.
		Debug.Log("TweenOutDelay: " + delay);
		Hashtable args;					
		args = iTween.Hash("delay", delay,
							"scale", tweenOut_scale, 
						   "time", tweenOut_time, 
						   "easetype", tweenOut_easeType,
						   "oncompletetarget", gameObject,
						   "oncomplete", "TweenOutComplete");
		iTween.ScaleTo(gameObject, args);
	}		
	
	
	/// <summary>
	/// The message is sent before deactivation, so the target is notified even when this object
	/// then switches itself off.
	/// </summary>
	void TweenOutComplete()
	{
		if (tweenOut_SendMessage)
		{
			tweenOut_targetMessage.SendMessage(tweenOut_message);
		}
		
		if (tweenOut_deactive)
		{
			// Switching the object off runs OnDisable on its components.
			gameObject.SetActive(false);
		}
	}
	
	
	/// <summary>
	/// A null target only clears the flag and keeps the previous target and message.
	/// </summary>
	public void SetTweenOutEndCall(GameObject target, string message)
	{
		if (target != null)
		{
			tweenOut_SendMessage = true;
			tweenOut_targetMessage = target;
			tweenOut_message = message;
		}
		else
		{
			tweenOut_SendMessage = false;
		}
	}
	
	/// <summary>
	/// This mirrors SetTweenOutEndCall for the tween-in completion.
	/// </summary>
	public void SetTweenInEndCall(GameObject target, string message)
	{
		if (target != null)
		{
			tweenIn_SendMessage = true;
			tweenIn_targetMessage = target;
			tweenIn_message = message;
		}
		else
		{
			tweenIn_SendMessage = false;
		}
	}
}
