/*
 * Keeps a scrunch sprite attached to a moving pivot at pivotOffset while holding the z it spawned
 * at, and shows a random sprite from scrunchSprites each time it is enabled.
 */
using UnityEngine;

public class ScrunchRotateAround : MonoBehaviour {
		
	public Transform pivotPoint;
	public Vector3 pivotOffset;
	
	public int[] scrunchSprites;
	private tk2dSprite sprite;
	
	private Vector3 origin;
	
	void Awake () {
		origin = transform.position;
		
		sprite = this.GetComponent<tk2dSprite>();
	}
	
	void OnEnable () {
		sprite.SetSprite(scrunchSprites[Random.Range(0, scrunchSprites.Length)]);
	}
	
	void Update () {
		if(pivotPoint != null) {
			Vector3 newPos = pivotPoint.position + pivotOffset;
			newPos.z = origin.z;
			transform.position = newPos;
		}
	}
	
	public void SetPivotPoint(Transform pivot) {
		pivotPoint = pivot;
	}
}
