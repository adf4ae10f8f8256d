using UnityEngine;

public class ResetPlayerPref : MonoBehaviour 
{	
	//in the main menu, check whether or not to reset playprefs
	void OnGUI()
	{
		//if pressed, reset all player prefs - start all over
		if(GUI.Button(new Rect(20, 20, 100, 50), "Reset"))
		{
			// Clears every saved key, including high scores, story progress and purchase flags.
			PlayerPrefs.DeleteAll();
		}
	}
}
