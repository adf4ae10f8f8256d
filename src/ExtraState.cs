using UnityEngine;

/// <summary>
/// One extra of the game: its icon and fill, its colour, its load and "loading" or "onBoard".
/// </summary>
public class ExtraState
{
	public GameObject go_extra;
	public GameObject go_fill;
	public PieceColour o_color;
	public int i_load = 0;
	public string s_state = "loading";
	
	public ExtraState(PieceColour ao_color)
	{
		o_color = ao_color;
	}
}
