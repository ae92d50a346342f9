/*
 * Plays the sprite animation on the first frame, then again after each random wait of one to three
 * seconds.
 */
using UnityEngine;

public class GameOverCat : MonoBehaviour 
{
	public tk2dSpriteAnimator animator;
	private float timer;
	
	void Update()
	{
		if (timer > 0)
		{
			timer -= Time.deltaTime;
		}else{
			timer = Random.Range(1.0f, 3.0f);
			animator.Play();
		}
	}
}
