/*
 * Shows the trophy room: six trophies keyed "trophy_01" to "trophy_06" in PlayerPrefs are hidden
 * when "locked" and counted otherwise. Actor runs every 0.03 s as a state machine: a 0.75 s delay,
 * then the glow fades in over about a second. In the "normal" room state with no trophies it fades
 * the glow out and shows a message. In any other room state it reveals and saves the trophy for
 * Global.i_currLocation (1 to 6), fades it in with FadeNewTrophy, then updates the count.
 */
using UnityEngine;

public class TrophyHandler : MonoBehaviour 
{
	public GameObject[] go_trophies;
	
	public GameObject go_messageBG;
	public GameObject go_messageLabel;
	
	float f_trophyAlpha = 0f;
	
	public UILabel 		o_collected;
	
	int i_acquired = 0;
	
	public GameObject go_glow;
	Material m_glow;
	Color c_glow;
	
	float f_alpha = 0f;
	
	string s_state;
	
	private float f_timer;
	
	string key;
	
	void OnEnable()
	{
		s_state = "none";
		
		i_acquired = 0;
		
		m_glow = go_glow.renderer.material;
		c_glow = m_glow.GetColor("_Color");
		c_glow.a = 0f;
		m_glow.SetColor("_Color", c_glow);

		for(int i=1; i<7; i++)
		{
			key = "trophy_"+i.ToString("00");
			if(PlayerPrefs.GetString(key) == "locked")
			{
				go_trophies[i-1].SetActive(false);
			}
			else
			{
				i_acquired++;
			}
		}

		if(Global.s_trophyRoomState == "normal")
		{
			if(i_acquired > 0)
			{
				// With trophies already owned, the empty-room message is removed and no animation
				// runs.
				Destroy(go_messageBG);
				Destroy(go_messageLabel);
				
			}
			else
			{
				go_messageBG.SetActive(false);
				go_messageLabel.SetActive(false);
				f_timer = 0;
				s_state = "delay";
				InvokeRepeating("Actor",0.03f,0.03f);
			}
		}
		else
		{
			Destroy(go_messageBG);
			Destroy(go_messageLabel);
			f_timer = 0.0f;
			s_state = "delay";
			InvokeRepeating("Actor",0.03f,0.03f);
		}

		o_collected.text = "COLLECTED: "+i_acquired+"/6";
	}
	
	void Actor()
	{
		switch(s_state)
		{
		case "delay":
			
			f_timer += 0.03f;
			
			if(f_timer >= 0.75f)
			{
				f_timer = 0;
				s_state = "fadeGlow";
			}
			break;
			
		case "fadeGlow":
			
			f_timer += 0.03f;
			c_glow.a = f_timer;
			m_glow.SetColor("_Color", c_glow);
						
			if(f_timer >= 1f)
			{
				f_timer = 0;
				if(Global.s_trophyRoomState == "normal")
				{
					s_state = "messageDelay";
				}
				else
				{
					// The trophy index is the location minus one; its tint starts transparent.
					go_trophies[Global.i_currLocation-1].SetActive(true);
					go_trophies[Global.i_currLocation-1].renderer.material.SetColor("_TintColor", new Color(0.5f,0.5f,0.5f,0f));
					
					f_trophyAlpha = 0f;
					InvokeRepeating("FadeNewTrophy",0.03f,0.03f);
					
					key = "trophy_"+Global.i_currLocation.ToString("00");
					PlayerPrefs.SetString(key,"unlocked");
					s_state = "newTrophyIn";
				}
			}
			break;
			
		case "messageDelay":
			
			f_timer += 0.03f;
			
			c_glow.a = 1-f_timer;
			m_glow.SetColor("_Color", c_glow);	
			
			if(f_timer >= 1f)
			{
				c_glow.a = 0;
				
				m_glow.SetColor("_Color", c_glow);	
				CancelInvoke("Actor");
				
				go_messageBG.SetActive(true);
				go_messageLabel.SetActive(true);
			}
			break;
			
		case "newTrophyIn":
			f_timer += 0.03f;
			
			if(f_timer >= 1.0f)
			{
				CancelInvoke("Actor");
				
				i_acquired ++;

				o_collected.text = "COLLECTED: "+i_acquired+"/6";
				
				// After the sixth location's trophy, GameMenu runs ShowTrophiesCollectedDelay.
				if(Global.i_currLocation == 6)
				{
					GameMenu.Instance.StartCoroutine("ShowTrophiesCollectedDelay");
				}
			}
			break;
		}
	}

	
	/// <summary>
	/// Raises the tint alpha by 0.03 per tick until it reaches 0.5, about 17 ticks, then sets
	/// exactly 0.5 and stops.
	/// </summary>
	void FadeNewTrophy()
	{
		f_trophyAlpha += 0.03f;
		
		go_trophies[Global.i_currLocation-1].renderer.material.SetColor("_TintColor", new Color(0.5f,0.5f,0.5f,f_trophyAlpha));

		if(f_trophyAlpha >= 0.5f)
		{
			go_trophies[Global.i_currLocation-1].renderer.material.SetColor("_TintColor", new Color(0.5f,0.5f,0.5f,0.5f));
			
			CancelInvoke("FadeNewTrophy");
		}
	}
	
	void OnDisable()
	{
		s_state = "none";
		
		CancelInvoke("Actor");
	}
	
	void OnGUI()
	{
		
		// Developer button that shows all six trophies.
		if(Global.b_devTools)
		{
			if(GUI.Button(new Rect(10,10,80,80),"Unhide all"))
			{
				for(int i=0; i<6; i++)
				{
					go_trophies[i].SetActive(true);
				}
			}
		}
	}
}
