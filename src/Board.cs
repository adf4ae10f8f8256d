using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The match-3 board: builds the pieces from Resources/board.txt, turns touches into taps and swipes
/// on the pieces, clears the lines they make, drops new pieces in and runs the level's clock.
/// Cells are (column, row), row 0 at the top.
/// </summary>
public class Board : MonoBehaviour
{
	//the seven piece prefabs (index = colour), the story map piece and the camera for touches
	public GameObject[] go_piecePrefabs;
	public GameObject go_specialPrefab;
	public GameObject go_mainCamera;
	
	//seconds of a level, seconds without a move before the hint, points of a piece (times the chain)
	public float f_levelTime = 90.0f;
	public float f_hintDelay = 5.0f;
	public int i_pieceScore = 100;
	
	//reference to the only instance of this class that can ever exist
	static Board o_instance;
	
	public static Board Instance
	{
		get { return o_instance; }
	}
	
	public static bool GamePaused;
	public static bool PlayerCanMove;
	public static bool SpearmanUsed;
	public static PlayingPiece[,] PlayingPieces;
	
	//TileType of each cell, -1 no tile
	public static int[,] gdesc;
	public static GridPoint ActivePiece = new GridPoint(-1, -1);
	
	//size of a cell in the world
	public static float step;
	
	//clock of the level, and its value a frame ago
	public float RemainingTime;
	public float PrevRemainingTime;
	
	//"none" or "play", round of lines in a row, and whether the map piece reached the bottom
	string s_state = "none";
	int i_chain;
	bool b_mapDown;
	bool b_extraLoaded;
	
	//move hint
	float f_hintTimer;
	List<PlayingPiece> l_hinted = new List<PlayingPiece>();
	
	//extras that are full and wait for their piece
	List<PieceColour> l_fullExtras = new List<PieceColour>();
	
	//new pieces drop a frame later, once their Start has run
	List<GridPoint> l_drops = new List<GridPoint>();
	
	//the piece under the finger, where the touch began and whether it became a swipe
	PieceScript o_touched;
	Vector3 v_touchDown;
	bool b_swiped;
	
	void Awake()
	{
		o_instance = this;
	}
	
	public void CreateBoard()
	{
		ClearBoard();
		
		//the layout: rows of TileType digits
		string[] s_rows = ((TextAsset)Resources.Load("board")).text.Trim().Split('\n');
		
		Global.i_rows = s_rows.Length;
		Global.i_columns = s_rows[0].Trim().Length;
		gdesc = new int[Global.i_columns, Global.i_rows];
		PlayingPieces = new PlayingPiece[Global.i_columns, Global.i_rows];
		step = Global.generalScale.x;
		
		for(int y = 0; y < Global.i_rows; y++)
		{
			for(int x = 0; x < Global.i_columns; x++)
			{
				gdesc[x,y] = s_rows[y].Trim()[x] - '0';
			}
		}
		
		//story locations 2..6 have the map piece in the top row
		int i_mapColumn = -1;
		
		if(Global.s_gameMode == "story" && Global.i_currLocation > 1)
		{
			i_mapColumn = Random.Range(0, Global.i_columns);
		}
		
		for(int y = 0; y < Global.i_rows; y++)
		{
			for(int x = 0; x < Global.i_columns; x++)
			{
				if(gdesc[x,y] == (int)TileType.NoTile)
				{
					continue;
				}
				
				if(y == 0 && x == i_mapColumn)
				{
					PlacePiece((int)PieceColour.Special, x, y, GridPositions.GetVector(x, y));
					continue;
				}
				
				//no three in a row at the start
				int i_colour = Random.Range(0, 7);
				
				while(ColourAt(x-1, y) == i_colour && ColourAt(x-2, y) == i_colour || ColourAt(x, y-1) == i_colour && ColourAt(x, y-2) == i_colour)
				{
					i_colour = Random.Range(0, 7);
				}
				
				PlacePiece(i_colour, x, y, GridPositions.GetVector(x, y));
				
				if(gdesc[x,y] >= (int)TileType.TodoStrong && gdesc[x,y] <= (int)TileType.TodoSuperStrong)
				{
					PlayingPieces[x,y].pieceScript.CurrentStrenght = (TileType)gdesc[x,y];
				}
			}
		}
		
		RemainingTime = f_levelTime;
		PrevRemainingTime = f_levelTime;
		i_chain = 0;
		b_mapDown = false;
		b_extraLoaded = false;
		f_hintTimer = 0.0f;
		
		GamePaused = false;
		PlayerCanMove = true;
		SpearmanUsed = false;
		ActivePiece = new GridPoint(-1, -1);
		
		s_state = "play";
	}
	
