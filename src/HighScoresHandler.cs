using UnityEngine;

/// <summary>
/// Holds the high score dialog's scene references, one panel and one grid per game mode; s_state
/// starts as "none".
/// </summary>
public class HighScoresHandler : MonoBehaviour {

	//which state the dialog is in at any given time
	string s_state = "none";
	
	//title label, pleasewait label, whihc panels there should be and what arrow buttons to use
	public UILabel o_title;
	public UILabel o_pleaseWait;
	public GameObject go_storyPanel;
	public GameObject go_arcadePanel;
	public GameObject go_voodooPanel;
	public GameObject go_btnLeft;
	public GameObject go_btnRight;
	
	//entry prefab, contains all sorts of components to display various information
	public GameObject go_entryPrefab;
	
	//the three grid objects - one for each game mode
	public GameObject go_storyGrid;
	public GameObject go_arcadeGrid;
	public GameObject go_voodooGrid;
}
