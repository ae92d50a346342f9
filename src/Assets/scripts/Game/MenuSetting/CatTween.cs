/*
 * Puts the object back at startPos whenever it is enabled or disabled, and stops its iTween tweens
 * when it is disabled.
 */
using UnityEngine;

public class CatTween : MonoBehaviour
{
	public InterfaceTweenRotateBy tweenRotateBy;
	public InterfaceTweenScale tweenScale;
	public InterfaceTweenShakePos tweenShake;
	
	public Vector3 startPos;
	
	private void OnEnable()
	{
		transform.localPosition = startPos;
	}
	
	private void OnDisable()
	{
		transform.localPosition = startPos;
		iTween.Stop(gameObject);
	}
}
