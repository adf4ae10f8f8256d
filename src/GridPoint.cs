using UnityEngine;

/// <summary>
/// A cell of the board: x is the column, y the row counted from the top.
/// </summary>
public class GridPoint
{
	public int x;
	public int y;
	
	public GridPoint()
	{
	}
	
	public GridPoint(int ai_x, int ai_y)
	{
		x = ai_x;
		y = ai_y;
	}
	
	//grid distance, so side by side gives 1
	public static int operator -(GridPoint ao_a, GridPoint ao_b)
	{
		return Mathf.Abs(ao_a.x-ao_b.x) + Mathf.Abs(ao_a.y-ao_b.y);
	}
	
	//the cell moved by a step, as a vector
	public static Vector2 operator +(GridPoint ao_point, Vector2 av_step)
	{
		return new Vector2(ao_point.x + av_step.x, ao_point.y + av_step.y);
	}
}
