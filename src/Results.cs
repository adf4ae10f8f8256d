using UnityEngine;

/// <summary>
/// Results state machine driven by Actor every 0.03 s: bringin, countLevelScore, then optionally
/// countDelay and countExtraScore, then optionally puzzleMinus; ShowButtons ends it.
/// </summary>
public class Results : MonoBehaviour
{
	//current state the dialog is in - show various labels, buttons and plays with the extras at different times
	string s_state;
	
	//timer and previous timer, general purpose timer and whetehr or not this is a story game (easier for quick lookup)
	float f_timer;
	float f_prevTimer;
	float f_counter;
	bool b_story;
	
	//objects to show right buttons arccording to the current game mode
	public GameObject go_storyAssets;
	public GameObject go_arcadeAssets;
	public GameObject go_voodooAssets;
	
	//buttons that are available from the dialog
	public GameObject go_btnPlayAgain;
	public GameObject go_btnRestart;
	public GameObject go_btnContinue;
	public GameObject go_btnQuit;
	public GameObject go_btnChallenge;
	
	//which extras were used
	public GameObject[] go_extras;
	public Texture[] t_extraMaps;
	public int[] i_extraBonuses;
	
	//level text
	public UILabel o_level;
	
	//story special pop-up areas when skipping puzzle
	public GameObject go_puzzleSkip;
	/// <summary>
	/// Story sum from before this level's points, so BtnResultsRetry can restore it.
	/// </summary>
	float f_prevSum;
	
	//labels fat are colored labels for scoring, time, pieces per game mode
	public UILabel o_currScore;
	public UILabel o_extraBonus;
	public UILabel o_totalScore;
	public UILabel o_highScore;
	public UILabel o_timePlayed;
	public UILabel o_voodooPieces;
	
	//parent containing highscore texas and animation
	public GameObject go_highscoreParent;
	
	//key for playerprefs and the values to count from/to
	string key;
	float f_highScore;
	float f_prevHighScore;
	bool b_wasHighscore;
	
	//sounds for scorecounting and highscore fanfare
	public AudioClip ac_highscore;
	public AudioClip ac_scorecount;
	
	//play the highscore fanfare, boost and scorecount sound
	void PlaySound(AudioClip ac_sound)
	{
		// Volume 0 means muted, and a null clip is skipped.
		if(Global.f_soundVolume > 0.0f && ac_sound)
		{
			audio.volume = Global.f_soundVolume;
			audio.clip = ac_sound;

			// Only the score count loops. StopSound must run to end it and clear the loop flag
			// before another clip plays.
			if(ac_sound == ac_scorecount)
			{
				audio.loop = true;
			}
			
			audio.Play();
		}
	}
	
	//stop the scorecounting/increaseing scorecount sound - most sounds wont loop
	void StopSound()
	{
		audio.Stop();
		audio.loop = false;
	}
	
