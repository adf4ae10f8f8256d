using UnityEngine;

public class HighScores2 : MonoBehaviour {

	//labels to contain the value for each three panels/game modes
	public UILabel o_story;
	public UILabel o_arcade;
	public UILabel o_voodoo;
	
	//string to use as key for getting values from playerPrefs
	string key;
	
	//called whenever this dialog is enabled
	void OnEnable()
	{
		//temp variable to store value in
		float f_value = 0f;
		
		//do the key as we normally would (StoryHS_1 etc.)
		//sum up each story level values, and into the story label
		for(int i = 1; i < 7; i++)
		{
			key = "StoryHS_" + i;
			f_value += PlayerPrefs.GetFloat(key);
		}
		o_story.text = Global.BigNumber(f_value);
		
		//set the right label for arcade and voodoo as well using the keys from playerprefs
		//use the help function BigNumber to make the number more readable
		o_arcade.text = Global.BigNumber(PlayerPrefs.GetFloat("ArcadeHS"));
		o_voodoo.text = Global.BigNumber(PlayerPrefs.GetFloat("VoodooHS"));
	}
}
