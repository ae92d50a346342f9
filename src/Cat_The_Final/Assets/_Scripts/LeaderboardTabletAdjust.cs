/*
 * On screens whose width-to-height ratio truncates to 1.3, this moves the target to its off
 * position, points the optional move tween between the on and off positions and applies the
 * alternate scale.
 */
using UnityEngine;

public class LeaderboardTabletAdjust : MonoBehaviour 
{
	public string name;
	public InterfaceTweenMove tweenMove;
	public Vector3 tweenPos_on;
	public Vector3 tweenPos_off;
	public Vector3 scale;
	public Transform targetTrans;
	
	public void Awake()
	{		
		float tabletCheck = (float)Screen.width/(float)Screen.height;
		tabletCheck = (int)(tabletCheck * 10.0f);

		if (tabletCheck == 13.0f)
		{	
			targetTrans.localPosition = tweenPos_off;

			if(tweenMove != null)
			{
				tweenMove.tweenIn_Position = tweenPos_on;
				tweenMove.tweenIn_startPos = tweenPos_off;							
				tweenMove.tweenOut_Position = tweenPos_off;				
			}
			
			targetTrans.localScale = scale;
		}
	}
}