	//called whenever results screen is enabled
	void OnEnable()
	{
		//show no buttons, set state, and disable assets
		SetState("bringin");
		go_btnPlayAgain.SetActive(false);
		go_btnRestart.SetActive(false);
		go_btnContinue.SetActive(false);
		go_btnQuit.SetActive(false);
		go_btnChallenge.SetActive(false);

		//dont show extras in the beginning
		go_extras[0].SetActive(false);
		go_extras[1].SetActive(false);
		go_extras[2].SetActive(false);
		
		//how many extras were used - randomize their textures
		for(int i = 0; i < Global.i_extrasUsed; i++)
		{
			SetExtraTexture(i);
		}
		
		//help booleon to know whether or not this is a story game
		b_story = Global.s_gameMode == "story";
		
		//different things for each game mode
		switch(Global.s_gameMode)
		{
		//arcade, disable story and voodoo sideline widgets, show play time and use the right key for highscore
		case "arcade":
			go_storyAssets.SetActive(false);
			go_voodooAssets.SetActive(false);
			o_timePlayed.text = Global.GetTimeAsString(Global.f_playTime);
			key = "ArcadeHS";
		break;
		
		//voodoo, disable the two other sideline widgets, show amount of pieces summoned right away and set the right key
		case "voodoo":
			go_storyAssets.SetActive(false);
			go_arcadeAssets.SetActive(false);
			o_voodooPieces.text = "" + Global.i_voodooPieces;
			key = "VoodooHS";
		break;
		
		//story, disable other widgets, get the string with to which location you are going, there is no puzzle skip widget at beginning
		//important to get the sum score here for later score counting
		//set right key as well
		case "story":
			go_arcadeAssets.SetActive(false);
			go_voodooAssets.SetActive(false);
			go_puzzleSkip.SetActive(false);
			
			o_level.text = (Global.s_locationNames[Global.i_currLocation-1]).ToUpper() + " LEVEL " + Global.i_currLevel +"/8";
			o_totalScore.text = Global.f_sumLocationScore.ToString();
			// Kept as the sum before this level so a retry can roll it back.
			f_prevSum = Global.f_sumLocationScore;
			key = "StoryHS_" + Global.i_currLocation;
		break;
		}
		
		//get the highscore-key from above (same for all three) and save to - counting up
		f_highScore = PlayerPrefs.GetFloat(key);
		f_prevHighScore = f_highScore;
		b_wasHighscore = false;
		
		//set up score (incase old ones were saved) and highscore display label
		Global.f_finalScore = 0;
		o_currScore.text = "0";
		o_extraBonus.text = "0";
		o_highScore.text = Global.BigNumber(f_highScore);
		
		//start the actor-function and update it
		InvokeRepeating("Actor",0.03f,0.03f);
	}
	
	//called for each extra used in the game, and this updates the material to represnt random extras
	void SetExtraTexture(int ai_extra)
	{
		//which extras were used - only call each extra once (important for access of t_extraMaps)
		if(Global.s_extrasUsed.Contains("lion") == true)
		{
			go_extras[ai_extra].renderer.material.SetTexture("_MainTex", t_extraMaps[0]);
			Global.s_extrasUsed = Global.s_extrasUsed.Replace("lion",string.Empty);
		}
		else if(Global.s_extrasUsed.Contains("snake") == true)
		{
			go_extras[ai_extra].renderer.material.SetTexture("_MainTex", t_extraMaps[1]);
			Global.s_extrasUsed = Global.s_extrasUsed.Replace("snake",string.Empty);
		}
		else if(Global.s_extrasUsed.Contains("elephant") == true)
		{
			go_extras[ai_extra].renderer.material.SetTexture("_MainTex", t_extraMaps[2]);
			Global.s_extrasUsed = Global.s_extrasUsed.Replace("elephant",string.Empty);
		}
		else if(Global.s_extrasUsed.Contains("spearman") == true)
		{
			go_extras[ai_extra].renderer.material.SetTexture("_MainTex", t_extraMaps[3]);
			Global.s_extrasUsed = Global.s_extrasUsed.Replace("spearman",string.Empty);
		}
		else if(Global.s_extrasUsed.Contains("croc") == true)
		{
			go_extras[ai_extra].renderer.material.SetTexture("_MainTex", t_extraMaps[4]);
			Global.s_extrasUsed = Global.s_extrasUsed.Replace("croc",string.Empty);
		}
		else if(Global.s_extrasUsed.Contains("hyena") == true)
		{
			go_extras[ai_extra].renderer.material.SetTexture("_MainTex", t_extraMaps[5]);
			Global.s_extrasUsed = Global.s_extrasUsed.Replace("hyena",string.Empty);
		}
		else if(Global.s_extrasUsed.Contains("giraffe") == true)
		{
			go_extras[ai_extra].renderer.material.SetTexture("_MainTex", t_extraMaps[6]);
			Global.s_extrasUsed = Global.s_extrasUsed.Replace("giraffe",string.Empty);
		}
	}
	
