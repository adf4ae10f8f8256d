using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

//each test starts the game as a fresh launch would, and plays it through the player's commands
public abstract class GameTest : IDisposable
{
	//the game's static values as a fresh launch has them
	static Dictionary<FieldInfo, object> d_launch;

	protected GameTest()
	{
		PlayerLoop.Reset();
		if(d_launch == null)
		{
			d_launch = new Dictionary<FieldInfo, object>();
			foreach(Type t_type in typeof(Board).Assembly.GetTypes())
			{
				foreach(FieldInfo o_field in t_type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if(!o_field.IsLiteral && !o_field.IsInitOnly && !t_type.ContainsGenericParameters)
					{
						d_launch[o_field] = o_field.GetValue(null);
					}
				}
			}
		}
		foreach(KeyValuePair<FieldInfo, object> o_value in d_launch)
		{
			object o_copy = o_value.Value is List<int> ? new List<int>((List<int>)o_value.Value) : o_value.Value is GridPoint ? new GridPoint(-1, -1) : o_value.Value;
			o_value.Key.SetValue(null, o_copy);
		}
		UnityEngine.Random.seed = 3;
	}

	public void Dispose()
	{
		Assert.Equal(0, UnityEngine.Debug.errorCount);
	}

	//a game in that mode; without tutorials unless asked, as a player who turned them off
	protected void Start(string as_mode, int ai_location = 0, bool ab_tutorials = false)
	{
		if(!ab_tutorials)
		{
			PlayerPrefs.SetInt("firstTimeTutorial", 0);
		}
		Host.Start(as_mode, ai_location);
	}

	//the same, with that extra in play (seeds are tried until it is)
	protected void StartWithExtra(string as_mode, int ai_extra)
	{
		for(int i_seed = 1; !Global.l_extras.Contains(ai_extra); i_seed++)
		{
			PlayerLoop.Reset();
			UnityEngine.Random.seed = i_seed;
			Start(as_mode);
		}
	}

	//the start dialog's continue, once it shows
	protected void Play()
	{
		Do("wait 2", "press gameMenu BtnStartContinue", "wait 0.1");
	}

	protected void Do(params string[] as_lines)
	{
		foreach(string s_line in as_lines)
		{
			Assert.True(Host.Do(s_line), s_line);
		}
	}

	protected static string Text(string as_name)
	{
		return GameObject.Find(as_name).GetComponent<UILabel>().text;
	}

	protected static PlayingPiece At(int x, int y)
	{
		return Board.PlayingPieces[x, y];
	}

	//every plain piece (not the map piece or an extra) in a pattern without lines that has no lion or snake, so tests draw theirs
	protected static void PaintBoard()
	{
		for(int y = 0; y < Global.i_rows; y++)
		{
			for(int x = 0; x < Global.i_columns; x++)
			{
				if(!At(x, y).IsSpecial && At(x, y).pieceScript.extraColor == -1)
				{
					Paint(x, y, (PieceColour)(2 + (x + 2 * y) % 5));
				}
			}
		}
	}

	protected static void Paint(int x, int y, PieceColour ao_colour)
	{
		At(x, y).Type = ao_colour;
		At(x, y).pieceScript.i_pieceColor = (int)ao_colour;
	}

	//three of a colour in row y from column x, made by tapping the third piece in from the next row (the one above at the bottom)
	protected void SwapLine(int x, int y, PieceColour ao_colour)
	{
		int y2 = y + 1 < Global.i_rows ? y + 1 : y - 1;
		Paint(x, y, ao_colour);
		Paint(x + 1, y, ao_colour);
		Paint(x + 2, y2, ao_colour);
		Do("tap " + (x + 2) + " " + y2, "tap " + (x + 2) + " " + y);
	}

	protected static int Count(Func<PlayingPiece, bool> ao_test)
	{
		int i_count = 0;
		foreach(PlayingPiece o_piece in Board.PlayingPieces)
		{
			if(o_piece != null && ao_test(o_piece))
			{
				i_count++;
			}
		}
		return i_count;
	}
}
