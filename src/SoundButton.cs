/*
 * Turns all audio on or off through the global AudioListener volume and shows the matching image.
 * The choice is saved as 1 or 0 under the "sound" PlayerPrefs key.
 */
using UnityEngine;

public class SoundButton : MonoBehaviour {
	
	public GameObject soundOnImage;
	public GameObject soundOffImage;
	
	void OnEnable () {
		if(PlayerPrefs.HasKey("sound")) {
			// Any nonzero stored value counts as sound on.
			bool soundOn = PlayerPrefs.GetInt("sound") == 0 ? false : true;
			SetImage(soundOn);
		} else {
			// On first enable, sound defaults to on and the key is written, so ToggleSound reads a
			// stored value.
			PlayerPrefs.SetInt("sound", 1);
			SetImage(true);
		}
	}
	
	public void ToggleSound()
	{
		bool soundOn = PlayerPrefs.GetInt("sound") == 0 ? false : true;
		soundOn = !soundOn;
		PlayerPrefs.SetInt("sound", soundOn ? 1 : 0);
		SetImage(soundOn);
	}
	
	void SetImage(bool soundIsOn)
	{
		if(soundIsOn) {
			soundOnImage.SetActive(true);
			soundOffImage.SetActive(false);
			AudioListener.volume = 1.0f;
		} else {
			soundOnImage.SetActive(false);
			soundOffImage.SetActive(true);
			AudioListener.volume = 0.0f;
		}
	}
}
