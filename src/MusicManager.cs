/*
 * Plays one of two music sources at a time. The first instance to wake becomes a static instance,
 * and the static Play methods stop the other source before starting theirs. An instance must have
 * woken before either method is called.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {
	
	public AudioSource gameMusic;
	public AudioSource menuMusic;
	private static MusicManager instance = null;
	
	// Use this for initialization
	void Awake () {
		if(instance == null) {
			instance = this;
		}
	}
	
	public static void PlayGameMusic(bool play) {
		if(play) {
			if(instance.menuMusic.isPlaying) {
				instance.menuMusic.Stop();
			}
			if(!instance.gameMusic.isPlaying) {
				instance.gameMusic.Play();
			}
		} else {
			instance.gameMusic.Stop();
		}
	}
	
	public static void PlayMenuMusic(bool play) {
		if(play) {
			// Menu volume goes back to full every time menu music is asked for, whatever value it
			// was left at.
			instance.menuMusic.volume = 1f;
			if(instance.gameMusic.isPlaying) {
				instance.gameMusic.Stop();
			}
			if(!instance.menuMusic.isPlaying) {
				instance.menuMusic.Play();
			}
		} else {
			instance.menuMusic.Stop();
		}
	}
}
