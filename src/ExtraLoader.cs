using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The three extras of a game and how far each is loaded; built from Global.l_extras, where extra id N
/// is piece colour N-1.
/// </summary>
public class ExtraLoader
{
	//one state per extra, in the order of Global.l_extras
	public List<ExtraState> l_states = new List<ExtraState>();
	
	//souls it takes to fill an extra
	public int i_fullLoad = 15;
	
	public ExtraLoader()
	{
		for(int i = 0; i < Global.l_extras.Count; i++)
		{
			l_states.Add(new ExtraState((PieceColour)(Global.l_extras[i]-1)));
		}
	}
	
	ExtraState GetState(PieceColour ao_color)
	{
		for(int i = 0; i < l_states.Count; i++)
		{
			if(l_states[i].o_color == ao_color)
			{
				return l_states[i];
			}
		}
		
		return null;
	}
	
	//world position of the loading extra of that colour, zero if none is loading
	public Vector3 GetExtraPosition(PieceColour ao_color)
	{
		ExtraState o_state = GetState(ao_color);
		
		if(o_state == null || o_state.s_state != "loading" || o_state.go_extra == null)
		{
			return Vector3.zero;
		}
		
		return o_state.go_extra.transform.position;
	}
	
	//adds to the load of that colour's extra: "loading", "full" on the call that fills it, then "onBoard"; "none" without such an extra
	public string Load(PieceColour ao_color, int ai_value)
	{
		ExtraState o_state = GetState(ao_color);
		
		if(o_state == null)
		{
			return "none";
		}
		
		if(o_state.s_state == "loading")
		{
			o_state.i_load = Mathf.Min(o_state.i_load + ai_value, i_fullLoad);
			ShowLoad(o_state);
			
			if(o_state.i_load == i_fullLoad)
			{
				o_state.s_state = "onBoard";
				return "full";
			}
		}
		
		return o_state.s_state;
	}
	
	//the extra was used: empty and loading again
	public void ExtraUsed(PieceColour ao_color)
	{
		ExtraState o_state = GetState(ao_color);
		
		if(o_state != null)
		{
			o_state.i_load = 0;
			o_state.s_state = "loading";
			ShowLoad(o_state);
		}
	}
	
	public void Erase()
	{
		l_states.Clear();
	}
	
	//the fill shows the load, cutoff 1 empty to 0 full
	void ShowLoad(ExtraState ao_state)
	{
		if(ao_state.go_fill != null)
		{
			ao_state.go_fill.renderer.material.SetFloat("_Cutoff", 1.0f - (float)ao_state.i_load/i_fullLoad);
		}
	}
}
