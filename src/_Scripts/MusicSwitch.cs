/*
 * Toggles the music mute on each press. It plays the button sound, swaps between the on and off
 * sprites and passes the new state to the audio controller. Mute starts off.
 */
using UnityEngine;

public class MusicSwitch : MonoBehaviour 
{
	private AudioController audioController;
	private bool mute;
	public int musicOnSprite;
	public int musicOffSprite;
	
	private tk2dSprite sprite;

	void Awake()
	{
		sprite = gameObject.GetComponent<tk2dSprite>();
	}
	
	void Start()
	{
		audioController = AudioController.instance;
	}
	
	public void ButtonPress()
	{
		audioController.buttonPress.Play();
		
		if (mute == true)
		{
			mute = false;
			sprite.SetSprite(musicOnSprite);
		}else{
			mute = true;
			sprite.SetSprite(musicOffSprite);
		}
		audioController.MuteMusic(mute);		
	}
}
