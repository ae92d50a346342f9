/*
 * Moves the GameObject with iTween MoveTo toward configured tween in and tween out positions,
 * optionally snapping it to a start position first. A tween in runs either on enable after
 * onEnableDelay or on request, with an optional random or explicit delay and a loop type. A tween
 * out plays once and can deactivate the object when it ends. iTween routes completion back to
 * TweenInComplete or TweenOutComplete here, and each can forward a SendMessage to a target.
 * SetTweenInEndCall and SetTweenOutEndCall let other code set that target at runtime.
 */
using UnityEngine;
using System.Collections;

public class InterfaceTweenMove : MonoBehaviour 
{
	public bool tweenInOnEnable = false;
	public float onEnableDelay = 0.0f;
	
	public Vector3 tweenIn_Position = Vector3.zero;
	/// <summary>
	/// Whether tweenIn_Position is read in the parent's local space rather than world space.
	/// </summary>
	public bool tweenIn_isLocal;
	public float tweenIn_time = 1.0f;
	/// <summary>
	/// Upper bound in seconds of a random delay used only by the parameterless TweenIn; exactly 0
	/// means no delay.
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
	
	
	public Vector3 tweenOut_Position = Vector3.zero;
	public bool tweenOut_isLocal;
	public float tweenOut_time = 1.0f;
	public iTween.EaseType tweenOut_easeType = iTween.EaseType.easeInBounce;
	
	public bool tweenOut_UseStartPos = false;
	public bool tweenOut_startPosLocal = false;
	public Vector3 tweenOut_startPos = Vector3.zero;
	
	public bool tweenOut_SendMessage = false;
	public GameObject tweenOut_targetMessage;
	public string tweenOut_message = "";
	
	/// <summary>
	/// When set, the object is deactivated after the tween out finishes, which in turn runs
	/// OnDisable.
	/// </summary>
	public bool tweenOut_deactive = false;
	
	
	private void OnEnable()
	{
		if (tweenInOnEnable)
		{
			// Calls the overload with a fixed delay, so randomStartTime has no effect on the
			// enable tween.
			TweenIn(onEnableDelay);
		}
	}	
	
	private void OnDisable()
	{
		// Puts the object back at its local start position while disabled, so it is already there
		// before the next enable tween; the world-space start position is not restored here.
		if (tweenInOnEnable && tweenIn_startPosLocal)
		{
			transform.localPosition = tweenIn_startPos;
		}
		// Stops every iTween on this object, so a tween cut short by disabling never reaches its
		// oncomplete callback.
		iTween.Stop(gameObject);
	}
	
	
	
	public void TweenIn()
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
			
		// The comparison is exact, so any nonzero value such as 2 takes the branch below, with a
		// delay drawn from 0 to 2 seconds.
		if (randomStartTime == 0.0f)
		{
			Hashtable args;					
			// oncompletetarget is this GameObject, so iTween calls the private TweenInComplete
			// here by name.
			args = iTween.Hash("looptype", tweenIn_loop,
							   "position", tweenIn_Position, 
							   "islocal", tweenIn_isLocal, 
							   "time", tweenIn_time, 
							   "easetype", tweenIn_easeType,
							   "oncompletetarget", gameObject,
							   "oncomplete", "TweenInComplete");
			iTween.MoveTo(gameObject, args);
		}
		else
		{
			float randomTime = Random.Range(0.0f, randomStartTime);			
			
			Hashtable args;					
			args = iTween.Hash("looptype", tweenIn_loop,
								"delay", randomTime,
							   "position", tweenIn_Position, 
							   "islocal", tweenIn_isLocal, 
							   "time", tweenIn_time, 
							   "easetype", tweenIn_easeType,
							   "oncompletetarget", gameObject,
							   "oncomplete", "TweenInComplete");
			iTween.MoveTo(gameObject, args);
		}
	}
	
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
						   "position", tweenIn_Position, 
						   "islocal", tweenIn_isLocal, 
						   "time", tweenIn_time, 
						   "easetype", tweenIn_easeType,
						   "oncompletetarget", gameObject,
						   "oncomplete", "TweenInComplete");
		iTween.MoveTo(gameObject, args);
	}
	
	/// <summary>
	/// Behaves the same as TweenIn(float delay).
	/// </summary>
	public void TweenInDelay(float delay)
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
						   "position", tweenIn_Position, 
						   "islocal", tweenIn_isLocal, 
						   "time", tweenIn_time, 
						   "easetype", tweenIn_easeType,
						   "oncompletetarget", gameObject,
						   "oncomplete", "TweenInComplete");
		iTween.MoveTo(gameObject, args);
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
		if (tweenOut_UseStartPos)
		{
			if (tweenOut_startPosLocal)
			{
				transform.localPosition = tweenOut_startPos;
			}
			else
			{
				transform.position = tweenOut_startPos;
			}
		}

		Hashtable args;					
		// No looptype is passed, so the tween out plays once and its completion handler runs.
		args = iTween.Hash("position", tweenOut_Position, 
						   "islocal", tweenOut_isLocal, 
						   "time", tweenOut_time, 
						   "easetype", tweenOut_easeType,
						   "oncompletetarget", gameObject,
						   "oncomplete", "TweenOutComplete");
		iTween.MoveTo(gameObject, args);
	}
		
	public void TweenOutDelay(float delay)
	{
		if (tweenOut_UseStartPos)
		{
			if (tweenOut_startPosLocal)
			{
				transform.localPosition = tweenOut_startPos;
			}
			else
			{
				transform.position = tweenOut_startPos;
			}
		}

		Hashtable args;					
		args = iTween.Hash("position", tweenOut_Position, 
							"delay", delay,
						   "islocal", tweenOut_isLocal, 
						   "time", tweenOut_time, 
						   "easetype", tweenOut_easeType,
						   "oncompletetarget", gameObject,
						   "oncomplete", "TweenOutComplete");
		iTween.MoveTo(gameObject, args);
	}	
		
	
	void TweenOutComplete()
	{
		if (tweenOut_SendMessage)
		{
			tweenOut_targetMessage.SendMessage(tweenOut_message);
		}
		// This runs after the message is sent, so the target is notified before this object goes
		// inactive.
		if (tweenOut_deactive)
		{
			gameObject.SetActive(false);
		}
	}
	
	
	/// <summary>
	/// A null target only clears the send flag; the previous target and message stay stored but
	/// unused.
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
