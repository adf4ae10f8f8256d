using UnityEngine;

public class PuzzleHandler : MonoBehaviour {

	//label for location text
	public UILabel o_location;

	//wen this dialog is enabled, get the string for to which location this is
	void OnEnable () 
	{
		// At location 0 the label keeps whatever text it already had.
		if(Global.i_currLocation != 0)
		{
			o_location.text =  "MAP TO " +  Global.s_locationNames[Global.i_currLocation].ToUpper();
		}
	}
}
