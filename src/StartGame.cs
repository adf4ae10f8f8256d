using UnityEngine;

/// <summary>
/// Spins three extra icons through random textures, then fixes them one by one from Global.l_extras
/// and shows the continue button.
/// </summary>
public class StartGame : MonoBehaviour 
{
	//what state we are txt in, a timer and general timer
	string s_state;
	float f_timer;
	float f_totalTime;

	//labels to contain the info about the mode, as well as the continue btn and extras
	public UILabel o_title,o_title2, o_goal, o_goalDesc;
	public GameObject go_continueBtn;
	public GameObject[] go_extras;
	public Texture[] t_extraMaps;
	
	//variables to know what textures we have just used
	int i_prevExtra01;
	int i_prevExtra02;
	int i_prevExtra03;
	
	//called when we enter the dialog/screen
	void OnEnable () 
	{
		//dont show continue btn yet (will be toggled by the states below)
		go_continueBtn.SetActive(false);
		
		//so we never get upset when coming from results without  al lttextures in mode
		//actually probably kinda useless (shouldnt happen) - but dont hurt
		i_prevExtra01 = -1;
		i_prevExtra02 = -1;
		i_prevExtra03 = -1;
		
		//different things depending on which mode we are in and hereby the player wants to play
		switch(Global.s_gameMode)
		{
		//arcade mode - text and description
		case "arcade":
			o_title.text = "ARCADE";
			o_title2.text = string.Empty;
			o_goal.text = "GAME MODE GOAL:";
			o_goalDesc.text = Global.o_dictionary.GetWord("gameStart.arcade.goal").ToUpper();
		break;
		
		//voodoo mode
		case "voodoo":
			o_title.text = "VOODOO";
			o_title2.text = string.Empty;
			o_goal.text = "GAME MODE GOAL:";
			o_goalDesc.text = Global.o_dictionary.GetWord("gameStart.voodoo.goal").ToUpper();
		break;
	
		//story mode - locatation and descr should change for each tribe and location
		case "story":
			o_title.text = (Global.s_locationNames[Global.i_currLocation-1]).ToUpper();
			o_title2.text = "LEVEL " + Global.i_currLevel + "/8";
			
			//for africa (locationID 1) and startgame screen, text should  change
			if(Global.i_currLocation == 1)
			{
				o_goal.text = "LEVEL GOAL:";
			}
			else
			{
				o_goal.text = "TO SUMMON MAP PIECE:";
			}

			o_goalDesc.text = Global.o_dictionary.GetWord("gameStart.story."+Global.i_currLocation.ToString("00") + ".goal").ToUpper();
		break;
		}

		//get in the first state
		SetState("extra01");
	}
	
	//called every frame - must grab timer from engine every frame and go through the various states in play dialog
	void Update()
	{
		//time since last frame, total time (dont reset)
		f_timer += Time.deltaTime;
		f_totalTime += Time.deltaTime;
		
		//different things for each state - looping (between 3) textures for extras and in the end show the right extras
		switch(s_state)
		{
		//first extra and all three (loop this for nice effect) - update every 0.1 seconds for 0.75 seconds broadcast totals
		case "extra01":
				if(f_timer >= 0.1f)
				{
					// Subtracting rather than zeroing keeps the leftover time, so swaps stay at 10
					// per second at any frame rate.
					f_timer -= 0.1f;
					
					GetRandomTexture(1);
					GetRandomTexture(2);
					GetRandomTexture(3);
				}
			
				// Slot 1 spins for 0.75 s, slot 2 for a further 0.33 s and slot 3 for another 0.33
				// s, about 1.41 s before the button shows.
				if(f_totalTime >= 0.75f)
				{
					//then actually get the right texture from config-parser and material from helper-array
					//sets the texture on the right material - save it and flash the fadeplane
					go_extras[0].renderer.material.SetTexture("_MainTex", t_extraMaps[Global.l_extras[0]-1]);
					go_extras[0].SendMessage("FlashFadePlane");
					SetState("extra02");
				}
		break;
		
		case "extra02":
				if(f_timer >= 0.1f)
				{
					f_timer -= 0.1f;
					
					GetRandomTexture(2);
					GetRandomTexture(3);
				}
			
				if(f_totalTime >= 0.33f)
				{
					//then actually get the right texture from config-parser and material from helper-array
					//sets the texture on the right material - save it and flash the fadeplane
					go_extras[1].renderer.material.SetTexture("_MainTex", t_extraMaps[Global.l_extras[1]-1]);
					go_extras[1].SendMessage("FlashFadePlane");
					SetState("extra03");
				}
		break;
		
		case "extra03":
				if(f_timer >= 0.1f)
				{
					f_timer -= 0.1f;
					GetRandomTexture(3);
				}
			
				if(f_totalTime >= 0.33f)
				{
					//then actually get the right texture from config-parser and material from helper-array
					//sets the texture on the right material - save it and flash the fadeplane
					go_extras[2].renderer.material.SetTexture("_MainTex", t_extraMaps[Global.l_extras[2]-1]);
					go_extras[2].SendMessage("FlashFadePlane");
					SetState("ready");
				}
		break;
		}
	}
	
	//called in each state from the state-updating to loop between a few textures but making sure we dont get same twice in row
	void GetRandomTexture(int ai_ID)
	{
		//random texture - which one we just had, seleced out of 7
		int i_getTexture = 0;
		
		//depending on the extra, create a new rondom extratexture number until its not what its previous texture were
		switch(ai_ID)
		{
		case 1:
			// Random.Range with ints excludes 8, so picks run from 1 to 7 and t_extraMaps needs 7
			// entries.
			i_getTexture = Random.Range(1,8);
			// Rerolls until the pick differs from this slot's last one, so no texture shows twice
			// in a row.
			while(i_getTexture == i_prevExtra01)
			{
				i_getTexture = Random.Range(1,8);
			}
			go_extras[0].renderer.material.SetTexture("_MainTex", t_extraMaps[i_getTexture-1]);
			i_prevExtra01 = i_getTexture;
		break;
		
		case 2:
			i_getTexture = Random.Range(1,8);
			while(i_getTexture == i_prevExtra02)
			{
				i_getTexture = Random.Range(1,8);
			}
			go_extras[1].renderer.material.SetTexture("_MainTex", t_extraMaps[i_getTexture-1]);
			i_prevExtra02 = i_getTexture;
		break;
		
		case 3:
			i_getTexture = Random.Range(1,8);
			while(i_getTexture == i_prevExtra03)
			{
				i_getTexture = Random.Range(1,8);
			}
			go_extras[2].renderer.material.SetTexture("_MainTex", t_extraMaps[i_getTexture-1]);
			i_prevExtra03 = i_getTexture;
		break;
		}
	}
	
	//called 10 times a second by several states - simple action - looped trough frequently
	void PlayCounterSound()
	{
		audio.Play();
	}
		
	//set up a state - the code that runs in Update
	void SetState(string as_state)
	{
		//reset time - new time period, and broadcast state
		f_timer = 0;
		f_totalTime = 0;
		s_state = as_state;
		
		//depending on state - for extraupating states play plopping sound ten times a second (looped) - we want that for both three states
		if(s_state == "extra01")
		{
			base.InvokeRepeating("PlayCounterSound", 0.1f, 0.1f);
		}
		else if(s_state == "ready")
		{
			//cancel the counter soudn and show the continue button
			CancelInvoke("PlayCounterSound");
			go_continueBtn.SetActive(true);
		}
	}
}