	//called several times a second - and goes through the various states and updates texts
	void Actor()
	{
		//keep track of time
		f_timer += 0.03f;
		
		//depending on state
		switch(s_state)
		{
		case "bringin":
			//wait a second or so i nthe beginning
			if(f_timer >= 1f)
			{
				//and go to state of updating the actual score
				SetState("countLevelScore");
				PlaySound(ac_scorecount);
			}
		break;
		
		//counting the score for the score for the level we just played (no extras gottten in account yet)
		case "countLevelScore":
				
				//some extra time, much slower late on - and grab the f_currScore multiplied by that to have a bootster at begggining
				f_counter = (f_timer*3f) * Global.f_currScore;
				
				//show it shortened with 'k' for thousands for big numbers - format helper-function
				//and thousands - we must cast it to a float or it wont work - also format for the left display
				o_currScore.text = Global.BigNumber(f_counter);
				
				// Story mode compares the running location sum with the high score; the other
				// modes compare the level score alone.
				if(b_story)
				{
					o_totalScore.text = Global.BigNumber(Global.f_sumLocationScore + f_counter);
					
					//if we beat the highscore for the section, update that as well as flag (for highscore animation at end)
					if(Global.f_sumLocationScore + f_counter > f_highScore)
					{
						f_highScore = Global.f_sumLocationScore + f_counter;
						o_highScore.text = Global.BigNumber(f_highScore);
						
						if(!b_wasHighscore)
						{
							b_wasHighscore = true;
						}
					}
				}
				else
				{
					//if we beat the highscore for the section, update that as well as flag (for highscore animation at end)
					if(f_counter > f_highScore)
					{
						f_highScore = f_counter;
						o_highScore.text = Global.BigNumber(f_highScore);
						
						if(!b_wasHighscore)
						{
							b_wasHighscore = true;
						}
					}
				}
				
				//4 times per second - pace of the counter
				if(f_timer >= 0.33f)
				{
					//show the final level score before moving on, show it formated right
					//stop sound, increase final score and in story mode, update the right labels as well
					o_currScore.text = Global.BigNumber(Global.f_currScore);
					StopSound();
					// f_finalScore and f_sumLocationScore are added to once here, after the
					// animation, never during it.
					Global.f_finalScore += Global.f_currScore;
					
					//in story mode, update the sum
					if(b_story)
					{
						//increase the sum
						Global.f_sumLocationScore += Global.f_currScore;
						o_totalScore.text = Global.BigNumber(Global.f_sumLocationScore);
						
						//and if we have a new highscore, update that too
						if(b_wasHighscore)
						{
							// Copies the formatted total so the high score label matches it
							// exactly.
							o_highScore.text = o_totalScore.text;
						}
					}
					else
					{
						//only udpdate highscore this latest time
						if(b_wasHighscore)
						{
							o_highScore.text = o_currScore.text;
						}
					}
					
					//if we used extras, go to that state. otehrwise immediateely get the state sfter all score counting
					if(Global.i_extrasUsed > 0)
					{
						SetState("countDelay");
					}
					else
					{
						//skip to ending of scorecounting
						GetStateAfterScoreCount();
					}
				}
		break;
		
		//if extras were used, wait a bit.. to create suspence
		case "countDelay":
			
			//4 times per second
			if(f_timer >= 0.33f)
			{
				//go to increasesscore, play sound
				SetState("countExtraScore");
				PlaySound(ac_scorecount);
			}
		break;
		
		//add value of going through extras
		case "countExtraScore":
				
				//some extra time, multiply it by the bonus multiplier we got from global - and dont add it right away so it doesnt go as fast
				//NOTE: there is no big multiplier for this bonus
				f_counter = (f_timer*1.3333334f) * i_extraBonuses[Global.i_extrasUsed-1];
				
				//show it shortened with 'k' for thousands for big numbers - format helper-function
				//and thousands - we must cast it to a float or it wont work - also format for the left display
				o_currScore.text = Global.BigNumber(Global.f_currScore + f_counter);
				o_extraBonus.text = Global.BigNumber(f_counter);
				
				//story mode there is a total score label to update
				if(b_story)
				{
					o_totalScore.text = Global.BigNumber(Global.f_sumLocationScore + f_counter);
					
					//if we beat the highscore for the section, update that as well as flag (for highscore animation at end)
					if(Global.f_sumLocationScore + f_counter > f_highScore)
					{
						f_highScore = Global.f_sumLocationScore + f_counter;
						o_highScore.text = Global.BigNumber(f_highScore);
						
						if(!b_wasHighscore)
						{
							b_wasHighscore = true;
						}
					}
				}
				else
				{
					//if we beat the highscore for the section, update that as well as flag (for highscore animation at end)
					if((Global.f_currScore + f_counter) > f_highScore)
					{
						f_highScore = (Global.f_currScore + f_counter);
						o_highScore.text = Global.BigNumber(f_highScore);
						
						if(!b_wasHighscore)
						{
							b_wasHighscore = true;
						}
					}
				}

				//all four times do we want to update different extras (if they were used)
				//- when in the timer times, and whether or not we already updated this time earlier
				if(f_timer >= 0.25f && f_prevTimer < 0.25f && Global.i_extrasUsed > 0)
				{
					go_extras[0].SetActive(true);
					go_extras[0].SendMessage("FlashFadePlane");
				}
				
				if(f_timer >= 0.50f && f_prevTimer < 0.50f && Global.i_extrasUsed > 1)
				{
					go_extras[1].SetActive(true);
					go_extras[1].SendMessage("FlashFadePlane");
				}
				
				// At 0.75 s the exact bonus replaces the ramped count, and extra 3 flashes at the
				// same moment.
				if(f_timer >= 0.75f && f_prevTimer < 0.75f)
				{
					//show the  score before moving on -  with thousands, right formatting
					//add total extraBonus to final score and stop sound playing
					o_currScore.text = Global.BigNumber(Global.f_currScore + i_extraBonuses[Global.i_extrasUsed-1]);
					o_extraBonus.text = Global.BigNumber(i_extraBonuses[Global.i_extrasUsed-1]);
					StopSound();
					Global.f_finalScore += i_extraBonuses[Global.i_extrasUsed-1];
					
					//in story mode, update label
					if(b_story)
					{
						//increase the sum
						Global.f_sumLocationScore += i_extraBonuses[Global.i_extrasUsed-1];
						o_totalScore.text = Global.BigNumber(Global.f_sumLocationScore);
						
						//and if we have a new highscore, update that too
						if(b_wasHighscore)
						{
							o_highScore.text = o_totalScore.text;
						}
					}
					else
					{
						if(b_wasHighscore)
						{
							o_highScore.text = o_currScore.text;
						}
					}
					
					//show the final extra if it was used
					if(Global.i_extrasUsed > 2)
					{
						go_extras[2].SetActive(true);
						go_extras[2].SendMessage("FlashFadePlane");
					}
					
					GetStateAfterScoreCount();
				}
		break;
		
		//if we skipped a puzzle earlier, remove about 10000 points from total score
		case "puzzleMinus":
			
			//some extra time, multiply it by the bonus multiplier we got from global - and dont add it right away so it doesnt go as fast
			//- only if due to highscore
			f_counter = (f_timer*3) * 10000;
			o_totalScore.text = Global.BigNumber(Mathf.Max(Global.f_sumLocationScore-f_counter, 1f));
			
			if(b_wasHighscore)
			{
				// The high score label never drops below the stored value from before this game.
				o_highScore.text = Global.BigNumber(Mathf.Max(f_highScore-f_counter, f_prevHighScore));
			}
			
			if(f_timer >= 0.33f)
			{
				//decrease 10.000 so that it NEVER goes below 1 - hesitating run
				if(Global.f_sumLocationScore >= 10001)
				{
					Global.f_sumLocationScore -= 10000f;
				}
				else
				{
					Global.f_sumLocationScore -= Global.f_sumLocationScore-1;
				}
				
				o_totalScore.text = Global.BigNumber(Global.f_sumLocationScore);
				
				if(b_wasHighscore)
				{
					o_highScore.text = Global.BigNumber(Mathf.Max(f_highScore-10000f, f_prevHighScore));
				}
				
				StopSound();
				
				ShowButtons();
			}
		break;
		}
	
		//update extras-timer 
		f_prevTimer = f_timer;
	}
	
