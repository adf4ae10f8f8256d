using UnityEngine;

/// <summary>
/// Piece colours for texts, the low-time warning's pause, and the saved high score of each mode.
/// </summary>
public class HighScores : MonoBehaviour
{
	//reference to the only instance of this class that can ever exist
	static HighScores o_instance;
	
	public static HighScores Instance
	{
		get { return o_instance; }
	}
	
	void Awake()
	{
		o_instance = this;
	}
	
	//the colour of that piece
	public Color TextColor(PieceColour ao_color)
	{
		switch(ao_color)
		{
		case PieceColour.Lion:
			return Global.c_lion;
		case PieceColour.Snake:
			return Global.c_snake;
		case PieceColour.Elephant:
			return Global.c_elephant;
		case PieceColour.Spearman:
			return Global.c_spearman;
		case PieceColour.Croc:
			return Global.c_croc;
		case PieceColour.Hyena:
			return Global.c_hyena;
		default:
			return Global.c_giraffe;
		}
	}
	
	public void GamePaused(bool ab_value)
	{
		TimeRunningLow.Instance.GamePaused(ab_value);
	}
	
	//saves the game's score under the mode's key when it beats the saved one, and says whether it did
	public bool UpdateHighscores()
	{
		string key = "StoryHS_" + Global.i_currLocation;
		float f_score = Global.f_sumLocationScore;
		
		if(Global.s_gameMode == "arcade")
		{
			key = "ArcadeHS";
			f_score = Global.f_finalScore;
		}
		else if(Global.s_gameMode == "voodoo")
		{
			key = "VoodooHS";
			f_score = Global.f_finalScore;
		}
		
		if(f_score > PlayerPrefs.GetFloat(key))
		{
			PlayerPrefs.SetFloat(key, f_score);
			return true;
		}
		
		return false;
	}
}
