/*
 * Keeps this object's audio volume at Global.f_soundVolume: it is set on enable, then updated on
 * each MusicPlayer change event until the object is disabled.
 */
using UnityEngine;

public class SoundVolumeChanger : MonoBehaviour 
{
	void OnEnable()
	{
		MusicPlayer.onSoundVolumeChanged += onSoundVolumeChanged;
		
		audio.volume = Global.f_soundVolume;
	}
	
	void onSoundVolumeChanged()
	{
		audio.volume = Global.f_soundVolume;
	}
	
	void OnDisable()
	{
		MusicPlayer.onSoundVolumeChanged -= onSoundVolumeChanged;
	}
}
