/*
 * Fades a tk2dSprite in or out with iTween ValueTo by tweening a single float and using it as the
 * sprite's alpha. The sprite's RGB comes from its colour in Awake. FadeIn, FadeOut and
 * FadeOutAndDestroy each stop any running tweens on the object first, then let iTween call
 * UpdateSpriteColor every frame. Their completion callbacks either send a message to a configured
 * target or destroy the object.
 */
using UnityEngine;
using System.Collections;


public class InterfaceTweenFade : MonoBehaviour 
{	
	
	public float fadeIn_from;
	public float fadeIn_to = 1.0f;
	public float fadeIn_time = 1.0f;
	
	
	
	public bool fadeIn_OnEnable = false;
	public bool fadeOut_OnEnable = false;	
	
	public bool fadeIn_sendMessage = false;
	public GameObject fadeIn_messageTarget;
	public string fadeIn_message = "";
	
	
	public float fadeOut_from = 1.0f;
	public float fadeOut_to;
	public float fadeOut_time = 1.0f;	
	
	public bool fadeOut_sendMessage = false;
	public GameObject fadeOut_messageTarget;
	public string fadeOut_message = "";
	
	
	/// <summary>
	/// Fetched in Awake, which runs before OnEnable, so a fade started on enable already has a
	/// sprite to write to.
	/// </summary>
	private tk2dSprite sprite;	
	/// <summary>
	/// RGB snapshot taken once, so any colour change made to the sprite later is overwritten by the
	/// next fade update.
	/// </summary>
	private Color baseColour;
	
	private void Awake()
	{
		sprite = GetComponent<tk2dSprite>();	
		baseColour = sprite.color;
	}
	
	private void OnEnable()
	{
		// fadeIn_OnEnable takes priority, so when both flags are set only the fade in runs.
		if (fadeIn_OnEnable)
		{
			FadeIn();
		}	
		else if (fadeOut_OnEnable)
		{
			FadeOut();
		}
	}

	
	public void FadeIn()
	{		
		// Stopping first keeps an earlier fade from also calling UpdateSpriteColor and fighting
		// over the alpha.
		iTween.Stop(gameObject);
		Hashtable args;					     
		args = iTween.Hash("from", fadeIn_from, 
						   "to", fadeIn_to, 
						   "time", fadeIn_time, 
						   "onupdate", "UpdateSpriteColor",
						   "oncomplete", "FadeInComplete");
		
		// With no callback targets given, iTween sends onupdate and oncomplete by name to this
		// same GameObject.
		iTween.ValueTo(gameObject, args);
	}
	
	private void FadeInComplete()
	{
		if (fadeIn_sendMessage)
		{
			fadeIn_messageTarget.SendMessage(fadeIn_message);
		}
	}	
	
	
	public void FadeOut()
	{
		iTween.Stop(gameObject);
		Hashtable args;					     
		args = iTween.Hash("from", fadeOut_from, 
						   "to", fadeOut_to, 
						   "time", fadeOut_time, 
						   "onupdate", "UpdateSpriteColor",
						   "oncomplete", "FadeOutComplete");
		
		iTween.ValueTo(gameObject, args);
	}
	
	/// <summary>
	/// Uses the fade out settings but ends in FadeOutDestroy, so the fadeOut message is not sent.
	/// </summary>
	public void FadeOutAndDestroy()
	{
		iTween.Stop(gameObject);
		Hashtable args;					     
		args = iTween.Hash("from", fadeOut_from, 
						   "to", fadeOut_to, 
						   "time", fadeOut_time, 
						   "onupdate", "UpdateSpriteColor",
						   "oncomplete", "FadeOutDestroy");
		
		iTween.ValueTo(gameObject, args);
	}
	
	void FadeOutDestroy()
	{
		Destroy(gameObject);
	}
	
	void FadeOutComplete()
	{
		if (fadeOut_sendMessage)
		{
			fadeOut_messageTarget.SendMessage(fadeOut_message);
		}
	}
	
	/// <summary>
	/// newValue is used directly as alpha; with fadeIn_from 0 and fadeIn_to 1 it climbs from 0 to 1
	/// over fadeIn_time seconds.
	/// </summary>
	void UpdateSpriteColor(float newValue)
	{
		Color col = new Color(baseColour.r, baseColour.g, baseColour.b, newValue);
		sprite.color = col;
	}
}
