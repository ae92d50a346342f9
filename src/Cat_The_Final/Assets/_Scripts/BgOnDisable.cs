/*
 * Restores the sprite colour captured in Awake each time this object is disabled.
 */
using UnityEngine;

public class BgOnDisable : MonoBehaviour 
{
	public tk2dSprite sprite;
	private Color defaultColour;
	
	void Awake()
	{
		defaultColour = sprite.color;	
	}
	
	void OnDisable()
	{
		sprite.color = defaultColour;	
	}
}
