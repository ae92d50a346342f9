/*
 * Drives a menu cat toward a target point once SetTarget has been called. It steers the cat every
 * frame and hands it back to the menu spawner when it gets within one unit of the target.
 */
using UnityEngine;

public class CatMenu : MonoBehaviour 
{
	private tk2dSpriteAnimator spriteAnimator;
	public Vector3 targetPos = Vector3.zero;
	private bool targetSet;
	
	public float distance;
	private int animator_maxFPS = 200;
	private int animator_maxSpeed = 5;
	
	public float catSpeed = 0.02f;
	public float speedOffset = 0.01f;
	private float rotationSpeed = 2.0f;

	public void SetTarget(Vector3 pos)
	{
		targetPos = pos;
		
		// The random pick is written back into catSpeed, so each call raises the lower bound for
		// the next call.
		catSpeed = Random.Range(catSpeed, catSpeed + speedOffset);
		spriteAnimator = this.GetComponent<tk2dSpriteAnimator>();
		spriteAnimator.Play();
		
		targetSet = true;
	}

	void Update()
	{
		if (targetSet)
		{	
			MoveCat();
		}
	}
	
	private void MoveCat()
	{	
		this.gameObject.rigidbody.velocity = transform.TransformDirection(new Vector3(0, -catSpeed, 0));
		spriteAnimator.ClipFps = animator_maxFPS * 0.3f;

		Vector3 dt = targetPos - transform.position;
		float newAngle = Mathf.Atan2(dt.y, dt.x) * Mathf.Rad2Deg;
		// Adding 90 degrees turns local -Y, the direction the velocity is applied in, toward the
		// target.
		Quaternion newAngleQuat = Quaternion.Euler(new Vector3(0, 0, newAngle + 90));
		transform.rotation = Quaternion.Lerp(transform.rotation, newAngleQuat, Time.time * rotationSpeed);
		
		
		distance = Vector3.Distance(transform.position, targetPos);
		
		if (distance < 1.0f)
		{
			SpawnerMenu.instance.RemoveCatSpawn(this.gameObject);
		}
	}
}
