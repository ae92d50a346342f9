// Stand-in for Mobile Movie Texture (MMT, from the Unity asset store), not the real product: the decoder
// plays nothing; onFinished is raised once, `length` seconds of game time after Play, checked in Update.
using UnityEngine;

namespace MMT
{
	public class MobileMovieTexture : MonoBehaviour
	{
		public delegate void OnFinished(MobileMovieTexture sender);

		public event OnFinished onFinished;

		// The movie's length in seconds, set by the scene.
		public float length;

		bool playing;
		float endTime;

		public void Play()
		{
			playing = true;
			endTime = Time.time + length;
		}

		void Update()
		{
			if (!playing || Time.time < endTime - 0.0001f) return;
			playing = false;
			if (onFinished != null) onFinished(this);
		}
	}
}