	public void ClearBoard()
	{
		foreach(Transform t_piece in transform)
		{
			Destroy(t_piece.gameObject);
		}
		
		PlayingPieces = new PlayingPiece[Global.i_columns, Global.i_rows];
		l_drops.Clear();
		l_hinted.Clear();
		l_fullExtras.Clear();
		o_touched = null;
		s_state = "none";
	}
	
	PlayingPiece PlacePiece(int ai_colour, int ai_x, int ai_y, Vector2 av_position)
	{
		GameObject go_piece = (GameObject)Instantiate(ai_colour == (int)PieceColour.Special ? go_specialPrefab : go_piecePrefabs[ai_colour]);
		
		go_piece.transform.parent = transform;
		go_piece.transform.position = new Vector3(av_position.x, av_position.y, 0.0f);
		go_piece.transform.localScale = Global.generalScale;
		
		PieceScript o_script = go_piece.GetComponent<PieceScript>();
		o_script.i_pieceColor = ai_colour;
		
		PlayingPiece o_piece = new PlayingPiece(o_script, (PieceColour)ai_colour);
		
		if(ai_colour == (int)PieceColour.Special)
		{
			o_script.Special = true;
			o_piece.IsSpecial = true;
		}
		
		PlayingPieces[ai_x,ai_y] = o_piece;
		
		return o_piece;
	}
	
	void Update()
	{
		if(s_state != "play" || GamePaused)
		{
			return;
		}
		
		//the clock
		PrevRemainingTime = RemainingTime;
		RemainingTime -= Time.deltaTime;
		
		if(Global.s_gameMode == "arcade")
		{
			Global.f_playTime += Time.deltaTime;
		}
		
		if(RemainingTime <= 0.0f)
		{
			RemainingTime = 0.0f;
			EndLevel();
			return;
		}
		
		//new pieces drop once they have started
		for(int i = l_drops.Count-1; i >= 0; i--)
		{
			PieceScript o_script = PlayingPieces[l_drops[i].x,l_drops[i].y].pieceScript;
			
			if(o_script.MyTransform != null)
			{
				o_script.MoveTo(l_drops[i].x, l_drops[i].y);
				l_drops.RemoveAt(i);
			}
		}
		
		ReadTouches();
		
		if(!PiecesMoving())
		{
			Resolve();
		}
		
		if(s_state == "play")
		{
			Hint();
		}
	}
	
	//one touch: a tap calls Clicked, a drag of more than half a cell calls PieceMoved once
	void ReadTouches()
	{
		if(Input.touchCount != 1)
		{
			return;
		}
		
		foreach(Touch tap in Input.touches)
		{
			Ray o_ray = go_mainCamera.camera.ScreenPointToRay(new Vector3(tap.position.x, tap.position.y, 0));
			
			if(tap.phase == TouchPhase.Began)
			{
				RaycastHit hit;
				
				o_touched = null;
				b_swiped = false;
				v_touchDown = o_ray.origin;
				
				if(Physics.Raycast(o_ray, out hit))
				{
					o_touched = hit.transform.gameObject.GetComponent<PieceScript>();
				}
			}
			else if(o_touched == null)
			{
				continue;
			}
			else if(tap.phase == TouchPhase.Moved || tap.phase == TouchPhase.Stationary)
			{
				Vector3 v_drag = o_ray.origin - v_touchDown;
				
				if(!b_swiped && (Mathf.Abs(v_drag.x) > step/2 || Mathf.Abs(v_drag.y) > step/2))
				{
					b_swiped = true;
					
					if(Mathf.Abs(v_drag.x) > Mathf.Abs(v_drag.y))
					{
						o_touched.PieceMoved(v_drag.x < 0 ? "left" : "right");
					}
					else
					{
						o_touched.PieceMoved(v_drag.y > 0 ? "up" : "down");
					}
				}
			}
			else
			{
				if(!b_swiped)
				{
					o_touched.Clicked();
				}
				
				o_touched = null;
			}
		}
	}
	
