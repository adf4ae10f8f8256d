using UnityEngine;
using System.Collections;

/// <summary>
/// Shows the in-game dialogs - its children "startGame", "pause", "gameOver", "results", "puzzle",
/// "trophyRoom" and "trophiesCollected" - and leads a game from its start to the results.
/// </summary>
public class GameMenu : MonoBehaviour
{
	//reference to the only instance of this class that can ever exist
	static GameMenu o_instance;
	
	//the dialog shown
	GameObject go_currGUI;
	
	public static GameMenu Instance
	{
		get { return o_instance; }
	}
	
	void Awake()
	{
		o_instance = this;
		
		//on a fresh install every trophy is still to be won
		for(int i = 1; i < 7; i++)
		{
			if(!PlayerPrefs.HasKey("trophy_"+i.ToString("00")))
			{
				PlayerPrefs.SetString("trophy_"+i.ToString("00"), "locked");
			}
		}
	}
	
	//shows one dialog and hides the one shown
	public void ChangeGUI(string as_name)
	{
		DismissGUI();
		
		if(as_name != "trophyRoom")
		{
			Global.s_trophyRoomState = "normal";
		}
		
		foreach(Transform t_child in transform)
		{
			if(t_child.gameObject.name == as_name)
			{
				go_currGUI = t_child.gameObject;
			}
		}
		
		go_currGUI.SetActive(true);
	}
	
	public void DismissGUI()
	{
		if(go_currGUI != null)
		{
			go_currGUI.SetActive(false);
			go_currGUI = null;
		}
	}
	
	//the start, as the main menu's buttons call it - story plays on from the location's saved level
	public void NewGame(string as_mode, int ai_location)
	{
		Global.s_gameMode = as_mode;
		Global.i_currLocation = ai_location;
		
		if(as_mode == "story")
		{
			Global.i_currLevel = PlayerPrefs.GetInt("SavedLocation_" + ai_location + "_Level", 1);
			Global.f_sumLocationScore = PlayerPrefs.GetFloat("SavedLocation_" + ai_location + "_SumScore");
			Global.b_extraUsedOnLocation = PlayerPrefs.GetInt("SavedLocation_" + ai_location + "_ExtraUsed") == 1;
			
			//a location played through starts over
			if(Global.i_currLevel > 8)
			{
				Global.i_currLevel = 1;
				Global.f_sumLocationScore = 0.0f;
				Global.b_extraUsedOnLocation = false;
			}
		}
		
		PrepareLevel();
	}
	
	//fresh round values, three different extras, and the start dialog
	void PrepareLevel()
	{
		Global.f_currScore = 0.0f;
		Global.f_finalScore = 0.0f;
		Global.f_playTime = 0.0f;
		Global.i_voodooPieces = 0;
		Global.i_extrasUsed = 0;
		Global.s_extrasUsed = string.Empty;
		Global.s_extraState = "none";
		Global.b_extraUsedOnLevel = false;
		
		Global.l_extras.Clear();
		
		while(Global.l_extras.Count < 3)
		{
			int i_extra = Random.Range(1, 8);
			
			if(!Global.l_extras.Contains(i_extra))
			{
				Global.l_extras.Add(i_extra);
			}
		}
		
		Global.o_extraLoader = new ExtraLoader();
		
		ChangeGUI("startGame");
	}
	
	//continue of the start dialog: the board, the extras, the clock's warning and the mode's tutorial
	public void BtnStartContinue()
	{
		DismissGUI();
		
		Board.Instance.CreateBoard();
		ExtraHandler.Instance.CreateExtraItems();
		TimeRunningLow.Instance.StartListening();
		
		switch(Global.s_gameMode)
		{
		case "story":
			Tutorial.Instance.AddTutorial(TutorialType.ModeStory);
			break;
		case "arcade":
			Tutorial.Instance.AddTutorial(TutorialType.ModeArcade);
			break;
		case "voodoo":
			Tutorial.Instance.AddTutorial(TutorialType.ModeVoodoo);
			break;
		}
	}
	
	public void BtnPause()
	{
		ChangeGUI("pause");
		Board.GamePaused = true;
		HighScores.Instance.GamePaused(true);
	}
	
	public void BtnResume()
	{
		DismissGUI();
		Board.GamePaused = false;
		HighScores.Instance.GamePaused(false);
	}
	
	//called by the board when the level is over
	public void GameEnded(bool ab_won)
	{
		TimeRunningLow.Instance.StopListening();
		MusicPlayer.Instance.MusicVolume = Global.f_musicVolume;
		
		Board.Instance.ClearBoard();
		ExtraHandler.Instance.CleanUp();
		
		ChangeGUI(ab_won ? "results" : "gameOver");
	}
	
	//the same level again
	public void BtnResultsRetry()
	{
		PrepareLevel();
	}
	
	//story: the next level, and after level 8 the location's map puzzle
	public void BtnResultsContinue()
	{
		Global.i_currLevel++;
		
		if(Global.i_currLevel > 8)
		{
			ChangeGUI("puzzle");
			Puzzle.Instance.CreateBoard();
		}
		else
		{
			PrepareLevel();
		}
	}
	
	public void BtnPuzzleSkip()
	{
		Puzzle.Instance.Skipped();
		Puzzle.Instance.CleanUp();
		Global.b_puzzleSkipped = true;
		DismissGUI();
	}
	
	//called by the puzzle once solved: the trophy room brings the location's trophy
	public void PuzzleCompleted()
	{
		Puzzle.Instance.CleanUp();
		Global.s_trophyRoomState = "newTrophy";
		ChangeGUI("trophyRoom");
	}
	
	//the last trophy came in, after a moment all are shown collected
	IEnumerator ShowTrophiesCollectedDelay()
	{
		yield return new WaitForSeconds(2.0f);
		
		ChangeGUI("trophiesCollected");
	}
}