	//called when we are done counting up scores - see if we need to do anything else than just showing buttons
	void GetStateAfterScoreCount()
	{
		// Only story games can carry the puzzle deduction.
		if(Global.s_gameMode != "story")
		{
			ShowButtons();
		}
		else if(Global.b_puzzleSkipped)
		{
			//deduct N score for skipping puzzle (and show the popup)
			Global.b_puzzleSkipped = false;
			go_puzzleSkip.SetActive(true);
			SetState("puzzleMinus");
			PlaySound(ac_scorecount);
		}
		else
		{
			ShowButtons();
		}
	}
	
	//shows the various buttons (depending on the game mode), and check for highscore flag to see if there was a new hs or not
	void ShowButtons()
	{
		// Stops Actor, so no further counting happens after this point.
		base.CancelInvoke("Actor");
		
		//different buttons and also updating achievements for each game mode
		switch(Global.s_gameMode)
		{
		//arcade mode
		case "arcade":
			go_btnPlayAgain.SetActive(true);
			go_btnQuit.SetActive(true);
			
			//update achievements (20.000 points and play time)
			Achievements.Instance.IncreaseAchievementProgress(1);
			Achievements.Instance.ArcadePlayTime();
		break;
		
		//voodoo mode
		case "voodoo":
			go_btnPlayAgain.SetActive(true);
			go_btnQuit.SetActive(true);
			
			//update achievements (200 pieces in voodoo)
			Achievements.Instance.IncreaseAchievementProgress(2);
		break;
		
		//story mode
		case "story":
			go_btnRestart.SetActive(true);
			go_btnContinue.SetActive(true);
			
			//story was last level in the game - show app review dialog
			if(Global.i_currLevel == 8)
			{
				AppReviewHandler.Instance.ShowReviewDialog();
			}
			
			//update achievements, extra uses achievementx
			if(Global.b_extraUsedOnLevel)
			{
				Achievements.Instance.ExtraUsedOnLevel();
			}
			
			//save the level we are on
			key = "SavedLocation_" + Global.i_currLocation + "_Level";
			PlayerPrefs.SetInt(key, Global.i_currLevel+1);
			
			//save sumscore - total for this location
			key = "SavedLocation_" + Global.i_currLocation + "_SumScore";
			// By now the sum includes this level, its extra bonus and any puzzle deduction.
			PlayerPrefs.SetFloat(key, Global.f_sumLocationScore);
			
			//save this extra info as well - 1 if used - 0 if not
			key = "SavedLocation_" + Global.i_currLocation + "_ExtraUsed";
			PlayerPrefs.SetInt(key, Global.b_extraUsedOnLocation ? 1 : 0);
		break;
		}
		
		//if we meet or beat the highscores in this mode, play the higscore fanfare and the animation displaying the update of highscores
		//NOTE: highscores are updated in the function called - it returns true for a new highscore
		if(HighScores.Instance.UpdateHighscores())
		{
			PlaySound(ac_highscore);
			go_highscoreParent.animation.Play();
			
			//outside story mode, show the app review dialog
			if(Global.s_gameMode != "story")
			{
				AppReviewHandler.Instance.ShowReviewDialog();
			}
		}
		
		//sync achievements for this round, check whether or not we have new social media achievements and can post to those
		Achievements.Instance.SyncAchievements();
		SocialNetworkingHandler.Instance.CheckAchievementsToPost();
	}
	
	//sets up a state of the results screen with timers ans stuff
	void SetState(string as_state)
	{
		//timer, 'previous timer' and whats in the current state
		f_timer = 0f;
		f_prevTimer = 0f;
		f_counter = 0f;
		s_state = as_state;
	}
	
	//when we want to play again (after ads) make sure we are in a new story game if we did lose (make sure we can play again in story mode)
	void BtnResultsRetry()
	{
		// Undoes this level's points, bonus and deduction so the retried level starts from the
		// earlier sum.
		if(b_story)
		{
			Global.f_sumLocationScore = f_prevSum;
		}
		
		//if we havent clicked btn in the past few seconds - show fullscreen add
		if(!ChartBoostHandler.Instance.TryAdDisplay(this.gameObject))
		{
			GameMenu.Instance.BtnResultsRetry();
		}
	}
	
	//called when chartboost ad is closed
	void CBContinue()
	{
		// Same retry as without an ad; the story sum was already restored in BtnResultsRetry.
		GameMenu.Instance.BtnResultsRetry();
	}
	
	//score challenge in facebook was clicked, remove the btn - click btn that grabs highscore and displays menu is triggered
	void BtnScoreChallenge()
	{
		go_btnChallenge.SetActive(false);
	}
}
