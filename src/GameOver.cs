using UnityEngine;

public class GameOver : MonoBehaviour {

	//text for the level string and description
	public UILabel o_level;
	public UILabel o_desc;
	
	//called whenever this dialog is displayed
	void OnEnable()
	{
		//get the level string and level no from global, locationmame array and set the labels
		o_level.text = (Global.s_locationNames[Global.i_currLocation-1]).ToUpper() + " LEVEL " + Global.i_currLevel + "/8";
		o_desc.text = Global.o_dictionary.GetWord("gameOver.description").ToUpper();
	}
}
