using UnityEngine;

/// <summary>
/// Plays the lock-break clip on this object's AudioSource. Instance stays null until Awake runs,
/// and the last Awake to run wins.
/// </summary>
public class BreakLockSound : MonoBehaviour {
	
	//reference to the only instance of this class that can ever exist
	static BreakLockSound o_instance;
	
	//sound to play as a wooden lock falls
	public AudioClip ac_breakLock;
	
	//use this for reference from other classes - its easier
	public static BreakLockSound Instance
	{
	    get { return o_instance; }
	}
	
	//store the object as an instance of above
	void Awake()
	{
		o_instance = this;
	}
	
	//play the breaking sound with random pitch
	public void PlaySound()
	{
		if(Global.f_soundVolume > 0.0f)
		{
			audio.volume = Global.f_soundVolume;
			// Pitch varies between 0.7 and 1.3 so repeated breaks don't sound identical.
			audio.pitch = Random.Range(0.7f, 1.3f);
			audio.clip = ac_breakLock;
			audio.Play();
		}
	}
}
