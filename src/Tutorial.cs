/*
 * Queues tutorial pages by TutorialType and shows them one at a time over a darkened,
 * click-blocking screen while the board and high scores are paused. AddTutorial, called directly
 * or through AddExtraTutorial, appends a page only if its PlayerPrefs flag is 1 and the page is
 * not already queued. The first page starts a repeating Actor call that fades the plane in, and
 * then DisplayTutorial shows the head of the list. BtnContinue hides the widgets, and
 * TutorialCompleted drops the head, then either shows the next page at once or fades out and
 * unpauses. The string s_state ("idle", "fadeIn", "displaying", "fadeOut") is shared by these
 * steps and decides what each one does.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tutorial : MonoBehaviour 
{	
	
	string s_state;
	static Tutorial o_instance;
	public static Tutorial Instance
	{
		get
		{
			return o_instance;
		}
	}
	
	/// <summary>
	/// scratch PlayerPrefs key, rebuilt before each read or write
	/// </summary>
	string key;
	/// <summary>
	/// pending pages, each type at most once; the head is the page on screen
	/// </summary>
	List<TutorialType> l_tutorials;
	
	// titles
	public GameObject go_titles;
	public UILabel o_title2;
	
	// fadeplane
	public GameObject go_fadePlane;
	Material m_fadePlane;
	float f_alpha; // opacity value for fadeplane
	
	// buttons
	public GameObject go_btnContinue;
	
	// backgrounds
	public GameObject[] go_backgrounds;
	
	// labels
	public GameObject[] go_labels;
	
	// dummy button to stop user from clicking while tutorial is showing
	public GameObject go_dummyBtn;
	
	// extra
	public GameObject go_extra;
	public GameObject go_extraBG;
	public Texture[] t_extras;
	
	// check box 'don't show again'
	public GameObject go_dontShow;
	public UICheckbox o_dontShow;
	
	/// <summary>
	/// id of the common extra from the latest AddExtraTutorial call, read when its page is shown to
	/// pick t_extras[id - 1]
	/// </summary>
	int i_extraType;
	
	void Awake()
	{
		o_instance = this;	
	}
	
	// Use this for initialization
	void Start () 
	{
		s_state = "idle";
		
		Global.b_tutorialDisplayed = false;
		
		l_tutorials = new List<TutorialType>();
		
		m_fadePlane = go_fadePlane.renderer.material;
		f_alpha = 0;
		m_fadePlane.SetColor("_Color", new Color(0, 0, 0, f_alpha));	// reduce opacity
        go_fadePlane.SetActive(false);
		go_dummyBtn.SetActive(false);
		
		HideStuff();
		
		// check if this is first time playing game
		key = "firstTimeTutorial";
		// the key is missing only until this first write, so later starts keep the per-type flags
		// as the player left them
		if(!PlayerPrefs.HasKey(key))
		{
			PlayerPrefs.SetInt(key, 0);
			EnableTutorial(true);
		}
	}
	
	public void EnableTutorial(bool ab_value)
	{
		// MoveHint is the last type (7), so this writes TutorialEnabled_0 to TutorialEnabled_7,
		// one flag per TutorialType value
		for(int i = 0; i < (int)TutorialType.MoveHint + 1; ++i)
		{
			key = "TutorialEnabled_" + i.ToString();
			PlayerPrefs.SetInt(key, ab_value ? 1 : 0);
		}
	}
	
	// this is because numerous extra pieces can enter the screen same time
	public IEnumerator AddExtraTutorial(int ai_type)
	{
		// ExtraCommon is queued only once, but each call still overwrites i_extraType, so the page
		// shows whichever type was stored last before it is displayed
		yield return new WaitForSeconds(0.25f);
		
		switch(ai_type)
		{
			// id 4 has its own page; every other id uses the common page
			case 4:		// spearman
				AddTutorial(TutorialType.ExtraSpearman);
				break;
			default:	// common
				i_extraType = ai_type;
				AddTutorial(TutorialType.ExtraCommon);
				break;
		}
	}
	
	public void AddTutorial(TutorialType ao_type)
	{
		key = "TutorialEnabled_" + ((int)ao_type).ToString();
		// GetInt returns 0 for a missing key, so a type whose flag was never written is skipped
		if(PlayerPrefs.GetInt(key) == 1)
		{	
			bool found = false;
			for(int i = 0; i < l_tutorials.Count; ++i)
			{
				if(l_tutorials[i] == ao_type)
				{
					found = true;
					break;
				}
			}
			
			if(!found)
			{
				l_tutorials.Add(ao_type);
				
				// Only the first queued page starts the fade; pages added while fading in or
				// displaying just wait in the list, and one added while fading out fades back in.
				if(s_state == "fadeOut")
				{
					s_state = "fadeIn";
				}
				else if(s_state == "idle")
				{
					// the pause is taken here and released only when the fade-out ends in Actor
					Board.GamePaused = true;
					Global.b_tutorialDisplayed = true;
					HighScores.Instance.GamePaused(true);
					
					f_alpha = 0;
					s_state = "fadeIn";
					go_fadePlane.SetActive(true);
					go_dummyBtn.SetActive(true);		// this is big transparent button to stop user from interacting with screen
					// each call raises alpha by 0.03, so reaching 0.7 takes about 24 calls,
					// roughly 0.72 s
					InvokeRepeating("Actor", 0.03f, 0.03f);
				}
			}
		}
	}
	
	void Actor()	// fades in and out background
	{
		switch(s_state)
		{
			case "fadeIn":
				f_alpha += 0.03f;
				m_fadePlane.SetColor("_Color", new Color(0, 0, 0, f_alpha));
				if(f_alpha >= 0.7f)
				{
					// the repeat stops here and restarts only for the fade-out in
					// TutorialCompleted
					CancelInvoke("Actor");
					s_state = "displaying";
					DisplayTutorial();
				}
				break;
			case "fadeOut":
				f_alpha -= 0.03f;
				m_fadePlane.SetColor("_Color", new Color(0, 0, 0, f_alpha));
				if(f_alpha <= 0)
				{
					CancelInvoke("Actor");
					s_state = "idle";
					
					go_fadePlane.SetActive(false);
					go_dummyBtn.SetActive(false);
					// undoes the pause that AddTutorial set when it left idle
					Board.GamePaused = false;
					Global.b_tutorialDisplayed = false;
					HighScores.Instance.GamePaused(false);
				}
				break;
		}
	}
	
	void DisplayTutorial()
	{
		go_dontShow.SetActive(true);
		// the box is reset for every page, so ticking it affects only the page it was ticked on
		o_dontShow.isChecked = false;
		
		switch(l_tutorials[0])
		{
			case TutorialType.ModeStory:
				go_titles.SetActive(true);
				o_title2.text = "STORY MODE";
				go_backgrounds[0].SetActive(true);
				go_labels[0].GetComponent<UILabel>().text = Global.o_dictionary.GetWord("tutorial.storyMode").ToUpper();
				go_labels[0].SetActive(true);
				break;
			case TutorialType.ModeArcade:
				go_titles.SetActive(true);
				o_title2.text = "ARCADE MODE";
				go_backgrounds[0].SetActive(true);
				go_labels[0].GetComponent<UILabel>().text = Global.o_dictionary.GetWord("tutorial.arcadeMode").ToUpper();
				go_labels[0].SetActive(true);
				break;
			case TutorialType.ModeVoodoo:
				go_titles.SetActive(true);
				o_title2.text = "VOODOO MODE";
				go_backgrounds[0].SetActive(true);
				go_labels[0].GetComponent<UILabel>().text = Global.o_dictionary.GetWord("tutorial.voodooMode").ToUpper();
				go_labels[0].SetActive(true);
				break;
			case TutorialType.ExtraLoading:
				go_titles.SetActive(true);
				o_title2.text = "LOADING EXTRAS";
				go_backgrounds[0].SetActive(true);
				go_labels[0].GetComponent<UILabel>().text = Global.o_dictionary.GetWord("tutorial.extraLoading").ToUpper();
				go_labels[0].SetActive(true);
				break;
			case TutorialType.Puzzle:
				// the puzzle stays paused and its GUI dismissed until TutorialCompleted restores
				// them for this page
				Puzzle.Instance.PausePuzzle(true);
				GameMenu.Instance.DismissGUI();
				go_titles.SetActive(true);
				o_title2.text = "PUZZLE";
				go_backgrounds[0].SetActive(true);
				go_labels[0].GetComponent<UILabel>().text = Global.o_dictionary.GetWord("tutorial.puzzle").ToUpper();
				go_labels[0].SetActive(true);
				break;
			case TutorialType.ExtraSpearman:
				go_titles.SetActive(true);
				o_title2.text = "THE SPEARMAN EXTRA";
				go_extraBG.SetActive(true);
				// index 3 matches extra id 4 under the id - 1 mapping used by the common page
				go_extra.renderer.material.SetTexture("_MainTex", t_extras[3]);		// spearman
				go_extra.SetActive(true);
				go_extra.SendMessage("FlashFadePlane");
				go_backgrounds[0].SetActive(true);
				go_labels[1].GetComponent<UILabel>().text = Global.o_dictionary.GetWord("tutorial.extra.spearman").ToUpper();
				go_labels[1].SetActive(true);
				break;
			case TutorialType.ExtraCommon:
				go_titles.SetActive(true);
				o_title2.text = "ANIMAL EXTRAS";
				go_extraBG.SetActive(true);
				go_extra.renderer.material.SetTexture("_MainTex", t_extras[i_extraType - 1]);
				go_extra.SetActive(true);
				go_extra.SendMessage("FlashFadePlane");
				go_backgrounds[0].SetActive(true);
				go_labels[1].GetComponent<UILabel>().text = Global.o_dictionary.GetWord("tutorial.extraCommon").ToUpper();
				go_labels[1].SetActive(true);
				break;
			case TutorialType.MoveHint:
				go_titles.SetActive(true);
				o_title2.text = "HINT";
				go_backgrounds[0].SetActive(true);
				go_labels[0].GetComponent<UILabel>().text = Global.o_dictionary.GetWord("tutorial.hint").ToUpper();
				go_labels[0].SetActive(true);
				break;
		}
		
		// the continue button appears only 2 s after each page is shown
		StartCoroutine("DisplayContinueButton");
	}
	
	IEnumerator DisplayContinueButton()
	{
		yield return new WaitForSeconds(2f);
		
		go_btnContinue.SetActive(true);
	}
	
	void TutorialCompleted()
	{
		// this must run before RemoveAt, since the key comes from the head of the list
		if(o_dontShow.isChecked)
		{
			key = "TutorialEnabled_" + ((int)l_tutorials[0]).ToString();
			PlayerPrefs.SetInt(key, 0);
		}
		
		if(l_tutorials[0] == TutorialType.Puzzle)
		{
			GameMenu.Instance.ChangeGUI("puzzle");
			Puzzle.Instance.PausePuzzle(false);
		}
		
		l_tutorials.RemoveAt(0);
		
		if(l_tutorials.Count > 0)
		{
			// the next page replaces the current one with no fade, and the plane stays dark
			DisplayTutorial();
		}
		else
		{
			s_state = "fadeOut";
			// Actor lowers alpha by 0.03 per call and unpauses everything once it reaches 0
			InvokeRepeating("Actor", 0.03f, 0.03f);
		}
	}
	
	void BtnContinue()
	{
		// hiding first gives the next page a blank start and keeps the continue button hidden
		// until its own 2 s delay
		HideStuff();
		TutorialCompleted();
	}
	
	void HideStuff()
	{
		go_titles.SetActive(false);
		go_btnContinue.SetActive(false);
		go_extra.SetActive(false);
		go_extraBG.SetActive(false);
		for(int i = 0; i < 1; ++i)
		{
			go_backgrounds[i].SetActive(false);
		}
		for(int i = 0; i < 2; ++i)
		{
			go_labels[i].SetActive(false);
		}
		go_dontShow.SetActive(false);
	}
}
