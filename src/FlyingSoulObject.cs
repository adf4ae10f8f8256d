using UnityEngine;

/// <summary>
/// A soul on its way from a cleared piece to the extra of its colour.
/// </summary>
public class FlyingSoulObject
{
	public float f_speed;
	public Vector3 v_destination;
	public int i_loadValue;
	public PieceColour o_color;
	public GameObject go_soul;
}
