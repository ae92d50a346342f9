/*
 * Holds the game's music and sound tracks on one component, which Awake stores in the static
 * instance. MuteMusic mutes every source of the game and title music. CrossFadeTracks starts two
 * FadeTrack coroutines at once: one takes a track's volume to 0 and then stops it, and the other
 * raises a track's volume to 1 without starting it.
 */
using UnityEngine;
using System.Collections;

public class AudioController : MonoBehaviour {

	public static AudioController instance;

	public AudioTrack gameMusic;
	public AudioTrack titleMusic;

	public AudioTrack caughtBag;
	public AudioTrack turboCat;
	public AudioTrack catFeet;
	public AudioTrack catSleep;
	public AudioTrack catFlop;
	public AudioTrack catWalkOff;
	public AudioTrack munchingCat;
	public AudioTrack newCat;

	public AudioTrack gameBreak;
	public AudioTrack gameBreakLand;
	public AudioTrack gameBreakFinish;
	public AudioTrack catBrawl;

	public AudioTrack buttonPress;
	public AudioTrack buttonSwitch;
	public AudioTrack stamp01;
	public AudioTrack stamp02;
	public AudioTrack frogBlast;

	void Awake(){
		instance = this;
	}

	public void MuteMusic(bool mute){

		for(int i=0; i<gameMusic.sources.Length; i++){
			gameMusic.sources[i].mute = mute;
		}
		for(int i=0; i<titleMusic.sources.Length; i++){
			titleMusic.sources[i].mute = mute;
		}
	}

	public void CrossFadeTracks(AudioTrack fadeOut, float fadeOutTime, AudioTrack fadeIn, float fadeInTime){

		StartCoroutine(FadeTrack(fadeOut, fadeOutTime, 0f));
		StartCoroutine(FadeTrack(fadeIn, fadeInTime, 1f));
	}

	IEnumerator FadeTrack(AudioTrack track, float fadeTime, float volume){

		float[] startVolume = new float[track.sources.Length];
		for(int i=0; i<track.sources.Length; i++){
			startVolume[i] = track.sources[i].volume;
		}

		float time = 0f;
		while(time < fadeTime){
			time += Time.deltaTime;
			for(int i=0; i<track.sources.Length; i++){
				// Mathf.Lerp clamps the fraction, so the last frame lands on the target: fading
				// from 0.8 to 0 over 2 s gives a volume of 0.6 after 0.5 s.
				track.sources[i].volume = Mathf.Lerp(startVolume[i], volume, time / fadeTime);
			}
			yield return null;
		}

		if(volume == 0f){
			track.Stop();
		}
	}
}