	bool PiecesMoving()
	{
		if(l_drops.Count > 0)
		{
			return true;
		}
		
		foreach(PlayingPiece o_piece in PlayingPieces)
		{
			if(o_piece != null && o_piece.pieceScript.Moving)
			{
				return true;
			}
		}
		
		return false;
	}
	
	bool AnySelected()
	{
		foreach(PlayingPiece o_piece in PlayingPieces)
		{
			if(o_piece != null && o_piece.Selected)
			{
				return true;
			}
		}
		
		return false;
	}
	
	//pieces at rest: after a move, or with pieces selected, clear a round of lines
	void Resolve()
	{
		//while the player can move, or the spearman's pieces are not marked yet, there is nothing to clear
		if(!AnySelected() && (PlayerCanMove || SpearmanUsed))
		{
			return;
		}
		
		for(int y = 0; y < Global.i_rows; y++)
		{
			for(int x = 0; x < Global.i_columns; x++)
			{
				CheckTileMatchX(x, y, x, y, false);
				CheckTileMatchY(x, y, x, y, false);
			}
		}
		
		//no more lines: the board is at rest and the player moves again
		if(!AnySelected())
		{
			i_chain = 0;
			PlayerCanMove = true;
			SpearmanUsed = false;
			
			PlaceExtras();
			
			if(b_mapDown)
			{
				EndLevel();
			}
			return;
		}
		
		i_chain++;
		
		//the spearman's pieces go now, later rounds clear as lines
		SpearmanUsed = false;
		
		RemoveSelected();
		FillBoard();
	}
	
	void RemoveSelected()
	{
		//extra pieces fire first, and their neighbours join the removal
		bool b_fired = true;
		
		while(b_fired)
		{
			b_fired = false;
			
			for(int y = 0; y < Global.i_rows; y++)
			{
				for(int x = 0; x < Global.i_columns; x++)
				{
					if(PlayingPieces[x,y] != null && PlayingPieces[x,y].Selected && PlayingPieces[x,y].pieceScript.ExtraPiece)
					{
						PlayingPieces[x,y].pieceScript.CheckExtra(new GridPoint(x, y));
						b_fired = true;
					}
				}
			}
		}
		
		bool b_chainShown = false;
		
		for(int y = 0; y < Global.i_rows; y++)
		{
			for(int x = 0; x < Global.i_columns; x++)
			{
				PlayingPiece o_piece = PlayingPieces[x,y];
				
				if(o_piece == null || !o_piece.Selected)
				{
					continue;
				}
				
				o_piece.Selected = false;
				
				//a locked piece loses one strength instead
				if(Locked(o_piece))
				{
					o_piece.pieceScript.CurrentStrenght = (TileType)((int)o_piece.pieceScript.currentStrenght-1);
					BreakLockSound.Instance.PlaySound();
					continue;
				}
				
				Vector3 v_position = o_piece.pieceScript.transform.position;
				
				Global.f_currScore += i_pieceScore*i_chain;
				
				if(Global.s_gameMode == "voodoo")
				{
					Global.i_voodooPieces++;
				}
				
				//an extra piece sends no soul
				if(o_piece.pieceScript.extraColor == -1)
				{
					LoadExtra(o_piece.Type, v_position);
				}
				
				//from the second round on, the chain shows once a round
				if(i_chain > 1 && !b_chainShown)
				{
					Hashtable h_chain = new Hashtable();
					h_chain.Add("position", v_position);
					h_chain.Add("multi", i_chain);
					h_chain.Add("color", (int)o_piece.Type);
					ChainMessage.Instance.DisplayMessage(h_chain);
					b_chainShown = true;
				}
				
				o_piece.pieceScript.Die();
				PlayingPieces[x,y] = null;
			}
		}
	}
	
	//the soul flies to the extra of the piece's colour and loads it
	void LoadExtra(PieceColour ao_colour, Vector3 av_position)
	{
		Hashtable h_soul = new Hashtable();
		h_soul.Add("color", (int)ao_colour);
		h_soul.Add("value", 1);
		h_soul.Add("position", av_position);
		ExtraHandler.Instance.LoadExtra(h_soul);
		
		string s_load = Global.o_extraLoader.Load(ao_colour, 1);
		
		if(s_load == "none")
		{
			return;
		}
		
		//the first load of a game tells how extras load
		if(!b_extraLoaded)
		{
			b_extraLoaded = true;
			Tutorial.Instance.AddTutorial(TutorialType.ExtraLoading);
		}
		
		if(s_load == "full")
		{
			l_fullExtras.Add(ao_colour);
		}
	}
	
