/// <summary>
/// A piece on the board: its script, its colour (an extra piece keeps the colour of its animal), and
/// whether it is the story map piece, marked for removal or the one the player moved.
/// </summary>
public class PlayingPiece
{
	public PieceScript pieceScript;
	public PieceColour Type;
	public bool IsSpecial;
	public bool Selected;
	public bool Active;
	
	public PlayingPiece(PieceScript ao_script, PieceColour ao_type)
	{
		pieceScript = ao_script;
		Type = ao_type;
	}
}
