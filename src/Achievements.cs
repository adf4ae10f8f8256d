using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Progress of each achievement, kept in PlayerPrefs: 1 20,000 points in an arcade game, 2 200 pieces
/// in voodoo over games, 3 an hour of arcade in all, 4 extras used on eight story levels, 12 + colour
/// that extra used.
/// </summary>
public class Achievements : MonoBehaviour
{
	//reference to the only instance of this class that can ever exist
	static Achievements o_instance;
	
	//progress of this round, by ID, until it is synced
	Dictionary<int, float> d_progress = new Dictionary<int, float>();
	
	public static Achievements Instance
	{
		get { return o_instance; }
	}
	
	void Awake()
	{
		o_instance = this;
	}
	
	//what it takes to complete an achievement
	float Goal(int ai_ID)
	{
		switch(ai_ID)
		{
		case 1:
			return 20000.0f;
		case 2:
			return 200.0f;
		case 3:
			return 3600.0f;
		case 4:
			return 8.0f;
		default:
			return 1.0f;
		}
	}
	
	float GetProgress(int ai_ID)
	{
		return d_progress.ContainsKey(ai_ID) ? d_progress[ai_ID] : PlayerPrefs.GetFloat("Achievement_" + ai_ID.ToString("00"));
	}
	
	//progress as "45%"
	public string GetPercent(int ai_ID)
	{
		return Mathf.FloorToInt(Mathf.Min(GetProgress(ai_ID)/Goal(ai_ID), 1.0f)*100.0f) + "%";
	}
	
	public void IncreaseAchievementProgress(int ai_ID)
	{
		switch(ai_ID)
		{
		//best arcade score
		case 1:
			d_progress[ai_ID] = Mathf.Max(GetProgress(ai_ID), Global.f_finalScore);
			break;
		//voodoo pieces over games
		case 2:
			d_progress[ai_ID] = GetProgress(ai_ID) + Global.i_voodooPieces;
			break;
		default:
			d_progress[ai_ID] = GetProgress(ai_ID) + 1.0f;
			break;
		}
	}
	
	public void ArcadePlayTime()
	{
		d_progress[3] = GetProgress(3) + Global.f_playTime;
	}
	
	public void ExtraUsedOnLevel()
	{
		d_progress[4] = GetProgress(4) + 1.0f;
	}
	
	//stores the round's progress
	public void SyncAchievements()
	{
		foreach(KeyValuePair<int, float> o_progress in d_progress)
		{
			PlayerPrefs.SetFloat("Achievement_" + o_progress.Key.ToString("00"), o_progress.Value);
		}
		
		d_progress.Clear();
	}
}