	//pieces fall into the gaps, new ones drop in from above
	void FillBoard()
	{
		for(int x = 0; x < Global.i_columns; x++)
		{
			//cells of the column from the bottom up, and the pieces left in it with their rows
			List<int> l_cells = new List<int>();
			List<PlayingPiece> l_pieces = new List<PlayingPiece>();
			List<int> l_rows = new List<int>();
			
			for(int y = Global.i_rows-1; y >= 0; y--)
			{
				if(gdesc[x,y] != (int)TileType.NoTile)
				{
					l_cells.Add(y);
					
					if(PlayingPieces[x,y] != null)
					{
						l_pieces.Add(PlayingPieces[x,y]);
						l_rows.Add(y);
						PlayingPieces[x,y] = null;
					}
				}
			}
			
			int i_new = l_cells.Count-l_pieces.Count;
			
			for(int i = 0; i < l_cells.Count; i++)
			{
				int y = l_cells[i];
				
				if(i < l_pieces.Count)
				{
					PlayingPieces[x,y] = l_pieces[i];
					
					if(l_rows[i] != y)
					{
						l_pieces[i].pieceScript.MoveTo(x, y);
					}
				}
				else
				{
					PlacePiece(Random.Range(0, 7), x, y, GridPositions.GetVector(x, y-i_new));
					l_drops.Add(new GridPoint(x, y));
				}
			}
		}
	}
	
	//a full extra turns one plain piece of its colour into the extra piece
	void PlaceExtras()
	{
		for(int i = l_fullExtras.Count-1; i >= 0; i--)
		{
			List<PlayingPiece> l_pieces = new List<PlayingPiece>();
			
			foreach(PlayingPiece o_piece in PlayingPieces)
			{
				if(o_piece != null && o_piece.Type == l_fullExtras[i] && !o_piece.IsSpecial && o_piece.pieceScript.extraColor == -1 && o_piece.pieceScript.currentStrenght == TileType.TodoNormal)
				{
					l_pieces.Add(o_piece);
				}
			}
			
			if(l_pieces.Count > 0)
			{
				PieceScript o_script = l_pieces[Random.Range(0, l_pieces.Count)].pieceScript;
				
				o_script.extraColor = (int)PieceColour.LionExtra + (int)l_fullExtras[i];
				o_script.ExtraPiece = true;
				o_script.CurrentStrenght = TileType.ExtraTile;
				
				Tutorial.Instance.StartCoroutine("AddExtraTutorial", (int)l_fullExtras[i]+1);
				
				l_fullExtras.RemoveAt(i);
			}
		}
	}
	
	//after some seconds with no move, the pieces of one possible swap play their hint
	void Hint()
	{
		if(!PlayerCanMove)
		{
			foreach(PlayingPiece o_piece in l_hinted)
			{
				if(o_piece.pieceScript != null)
				{
					o_piece.pieceScript.StopAnimHint();
				}
			}
			
			l_hinted.Clear();
			f_hintTimer = 0.0f;
			return;
		}
		
		f_hintTimer += Time.deltaTime;
		
		if(f_hintTimer < f_hintDelay || l_hinted.Count > 0)
		{
			return;
		}
		
		for(int y = 0; y < Global.i_rows; y++)
		{
			for(int x = 0; x < Global.i_columns; x++)
			{
				for(int i = 0; i < 2; i++)
				{
					int x2 = x + 1-i;
					int y2 = y + i;
					
					if(CheckTileMatchX(x, y, x2, y2, true) || CheckTileMatchX(x2, y2, x, y, true) || CheckTileMatchY(x, y, x2, y2, true) || CheckTileMatchY(x2, y2, x, y, true))
					{
						l_hinted.Add(PlayingPieces[x,y]);
						l_hinted.Add(PlayingPieces[x2,y2]);
						PlayingPieces[x,y].pieceScript.PlayAnim("tile_hint");
						PlayingPieces[x2,y2].pieceScript.PlayAnim("tile_hint");
						
						Tutorial.Instance.AddTutorial(TutorialType.MoveHint);
						return;
					}
				}
			}
		}
	}
	
