using UnityEngine;

/// <summary>
/// Sets the same mode texts as StartGame, without the extras animation.
/// </summary>
public class PauseGame : MonoBehaviour  
{
	//labels to update with right game mode-title and description
	public UILabel o_title,o_title2, o_goal, o_goalDesc;
	
	//dialog got enabled in scene - update text
	void OnEnable () 
	{
		//different things depending on which mode we are in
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
			// The location is 1-based, hence the -1 into s_locationNames.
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
			
			// Location 3 gives the key "gameStart.story.03.goal".
			o_goalDesc.text = Global.o_dictionary.GetWord("gameStart.story."+Global.i_currLocation.ToString("00") + ".goal").ToUpper();
		break;
		}
	}
}
