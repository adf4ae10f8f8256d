using UnityEngine;

/// <summary>
/// A tile of the map puzzle: keeps its number and answers the puzzle when it is hit.
/// </summary>
public class MapPiece : MonoBehaviour
{
	int i_num;
	
	void SetNum(int ai_num)
	{
		i_num = ai_num;
	}
	
	void ItemClicked()
	{
		Puzzle.Instance.IwasClicked(i_num);
	}
}
