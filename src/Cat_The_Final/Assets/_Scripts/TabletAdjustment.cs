/*
 * Swaps in alternate tween positions and an alternate scale on screens whose aspect ratio
 * truncates to 1.3.
 */
using UnityEngine;

public class TabletAdjustment : MonoBehaviour 
{
	public string name;
	public Vector3 tabletScale;
	public Vector3 tabletPos;
	public Vector3 tabletPosOff;	
	public Transform targetTrans;	
	public InterfaceTweenMove interfaceMove;
	
	public void Awake()
	{		
		float tabletCheck = (float)Screen.width/(float)Screen.height;
		// For example, 1024x768 gives 1.333, which times 10 is 13.33 and truncates to 13, a match;
		// a 16:9 screen gives 17.
		tabletCheck = (int)(tabletCheck * 10.0f);

		if (tabletCheck == 13.0f)
		{	
			interfaceMove.tweenIn_Position = tabletPos;
			interfaceMove.tweenIn_startPos = tabletPosOff;
			
			interfaceMove.tweenOut_Position = tabletPosOff;

			targetTrans.localScale = tabletScale;
		}
	}
}
