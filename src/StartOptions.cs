/*
 * Runs the options panel. It shows the start sub-panel first and fills the sliders from the
 * volumes stored in GameData. Slider changes write back to GameData and SoundManager. Muting
 * applies only when both sliders sit at zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartOptions : MonoBehaviour {

	public GameObject start,sounds,btn_rate;
	public Slider soundsSlider,musicSlider;

	private float musicMultiplier=0.25f;

	// Use this for initialization
	void OnEnable () {
		GameData.Instance.inMainMenu=false;
		// false shows the start sub-panel and hides the sounds sub-panel.
		SetCurrentOptions(false);
		soundsSlider.value=GameData.Instance.soundsVolume;
		musicSlider.value=GameData.Instance.musicVolume;
		btn_rate.SetActive(GameData.Instance.rateWindowVisible);
	}
	

	void SetCurrentOptions(bool sound){
		start.SetActive(!sound);
		sounds.SetActive(sound);
	}

	public void Back(){
		gameObject.SetActive(false);
		GameData.Instance.inMainMenu=true;
	}

	public void Music(){
		GameData.Instance.musicVolume=musicSlider.value;
		// The stored value keeps the raw slider, but playback is scaled, for example 0.8 times
		// 0.25 gives 0.2.
		SoundManager.Instance.music.volume=musicSlider.value*musicMultiplier;
		// Muted only when both sliders read zero; any nonzero slider unmutes.
		if(musicSlider.value==0 && soundsSlider.value==0){
			SoundManager.Instance.Muted=true;
		}else{
			SoundManager.Instance.Muted=false;
		}
	}

	public void Sounds(){
		GameData.Instance.soundsVolume=soundsSlider.value;
		SoundManager.Instance.ChangeSoundsVolume(soundsSlider.value);
		if(musicSlider.value==0 && soundsSlider.value==0){
			SoundManager.Instance.Muted=true;
		}else{
			SoundManager.Instance.Muted=false;
		}
	}

	void OnDisable(){
		GameData.Instance.inMainMenu=true;
	}
}
