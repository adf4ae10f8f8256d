using UnityEngine;

/// <summary>
/// Turns cells into world positions and back; the board's object stands at the centre of cell (0,0)
/// and rows go down by one step each.
/// </summary>
public class GridPositions
{
	//world centre of a cell
	public static Vector2 GetVector(int ai_x, int ai_y)
	{
		Vector3 v_origin = Board.Instance.transform.position;
		
		return new Vector2(v_origin.x + ai_x*Board.step, v_origin.y - ai_y*Board.step);
	}
	
	//the cell under a world point, x = -1 outside the board
	public static GridPoint GetGridPosition(Vector2 av_position)
	{
		Vector3 v_origin = Board.Instance.transform.position;
		
		GridPoint o_point = new GridPoint(Mathf.RoundToInt((av_position.x-v_origin.x)/Board.step), Mathf.RoundToInt((v_origin.y-av_position.y)/Board.step));
		
		if(o_point.x < 0 || o_point.y < 0 || o_point.x >= Global.i_columns || o_point.y >= Global.i_rows || Board.gdesc[o_point.x,o_point.y] == (int)TileType.NoTile)
		{
			o_point.x = -1;
			o_point.y = -1;
		}
		
		return o_point;
	}
}
