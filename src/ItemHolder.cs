using UnityEngine;

/// <summary>
/// A cell of the map puzzle: which tile it holds (i_num, its place when solved), or that it is empty,
/// and how the tile moves.
/// </summary>
public class ItemHolder
{
	public int i_num;
	public bool b_isEmpty = false;
	public GameObject go_item;
	public Transform t_itemTransform;
	
	//direction and distance of a move, where it began and whether it goes on to the empty cell
	public Vector2 v_dir;
	public Vector2 v_moved;
	public Vector3 v_prevPos;
	public bool b_forward = false;
	
	public ItemHolder(int ai_num)
	{
		i_num = ai_num;
	}
	
	//the same tile, with fresh move values
	public ItemHolder Clone()
	{
		ItemHolder o_item = new ItemHolder(i_num);
		
		o_item.b_isEmpty = b_isEmpty;
		o_item.go_item = go_item;
		o_item.t_itemTransform = t_itemTransform;
		
		return o_item;
	}
	
	//the move is over
	public void Arrived()
	{
		v_dir = Vector2.zero;
		v_moved = Vector2.zero;
		b_forward = false;
	}
}