	//would the piece at (x1, y1), standing at (x2, y2) with the two swapped, make three or more of its colour in a row?
	public bool CheckTileMatchX(int x1, int y1, int x2, int y2, bool ab_check)
	{
		return CheckTileMatch(x1, y1, x2, y2, ab_check, 1, 0);
	}
	
	//the same in a column
	public bool CheckTileMatchY(int x1, int y1, int x2, int y2, bool ab_check)
	{
		return CheckTileMatch(x1, y1, x2, y2, ab_check, 0, 1);
	}
	
	//with ab_check false the line found is marked Selected (only asked with both cells the same)
	bool CheckTileMatch(int x1, int y1, int x2, int y2, bool ab_check, int ai_dx, int ai_dy)
	{
		if(ColourAt(x1, y1) == -1 || ColourAt(x2, y2) == -1 || PlayingPieces[x1,y1].IsSpecial)
		{
			return false;
		}
		
		//locked pieces are not swapped
		if((x1 != x2 || y1 != y2) && (Locked(PlayingPieces[x1,y1]) || Locked(PlayingPieces[x2,y2])))
		{
			return false;
		}
		
		int i_colour = ColourAt(x1, y1);
		int i_before = 0;
		int i_after = 0;
		
		while(SwappedColourAt(x2-(i_before+1)*ai_dx, y2-(i_before+1)*ai_dy, x1, y1, x2, y2) == i_colour)
		{
			i_before++;
		}
		
		while(SwappedColourAt(x2+(i_after+1)*ai_dx, y2+(i_after+1)*ai_dy, x1, y1, x2, y2) == i_colour)
		{
			i_after++;
		}
		
		if(i_before+i_after+1 < 3)
		{
			return false;
		}
		
		if(!ab_check)
		{
			for(int i = -i_before; i <= i_after; i++)
			{
				PlayingPieces[x2+i*ai_dx,y2+i*ai_dy].Selected = true;
			}
		}
		
		return true;
	}
	
	//colour in a cell once the pieces of (x1, y1) and (x2, y2) have swapped
	int SwappedColourAt(int x, int y, int x1, int y1, int x2, int y2)
	{
		if(x == x1 && y == y1)
		{
			return ColourAt(x2, y2);
		}
		
		return ColourAt(x, y);
	}
	
	//colour of the piece in a cell, -1 for none
	int ColourAt(int x, int y)
	{
		if(x < 0 || y < 0 || x >= Global.i_columns || y >= Global.i_rows || gdesc[x,y] == (int)TileType.NoTile || PlayingPieces[x,y] == null)
		{
			return -1;
		}
		
		return (int)PlayingPieces[x,y].Type;
	}
	
	bool Locked(PlayingPiece ao_piece)
	{
		return ao_piece.pieceScript.currentStrenght >= TileType.TodoStrong && ao_piece.pieceScript.currentStrenght <= TileType.TodoSuperStrong;
	}
	
	//the spearman was used: its piece goes and its extra loads again
	public void RemoveExtraPiece(PieceColour ao_colour)
	{
		foreach(PlayingPiece o_piece in PlayingPieces)
		{
			if(o_piece != null && o_piece.pieceScript.extraColor == (int)ao_colour)
			{
				o_piece.pieceScript.ExtraActivated(false);
				o_piece.pieceScript.ExtraPiece = false;
				o_piece.Selected = true;
			}
		}
		
		Global.o_extraLoader.ExtraUsed((PieceColour)((int)ao_colour-(int)PieceColour.LionExtra));
	}
	
	//the map piece is on its way to (x, y); in the bottom row it ends the level once the board rests
	public void SpecialPieceMoved(int x, int y)
	{
		b_mapDown = y == Global.i_rows-1;
	}
	
	//lost only in story locations 2..6 with the map piece not down
	void EndLevel()
	{
		bool b_won = !(Global.s_gameMode == "story" && Global.i_currLocation > 1 && !b_mapDown);
		
		s_state = "none";
		PlayerCanMove = false;
		
		GameMenu.Instance.GameEnded(b_won);
	}
}
