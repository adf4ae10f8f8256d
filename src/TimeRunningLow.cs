/*
 * Plays a looping warning sound once the board's remaining time drops to ten seconds, outside
 * story mode and while the game is not paused. While it plays, the sound rises from half to full
 * sound volume and the music falls from half to silent as time runs out. If time climbs back to
 * ten or more, both are restored.
 */
using UnityEngine;

public class TimeRunningLow : MonoBehaviour 
{
	#region public params
	public AudioClip 	ac_timeLow;	
	#endregion
	#region private params
	private string 	s_state;
	#endregion
	#region initialization
	private static TimeRunningLow 		o_instance;
	public static TimeRunningLow Instance
	{
		get
		{
			return o_instance;
		}
	}
	#endregion
	// Use this for initialization
	void Awake()
	{
		o_instance = this;
	}
	
	// Use this for initialization
	void Start() 
	{
		s_state = "idle";
		
		audio.loop = true;
	}
	
	public void StartListening()
	{
		s_state = "listening";
	}
	
	public void StopListening()
	{
		s_state = "idle";
		
		audio.Stop();
	}
	
	// Update is called once per frame
	void Update() 
	{

		if(!Board.GamePaused && Global.s_gameMode != "story")
		{
			switch(s_state)
			{
				case "listening":
				
					// Starts only on a downward crossing of ten seconds between frames.
					if(Board.Instance.PrevRemainingTime > 10.0f && Board.Instance.RemainingTime <= 10.0f)
					{
						audio.volume = Global.f_soundVolume/2;
						
						audio.clip = ac_timeLow;
						audio.Play();
						
						s_state = "playing";
					}
				
					break;
				
				case "playing":
					
					audio.volume = Global.f_soundVolume/2+(10-Board.Instance.RemainingTime)/10.0f*(Global.f_soundVolume/2);
					
					// Example at 5 s left: sound at 0.75 of its setting, music at
					// 1-(0.5+0.25)=0.25 of its setting.
					MusicPlayer.Instance.MusicVolume = (1-(0.5f+(10-Board.Instance.RemainingTime)/20.0f))*Global.f_musicVolume;
					
					if(Board.Instance.PrevRemainingTime < 10.0f && Board.Instance.RemainingTime >= 10.0f)
					{
						audio.Stop();
						MusicPlayer.Instance.MusicVolume = Global.f_musicVolume;
						s_state = "listening";
					}
					break;
			}
		}
	}
	
	public void GamePaused(bool ab_value)
	{
		if(s_state == "playing")
		{
			if(ab_value)
			{
				audio.Pause();
			}
			else
			{
				audio.Play();
			}
		}
	}
}
