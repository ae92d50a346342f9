/*
 * Pools AudioSources for one sound. Each play takes the first idle source, or source 0 when all
 * are busy, and PlaySpecific returns that index for StopSpecific.
 */
using UnityEngine;

public class AudioTrack : MonoBehaviour {

	public AudioSource[] sources;

	public void Play(){

		PlaySpecific();
	}

	public void PlayAudio(float volume){

		int index = FreeSource();
		sources[index].volume = volume;
		sources[index].Play();
	}

	public void Stop(){

		for(int i=0; i<sources.Length; i++){
			sources[i].Stop();
		}
	}

	public int PlaySpecific(){

		int index = FreeSource();
		sources[index].Play();
		return index;
	}

	public void StopSpecific(int index){

		sources[index].Stop();
	}

	int FreeSource(){

		for(int i=0; i<sources.Length; i++){
			if(!sources[i].isPlaying){ return i; }
		}
		return 0;
	}
}
