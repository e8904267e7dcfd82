/*
 * Plays the click, air strike and win sounds on request by message unless sound is muted, and
 * copies the music flag onto the music source every frame. Awake reads both flags from saved
 * prefs, where yes means muted.
 */
using UnityEngine;

public class GameManager1 : MonoBehaviour {
	
	static public bool isSoundMute;
	static public bool isMusicMute;
	public AudioClip click_sound;
	public AudioClip air_strike_sound;
	public AudioClip mission_accomplish_sound;
	public AudioSource music;
	
	void Awake(){
		isSoundMute = PlayerPrefs.GetString("Sound")=="yes";
		isMusicMute = PlayerPrefs.GetString("Music")=="yes";
	}
	
	void Update(){
		music.mute = isMusicMute;
	}
	
	void Click(){
		play(click_sound);
	}
	
	void play_request_air_strike(){
		play(air_strike_sound);
	}
	
	void play_mission_accomplish_sound(){
		play(mission_accomplish_sound);
	}
	
	void play(AudioClip clip){
		if(!isSoundMute){
			audio.PlayOneShot(clip);
		}
	}
}
