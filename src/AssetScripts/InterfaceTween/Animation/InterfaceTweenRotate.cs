/*
 * Rotates the object toward a configured rotation with iTween and can first snap its position to a
 * start point. It can also start itself each time the object is enabled. Both TweenIn overloads
 * build the same iTween arguments and differ only in how the delay is chosen. When the rotation
 * ends, iTween calls TweenInComplete on this object by name. TweenInComplete can then forward a
 * message to a target set in the inspector or through SetTweenInEndCall.
 */
using UnityEngine;
using System.Collections;

public class InterfaceTweenRotate : MonoBehaviour 
{
	public bool tweenInOnEnable = false;
	public float onEnableDelay = 0.0f;
	
	public Vector3 tweenIn_rotation = Vector3.zero;
	public bool tweenIn_isLocal;
	public float tweenIn_time = 1.0f;
	/// <summary>
	/// Zero means TweenIn() starts with no delay; any other value gives a random delay between zero
	/// and this value.
	/// </summary>
	public float randomStartTime;
	public iTween.EaseType tweenIn_easeType = iTween.EaseType.easeInBounce;
	public iTween.LoopType tweenIn_loop;
	
	public bool tweenIn_UseStartPos = false;
	public bool tweenIn_startPosLocal = false;
	public Vector3 tweenIn_startPos = Vector3.zero;
	
	public bool tweenIn_SendMessage = false;
	public GameObject tweenIn_targetMessage;
	public string tweenIn_message = "";
	
	
	
	private void OnEnable()
	{
		if (tweenInOnEnable)
		{
			TweenIn(onEnableDelay);
		}
	}		
	
	public void TweenIn()
	{					
		// This moves the object, not its rotation, so the rotation tween starts from the object's
		// current angles.
		if (tweenIn_UseStartPos)
		{
			if (tweenIn_startPosLocal)
			{
				transform.localPosition = tweenIn_startPos;
			}
			else
			{
				transform.position = tweenIn_startPos;
			}
		}	
		
		// This is an exact comparison, so only a value of exactly zero skips the random delay.
		if (randomStartTime == 0.0f)
		{
			Hashtable args;					
			// iTween finds "TweenInComplete" by its string name on oncompletetarget, so renaming
			// that method silently stops the completion message.
			args = iTween.Hash("looptype", tweenIn_loop,
							   "rotation", tweenIn_rotation, 
							   "islocal", tweenIn_isLocal, 
							   "time", tweenIn_time, 
							   "easetype", tweenIn_easeType,
							   "oncompletetarget", gameObject,
							   "oncomplete", "TweenInComplete");
			iTween.RotateTo(gameObject, args);
		}
		else
		{
			// For example, with randomStartTime 0.5 the tween waits somewhere between 0 and 0.5
			// seconds before it starts.
			float randomTime = Random.Range(0.0f, randomStartTime);			
			
			Hashtable args;					
			args = iTween.Hash("looptype", tweenIn_loop,
								"delay", randomTime,
							   "rotation", tweenIn_rotation, 
							   "islocal", tweenIn_isLocal, 
							   "time", tweenIn_time, 
							   "easetype", tweenIn_easeType,
							   "oncompletetarget", gameObject,
							   "oncomplete", "TweenInComplete");
			iTween.RotateTo(gameObject, args);
		}
	}
	
	/// <summary>
	/// The caller gives a fixed delay and randomStartTime is ignored here; OnEnable uses this
	/// overload with onEnableDelay.
	/// </summary>
	public void TweenIn(float delay)
	{
		if (tweenIn_UseStartPos)
		{
			if (tweenIn_startPosLocal)
			{
				transform.localPosition = tweenIn_startPos;
			}
			else
			{
				transform.position = tweenIn_startPos;
			}
		}
		
		Hashtable args;					
		args = iTween.Hash("looptype", tweenIn_loop,
							"delay", delay,
						   "rotation", tweenIn_rotation, 
						   "islocal", tweenIn_isLocal, 
						   "time", tweenIn_time, 
						   "easetype", tweenIn_easeType,
						   "oncompletetarget", gameObject,
						   "oncomplete", "TweenInComplete");
		iTween.RotateTo(gameObject, args);
	}
	
	
	
	/// <summary>
	/// This method is private but is still reached by iTween's name-based callback once the
	/// rotation finishes.
	/// </summary>
	void TweenInComplete()
	{
		if (tweenIn_SendMessage)
		{
			tweenIn_targetMessage.SendMessage(tweenIn_message);
		}
	}		
	
	/// <summary>
	/// A null target only turns forwarding off and leaves the old target and message stored.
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
