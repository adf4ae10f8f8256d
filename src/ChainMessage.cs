using UnityEngine;
using System.Collections;

/// <summary>
/// One reusable pop-up label per instance. It is created on first use, then hidden and reactivated
/// instead of being destroyed.
/// </summary>
public class ChainMessage : MonoBehaviour {

	//reference to the only instance of this class that can ever exist
	static ChainMessage o_instance;
	
	//prefab to load in and use as a Label to display chain message
	public GameObject go_labelPrefab;
	
	//internal references to go, transform and label component
	GameObject go_label;
	Transform t_label;
	UILabel o_label;
	
	//varaibles to fade out and change color, as well as where to pop out from (piece)
	float f_alpha;
	Color c_color;

	//use this for reference from other classes - its easier
	public static ChainMessage Instance
	{
	    get { return o_instance; }
	}
	
	//store the object as an instance of above
	void Awake()
	{
		o_instance = this;
	}

	//set up the message for the piece with right color and text on it
	public void DisplayMessage(Hashtable ah_hash)
	{
		//fully visible as default
		f_alpha = 1.0f;
		
		//first time, we must instantiate the label
		if(go_label == null)
		{
			go_label = (GameObject)Object.Instantiate(go_labelPrefab);
			t_label = go_label.transform;
			
			//make sure we put it in the scene hierarchy under this object (in case we are instatiating ourselves)
			t_label.parent = this.transform;
			
			//scale it bigger (so its a cool pop out effect) and get the actual UILabel component
			t_label.localScale = Vector3.one*3.0f;
			o_label = go_label.GetComponent<UILabel>();
		}
		//otherwise just reactivate the label, little bit faster
		else
		{
			go_label.SetActive(true);
		}
		
		//scale it big (basically always)
		t_label.localScale = Vector3.one*3.0f;
		
		//set the position from the hashtable (what piece it was matched/chained at)
		//make sure the X position is never above 0
		Vector3 v_loc = (Vector3)ah_hash["position"];
		// Clamped so the label never sits to the right of x = 0.
		v_loc.x = Mathf.Min(v_loc.x,0.0f);
		
		//position it on top of the piece (bit onto the screen)
		t_label.position = v_loc - new Vector3(0,0,2.0f);
		
		//string to contain label text and multiplier (even if its 2x)
		int iMulti = (int)ah_hash["multi"];
		string sLabel = "chain";
		
		//below 7, each multiplier has its own label ("double","triple" etc.)
		if(iMulti < 7)
		{
			// Keys run from "chainText.2" to "chainText.6" for multipliers below 7.
			sLabel = Global.o_dictionary.GetWord("chainText." + iMulti);
		}
		//from 7 and up we just show "many" + a random number between 0-3 (1 of 4 labels to randomize it a bit)
		else
		{
			// Random.Range with ints excludes the upper bound, so this picks version0 to version3.
			sLabel = Global.o_dictionary.GetWord("chainText.many.version" + Random.Range(0,4));
		}
		
		//set the text on the label to this string
		o_label.text = sLabel.ToUpper();
		
		//set the color af the text
		c_color = HighScores.Instance.TextColor((PieceColour)(int)ah_hash["color"]);
		
		o_label.color = c_color;
		
		//start scaling it bigger and fade out over time (and stop when its completely gone)
		CancelInvoke("Actor");
		InvokeRepeating("Actor",0.03f,0.03f);
	}
	
	//called several time per second to update label size, color and visibility
	void Actor()
	{
		//scale it up gradually
		float f_scale = t_label.localScale.x;
		
		t_label.localScale = Vector3.one * (f_scale + 0.045f);
		
		//fade out over time 
		f_alpha -= 0.0225f;
		
		//set the right alpha value
		c_color.a = ((f_alpha*2.0f)>1.0f)?1.0f:(f_alpha*2.0f);

		//set the actual color again
		o_label.color = c_color;
		
		//when we reach 0 alpha, stop scaling and disable label so it can be reused in the future
		if(f_alpha <= 0.0f)
		{
			CancelInvoke("Actor");
			go_label.SetActive(false);
		}
	}
}
