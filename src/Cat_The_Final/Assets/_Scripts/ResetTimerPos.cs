/*
 * Puts the object back at resetPos whenever it is disabled.
 */
using UnityEngine;

public class ResetTimerPos : MonoBehaviour 
{
	public Vector3 resetPos;
		
	void OnDisable()
	{
		transform.localPosition = resetPos;
	}
}
