// Stand-in for the Unity player's device: turns typed commands into what the touch screen, the NGUI
// buttons and the clock would give the game, and prints what the screen would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Host
{
	/// <summary>
	/// One cell of swipe is 64 screen pixels. For example, "swipe 2 3 left 2" drags the finger 128
	/// pixels left.
	/// </summary>
	const float f_pixelsPerCell = 64;

	//each button and the "target message" it sends when tapped
	public static readonly Dictionary<GameObject, string> d_buttons = new Dictionary<GameObject, string>();

	//the scene loaded anew and a game in that mode (story at a location), as the main menu starts it
	public static void Start(string as_mode, int ai_location)
	{
		// Build registers every button again, so the old entries, which point to the previous
		// scene's objects, are dropped first.
		d_buttons.Clear();
		GameScene.Build();
		GameMenu.Instance.NewGame(as_mode, ai_location);
		// One frame runs after NewGame so that the first screen printed already shows the started
		// level.
		PlayerLoop.Frame();
	}

	//one command; false when it is not known
	public static bool Do(string as_line)
	{
		// Repeated spaces are dropped. A blank line counts as known and does nothing, so no help
		// text is printed for it.
		string[] s_words = as_line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if(s_words.Length == 0)
		{
			return true;
		}
		// The case key is the verb plus the word count. For example, "tap 2 3" gives "tap/3", and
		// "tap 2" falls through to false, so the help text is printed.
		switch(s_words[0] + "/" + s_words.Length)
		{
		case "tap/3":
			// A tap is a touch with no drag held for 0.02 seconds. Touch rounds this to whole
			// frames, and always uses at least one.
			Touch(Cell(Int(s_words[1]), Int(s_words[2])), Vector2.zero, 0.02f);
			return true;
		case "swipe/4":
		case "swipe/5":
		case "swipe/6":
			// Any direction word other than left, right or up is taken as down.
			Vector2 v_dir = s_words[3] == "left" ? new Vector2(-1, 0) : s_words[3] == "right" ? new Vector2(1, 0) : s_words[3] == "up" ? new Vector2(0, 1) : new Vector2(0, -1);
			float f_cells = s_words.Length > 4 ? Float(s_words[4]) : 1;
			// The cell count and the duration are optional, with defaults of 1 cell and 0.1
			// seconds. For example, "swipe 1 2 right 2 0.5" drags (128, 0) pixels over 0.5
			// seconds.
			Touch(Cell(Int(s_words[1]), Int(s_words[2])), v_dir * f_cells * f_pixelsPerCell, s_words.Length > 5 ? Float(s_words[5]) : 0.1f);
			return true;
		case "press/3":
			// A message that no button sends returns false, so the help text is printed. A known
			// message whose button is not pressable prints a note and still counts as known.
			if(!d_buttons.ContainsValue(s_words[1] + " " + s_words[2]))
			{
				return false;
			}
			foreach(KeyValuePair<GameObject, string> o_button in d_buttons)
			{
				if(Pressable(o_button.Key) && o_button.Value == s_words[1] + " " + s_words[2])
				{
					// The message goes to the object named by the first word, not to the button
					// itself. The button only decides whether the press is allowed.
					GameObject.Find(s_words[1]).SendMessage(s_words[2]);
					PlayerLoop.Frame();
					return true;
				}
			}
			Console.WriteLine("no button on the screen sends " + s_words[2] + " to " + s_words[1]);
			return true;
		case "check/2":
			if(Shown(s_words[1]))
			{
				UICheckbox o_box = GameObject.Find(s_words[1]).GetComponent<UICheckbox>();
				o_box.isChecked = !o_box.isChecked;
			}
			return true;
		case "panel/2":
			GameObject.Find("menu").GetComponent<UIPanelManager>().BringIn(Int(s_words[1]));
			// One second of frames runs, as "wait 1" would, so that the panel's transition has
			// time to play.
			PlayerLoop.Run(1);
			return true;
		case "slider/3":
			// Any first word other than "music" goes to the sound slider.
			GameObject.Find("music").SendMessage(s_words[1] == "music" ? "OnMusicSliderChange" : "OnSoundSliderChange", Float(s_words[2]));
			PlayerLoop.Frame();
			return true;
		case "wait/2":
			PlayerLoop.Run(Float(s_words[1]));
			return true;
		case "new/2":
		case "new/3":
		case "show/2":
			// Both new and show rebuild the scene, so they are refused while a level is on the
			// board.
			if(Playing())
			{
				Console.WriteLine("the main menu comes between games: wait for the level's end");
				return true;
			}
			if(s_words[0] == "new")
			{
				Start(s_words[1], s_words.Length > 2 ? Int(s_words[2]) : 0);
				return true;
			}
			//the main menu loads the scene for its trophy room, in its normal view
			d_buttons.Clear();
			GameScene.Build();
			// The trophy room state is set before ChangeGUI so that the dialog opens in its normal
			// view.
			Global.s_trophyRoomState = "normal";
			GameMenu.Instance.ChangeGUI(s_words[1]);
			PlayerLoop.Frame();
			return true;
		}
		if(s_words[0] == "click")
		{
			// The text is taken from the trimmed line rather than the split words, so spaces
			// inside it are kept as typed.
			GUI.Click(as_line.Trim().Substring(6));
			PlayerLoop.Frame();
			return true;
		}
		return false;
	}

	//a shown button, not behind the tutorial's blocking button or a dialog
	static bool Pressable(GameObject go_button)
	{
		// The tutorial takes precedence when dummyBtn exists; otherwise the top is the first
		// active gameMenu dialog. The loop then walks up from the button. Reaching the root
		// without passing the top means the button is behind it, so the answer is false. With no
		// top, only activeInHierarchy decides.
		Transform t_top = GameObject.Find("dummyBtn") != null ? GameObject.Find("tutorial").transform : null;
		foreach(Transform t_dialog in GameMenu.Instance.transform)
		{
			if(t_top == null && t_dialog.gameObject.activeSelf)
			{
				t_top = t_dialog;
			}
		}
		for(Transform t_parent = go_button.transform; t_top != null && t_parent != t_top; t_parent = t_parent.parent)
		{
			if(t_parent == null)
			{
				return false;
			}
		}
		return go_button.activeInHierarchy;
	}

	static bool Shown(string as_name)
	{
		if(GameObject.Find(as_name) == null)
		{
			Console.WriteLine("no " + as_name + " on the screen");
			return false;
		}
		return true;
	}

	//a finger down on the screen point, moved by av_drag over af_seconds, and lifted
	static void Touch(Vector2 av_point, Vector2 av_drag, float af_seconds)
	{
		// The frame count is seconds divided by frame time, rounded, and never less than 1. The
		// touch therefore spans one Began frame, that many move frames and one Ended frame.
		int i_frames = Math.Max(1, (int)Math.Round(af_seconds / PlayerLoop.f_frameTime));
		Input.Feed(new Touch { phase = TouchPhase.Began, position = av_point });
		PlayerLoop.Frame();
		for(int i = 1; i <= i_frames; i++)
		{
			// With no drag, the finger stays still. Otherwise it moves in equal steps, so the last
			// move frame is already at the full drag.
			Input.Feed(new Touch { phase = av_drag == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved, position = av_point + av_drag * ((float)i / i_frames) });
			PlayerLoop.Frame();
		}
		Input.Feed(new Touch { phase = TouchPhase.Ended, position = av_point + av_drag });
		PlayerLoop.Frame();
		// After the lift, Feed is called once with no touch, before the next command's frames run.
		Input.Feed();
	}

	//screen point of a cell of the map puzzle while it is on, else of the board
	static Vector2 Cell(int ai_x, int ai_y)
	{
		Vector3 v_world;
		// While puzzle tiles exist, cells are counted from the puzzle's origin. x grows to the
		// right and y grows downward, because y is negated in world space.
		if(PuzzleTiles().Count > 0)
		{
			float f_size = Puzzle.Instance.f_itemSize * Puzzle.Instance.f_itemScale;
			v_world = Puzzle.Instance.transform.position + new Vector3(ai_x * f_size, -ai_y * f_size, 0);
		}
		else
		{
			v_world = GridPositions.GetVector(ai_x, ai_y);
		}
		// The world point is turned into the screen point that touches are fed with, through the
		// camera object built by GameScene.
		return GameObject.Find("camera").camera.WorldToScreenPoint(v_world);
	}

	//the tiles of the map puzzle by their cell
	static Dictionary<int, string> PuzzleTiles()
	{
		Dictionary<int, string> d_tiles = new Dictionary<int, string>();
		if(Puzzle.Instance == null)
		{
			return d_tiles;
		}
		float f_size = Puzzle.Instance.f_itemSize * Puzzle.Instance.f_itemScale;
		foreach(Transform t_tile in Puzzle.Instance.transform)
		{
			int x = Mathf.RoundToInt(t_tile.localPosition.x / f_size);
			int y = Mathf.RoundToInt(-t_tile.localPosition.y / f_size);
			// This is the reverse of Cell's mapping, keyed as y times board size plus x. The label
			// is the tile object's name from its eleventh character on.
			d_tiles[y * Global.i_boardSize + x] = t_tile.gameObject.name.Substring(10);
		}
		return d_tiles;
	}

	//what the screen shows
	public static string Show()
	{
		StringBuilder o_text = new StringBuilder();
		// The location and level are printed only in story mode.
		o_text.Append("mode " + Global.s_gameMode + (Global.s_gameMode == "story" ? " location " + Global.i_currLocation + " level " + Global.i_currLevel : ""));
		o_text.Append("   score " + Global.BigNumber(Global.f_currScore));
		if(Playing())
		{
			o_text.Append("   time " + Board.Instance.RemainingTime.ToString("0.0", CultureInfo.InvariantCulture) + (Board.GamePaused ? " (paused)" : ""));
			o_text.Append("\n   ");
			for(int x = 0; x < Global.i_columns; x++)
			{
				// Each header cell is four characters wide, matching the four characters that
				// Piece returns for each board cell.
				o_text.Append(" " + x + "  ");
			}
			for(int y = 0; y < Global.i_rows; y++)
			{
				o_text.Append("\n" + y.ToString().PadLeft(2) + " ");
				for(int x = 0; x < Global.i_columns; x++)
				{
					o_text.Append(Piece(x, y));
				}
			}
			if(Global.o_extraLoader != null && Global.o_extraLoader.l_states.Count > 0)
			{
				o_text.Append("\nextras:");
				foreach(ExtraState o_state in Global.o_extraLoader.l_states)
				{
					o_text.Append("  " + o_state.o_color.ToString().ToLower() + " " + o_state.i_load + "/" + Global.o_extraLoader.i_fullLoad + " " + o_state.s_state);
				}
			}
		}
		Dictionary<int, string> d_tiles = PuzzleTiles();
		if(d_tiles.Count > 0)
		{
			o_text.Append("\nmap puzzle:");
			for(int y = 0; y < Global.i_boardSize; y++)
			{
				o_text.Append("\n   ");
				for(int x = 0; x < Global.i_boardSize; x++)
				{
					string s_tile;
					o_text.Append(d_tiles.TryGetValue(y * Global.i_boardSize + x, out s_tile) ? " " + s_tile : " .");
				}
			}
		}
		List<string> l_buttons = new List<string>();
		foreach(UILabel o_label in UnityEngine.Object.FindObjectsOfType<UILabel>())
		{
			// Disabled labels and empty labels are skipped, so the labels made blank in GameScene
			// appear only once they hold text.
			if(o_label.enabled && o_label.text != string.Empty)
			{
				UICheckbox o_box = o_label.GetComponent<UICheckbox>();
				o_text.Append("\n" + Path(o_label.transform) + ": " + o_label.text + (o_box == null ? "" : o_box.isChecked ? " [x]" : " [ ]"));
			}
		}
		foreach(KeyValuePair<GameObject, string> o_button in d_buttons)
		{
			if(Pressable(o_button.Key))
			{
				// A value that starts with "(" is a note and is printed as it stands, not as a
				// press command.
				l_buttons.Add(o_button.Key.name + ": " + (o_button.Value.StartsWith("(") ? o_button.Value : "press " + o_button.Value));
			}
		}
		if(l_buttons.Count > 0)
		{
			o_text.Append("\nbuttons: " + string.Join(" | ", l_buttons));
		}
		List<string> l_sounds = new List<string>();
		foreach(AudioSource o_audio in UnityEngine.Object.FindObjectsOfType<AudioSource>())
		{
			// The music clip is left out, so only effects show up here.
			if(o_audio.isPlaying && o_audio.clip.name != "music")
			{
				l_sounds.Add(o_audio.clip.name);
			}
		}
		if(l_sounds.Count > 0)
		{
			o_text.Append("\nsounds: " + string.Join(", ", l_sounds));
		}
		return o_text.ToString();
	}

	//a level is on the board
	static bool Playing()
	{
		// The board counts as in play only while cell [0, 0] holds a piece.
		return Board.PlayingPieces != null && Board.PlayingPieces[0, 0] != null;
	}

	//a cell: the piece's letter, its lock strength or * for an extra, < for the piece picked by a tap, ~ for a hint
	static string Piece(int ai_x, int ai_y)
	{
		PlayingPiece o_piece = Board.PlayingPieces[ai_x, ai_y];
		if(o_piece == null)
		{
			return " .  ";
		}
		// The letter is picked by the integer value of the piece's Type, used as an index into the
		// string.
		string s_cell = " " + "LSEPCHGM"[(int)o_piece.Type];
		int i_strength = (int)o_piece.pieceScript.currentStrenght;
		s_cell += o_piece.pieceScript.extraColor != -1 ? "*" : i_strength >= (int)TileType.TodoStrong && i_strength <= (int)TileType.TodoSuperStrong ? i_strength.ToString() : " ";
		// The piece picked by a tap gets <, which takes precedence over ~. The ~ is shown while
		// the mesh child plays tile_hint.
		return s_cell + (Board.ActivePiece.x == ai_x && Board.ActivePiece.y == ai_y ? "<" : o_piece.pieceScript.transform.GetChild(0).gameObject.animation.IsPlaying("tile_hint") ? "~" : " ");
	}

	static string Path(Transform at_object)
	{
		string s_path = at_object.gameObject.name;
		for(Transform t_parent = at_object.parent; t_parent != null; t_parent = t_parent.parent)
		{
			s_path = t_parent.gameObject.name + "/" + s_path;
		}
		return s_path;
	}

	static int Int(string as_word)
	{
		// The invariant culture makes "0.5" parse the same way on every system locale.
		return int.Parse(as_word, CultureInfo.InvariantCulture);
	}

	static float Float(string as_word)
	{
		return float.Parse(as_word, CultureInfo.InvariantCulture);
	}
}
