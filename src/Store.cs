using UnityEngine;

public class Store : MonoBehaviour {

	//labels for the various tags - we must endable it from script, because it cant be transparent/closed
	//we must use label (for iap's)
	public UILabel o_ad;
	public UILabel o_timer;
	
	//label for the restore tag
	public UILabel o_restore;
	
	//color to set on the label, when you have bought - difficult with nested objects
	public Color c_off;
	
	//whenever we enter the dialog
	void OnEnable () 
	{
		//bought the remove ads - set the label to off-color
		if(PlayerPrefs.GetString("iap_ads") == "buyed")
		{
			o_ad.color = c_off;
		}
		
		//bought the storytimer label - set the label to off-color
		if(PlayerPrefs.GetString("iap_storyTime") == "buyed")
		{
			o_timer.color = c_off;
		}
		
		//tap restore btn - set it to off-color
		if(PlayerPrefs.HasKey("purchasesRestored"))
		{
			o_restore.color = c_off;
		}
	}
}
