using UnityEngine;

public class AchievementEntry : MonoBehaviour {

	//which achievement is this - easier to use config-parser ID, than instance ID
	public int i_ID;
	
	//labels containig title, description for this achievement
	public UILabel o_title;
	public UILabel o_desc;
	
	//label showing the progress of this achievement
	public UILabel o_percent;
	
	//called whenever we enable this object (every time the dialog is opened basically)
	void OnEnable()
	{
		//pretty self-explainatory - get ID from variable through config-parser
		o_title.text = Global.o_dictionary.GetWord("achievement." + i_ID.ToString("00") + ".title").ToUpper();
		o_desc.text = Global.o_dictionary.GetWord("achievement." + i_ID.ToString("00") + ".desc").ToUpper();
		
		o_percent.text = Achievements.Instance.GetPercent(i_ID);
	}
}
