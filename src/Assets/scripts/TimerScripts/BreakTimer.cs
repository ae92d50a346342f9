/*
 * Forwards tween-in and tween-out to an InterfaceTweenMove, and snaps the object's local position
 * back to resetPos.
 */
using UnityEngine;

public class BreakTimer: MonoBehaviour {
	
	public InterfaceTweenMove tweenMove;
	public Vector3 resetPos;
	
	public void TweenInObject() {
		tweenMove.TweenIn();
	}
	
	public void TweenOutObject() {
		tweenMove.TweenOut();		
	}
	
	public void ResetPosition() {
		transform.localPosition = resetPos;
	}

}
