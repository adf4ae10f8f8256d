using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One panel found under the manager, keyed by the number in the first two characters of its name.
/// </summary>
internal class ChildPanel
{
	public string s_name;
	public int i_ID;
	public GameObject go_root;
	
	public ChildPanel(string name, int ID, GameObject root)
	{
		s_name = name;
		i_ID = ID;
		go_root = root;
	}
}
public class UIPanelManager : MonoBehaviour 
{
	List<ChildPanel> l_panels;
	int i_activeID = -1;
	
	// the duration when active panel is bringing out and dismiss will be dismissed
	public float f_dismissDelay = 0.5f;
	
	void Awake()
	{
		l_panels = new List<ChildPanel>();
		foreach(Transform t_child in transform)
		{
			if(t_child.GetComponent<UIPanel>() != null)
			{
				// Panel names must start with two digits, e.g. "09Calendar" gives ID 9; a name
				// without them throws here in Awake.
				ChildPanel o_panel = new ChildPanel(t_child.gameObject.name, Convert.ToInt16(t_child.gameObject.name.Substring(0,2)), t_child.gameObject);
				l_panels.Add(o_panel);
			}
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		for(int i = 0; i < l_panels.Count; ++i)
		{
			l_panels[i].go_root.SetActive(false);	
		}
	}
	
	// Key/mouse input bringin process
	public void BringIn(int ID)
	{
		// when moving out from then 'select calendar day titan'
		// the active hub and sub hub need to be dismissed first
		if(i_activeID == 9 && (ID == 10 || ID == 17))
		{
			// The active ID is set before the early coroutine, so the check below sees no
			// change and skips a second bring-in.
			i_activeID = ID;
			StartCoroutine("DismissDelay", 0f);
		}
		else if((i_activeID == 10 || i_activeID == 17) &&
				ID == 9)	// when moving in to 'select calendar day titan'
		{
			// iterate thru' active sub hub and dismiss
			for(int i = 0; i < l_panels.Count; ++i)
			{
				if(l_panels[i].i_ID == i_activeID && l_panels[i].go_root.activeSelf)
				{
					l_panels[i].go_root.SendMessage("Dismiss");
				}
			}
		}
		
		// Bringing in the panel that is already active does nothing.
		if(i_activeID != ID)
		{
			// iterate thru' active panel and dismiss
			for(int i = 0; i < l_panels.Count; ++i)
			{
				if(l_panels[i].i_ID == i_activeID && l_panels[i].go_root.activeSelf)
				{
					l_panels[i].go_root.SendMessage("Dismiss");
				}
			}
			
			if(i_activeID == 10 || i_activeID == 17)	// when moving from hub
			{
				if(ID == 7)		// especially if it is bringing in calendar
				{
					// check if 'select calendar day titan' is not dismissed when dev moves out from it
					for(int i = 0; i < l_panels.Count; ++i)
					{
						if(l_panels[i].i_ID == 9 && l_panels[i].go_root.activeSelf)
						{
							l_panels[i].go_root.SendMessage("Dismiss");
						}
					}
				}
			}
			
			i_activeID = ID;
			// The new panel appears only after the old one has had f_dismissDelay seconds to slide
			// out.
			StartCoroutine("DismissDelay", f_dismissDelay);
			
		}
	}
	
	IEnumerator DismissDelay(float af_delay)
	{
		yield return new WaitForSeconds(af_delay);
		
		// iterate thru' active panel and bring in
		for(int i = 0; i < l_panels.Count; ++i)
		{
			if(l_panels[i].i_ID == i_activeID)
			{
				l_panels[i].go_root.SetActive(true);
			}
		}
	}
	
	// Script callback bring in process
	public void BringInImmediate(int ID)	
	{
		if(i_activeID != ID)
		{
			// iterate thru' active panel and bring out immediately
			for(int i = 0; i < l_panels.Count; ++i)
			{
				if(l_panels[i].i_ID == i_activeID)
				{
					l_panels[i].go_root.SetActive(false);
				}
			}
			
			i_activeID = ID;
			
			// iterate thru' new active panel and bring in immediately
			for(int i = 0; i < l_panels.Count; ++i)
			{
				if(l_panels[i].i_ID == i_activeID)
				{
					l_panels[i].go_root.SetActive(true);
				}
			}
		}
	}
	
	// Key/mouse input bring out process
	public void Dismiss()	
	{
		for(int i = 0; i < l_panels.Count; ++i)
		{
			if(l_panels[i].i_ID == i_activeID)
			{
				l_panels[i].go_root.SendMessage("Dismiss");
			}
		}
		
		// -1 matches no panel, so a later BringIn has nothing to dismiss.
		i_activeID = -1;
	}
	
	// Script callback bring out process
	public void DismissImmediate()
	{
		for(int i = 0; i < l_panels.Count; ++i)
		{
			if(l_panels[i].i_ID == i_activeID)
			{
				l_panels[i].go_root.SetActive(false);
			}
		}
		
		i_activeID = -1;
	}
	
	public void DismissAll()
	{
		for(int i = 0; i < l_panels.Count; ++i)
		{
			if(l_panels[i].go_root.activeSelf)
			{
				l_panels[i].go_root.SendMessage("Dismiss");
			}
		}
		
		i_activeID = -1;
	}
}
