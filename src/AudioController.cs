/*
 * Plays the game's sound effects on their assigned sources and toggles global mute by setting the
 * listener volume to zero or one.
 */
using UnityEngine;

public class AudioController : MonoBehaviour {

	public AudioListener mainListener;
	public AudioSource backgroundSound;
	public AudioSource backgroundQuizSound;
	public AudioSource successSound;
	public AudioSource failSound;
	public AudioSource characterSound;
	public bool isMuted;

	public void Mute()
	{
		// Each call flips the mute state before applying it.
		isMuted = !isMuted;
		if (isMuted) {
			AudioListener.volume = 0f;
		} else {
			AudioListener.volume = 1f;
		}
	}

	public void Success()
	{
		successSound.Play ();
	}

	public void Fail()
	{
		failSound.Play ();
	}

	public void Unlock()
	{
		characterSound.Play ();
	}
}
