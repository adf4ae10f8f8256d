using UnityEngine;

/// <summary>
/// Plays the music; the options sliders' handlers set the sound and music volumes and keep them in
/// PlayerPrefs.
/// </summary>
public class MusicPlayer : MonoBehaviour
{
	public AudioClip ac_music;
	
	//raised when the sound volume changes
	public static event System.Action onSoundVolumeChanged;
	
	//reference to the only instance of this class that can ever exist
	static MusicPlayer o_instance;
	
	public static MusicPlayer Instance
	{
		get { return o_instance; }
	}
	
	public float MusicVolume
	{
		get { return audio.volume; }
		set { audio.volume = value; }
	}
	
	void Awake()
	{
		o_instance = this;
		
		if(PlayerPrefs.HasKey("SoundVolume"))
		{
			Global.f_soundVolume = PlayerPrefs.GetFloat("SoundVolume");
		}
		
		if(PlayerPrefs.HasKey("MusicVolume"))
		{
			Global.f_musicVolume = PlayerPrefs.GetFloat("MusicVolume");
		}
	}
	
	void Start()
	{
		audio.clip = ac_music;
		audio.loop = true;
		audio.volume = Global.f_musicVolume;
		audio.Play();
	}
	
	//sound slider of the options
	void OnSoundSliderChange(float af_value)
	{
		Global.f_soundVolume = af_value;
		PlayerPrefs.SetFloat("SoundVolume", af_value);
		
		if(onSoundVolumeChanged != null)
		{
			onSoundVolumeChanged();
		}
	}
	
	//music slider of the options
	void OnMusicSliderChange(float af_value)
	{
		Global.f_musicVolume = af_value;
		PlayerPrefs.SetFloat("MusicVolume", af_value);
		
		MusicVolume = af_value;
	}
}
