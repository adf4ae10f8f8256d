using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Lion and Snake are pinned at 0 and 1; the rest follow in order, so inserting a value shifts
/// every later one.
/// </summary>
public enum PieceColour{ Lion = 0, Snake = 1, Elephant, Spearman, Croc, Hyena, Giraffe, Special, LionExtra, SnakeExtra, ElephantExtra, SpearmanExtra, CrocExtra, HyenaExtra, GiraffeExtra}

public enum TileType{NoTile = -1, Done = 0, TodoNormal = 1, TodoStrong = 2, TodoExtraStrong = 3, TodoSuperStrong = 4, ExtraTile = 5}

public enum GameScreenRatio{ratio_4_3, ratio_3_2, ratio_16_9}

/// <summary>
/// Numeric values are used as PlayerPrefs key suffixes, so reordering or inserting values mixes up
/// saved "don't show again" flags.
/// </summary>
public enum TutorialType{ ModeStory, ModeArcade, ModeVoodoo, ExtraSpearman, ExtraCommon, ExtraLoading, Puzzle, MoveHint }

/// <summary>
/// The game's shared state and settings, read by nearly every script.
/// </summary>
public class Global
{
	//volumes set from the options, 0 is muted
	public static float f_soundVolume = 1.0f;
	public static float f_musicVolume = 1.0f;
	
	//the texts of the game, and the extras of the game in play
	public static ConfigParser o_dictionary = new ConfigParser();
	public static ExtraLoader o_extraLoader;
	
	//ids 1..7 of the three extras in play (1 lion ... 4 spearman ... 7 giraffe)
	public static List<int> l_extras = new List<int>();
	
	//names and count of the extras used this level, and which extra is waiting for its target
	public static string s_extrasUsed = string.Empty;
	public static int i_extrasUsed = 0;
	public static string s_extraState = "none";
	
	//scale of a piece, one cell of the board
	public static Vector3 generalScale = new Vector3(20.0f, 20.0f, 1.0f);
	
	//colour of each piece, for texts and souls
	public static Color c_lion = new Color(1.0f, 0.75f, 0.2f);
	public static Color c_snake = new Color(0.3f, 0.8f, 0.2f);
	public static Color c_elephant = new Color(0.6f, 0.6f, 0.65f);
	public static Color c_spearman = new Color(0.9f, 0.2f, 0.15f);
	public static Color c_croc = new Color(0.1f, 0.5f, 0.3f);
	public static Color c_hyena = new Color(0.6f, 0.4f, 0.2f);
	public static Color c_giraffe = new Color(1.0f, 0.9f, 0.3f);
	
	//size of the board, and the side of the map puzzle
	public static int i_rows = 8;
	public static int i_columns = 8;
	public static int i_boardSize = 3;
	
	//story locations 1..6 by index N-1, and the map of location N by index N (the sixth shows Comore again)
	public static string[] s_locationNames = { "Africa", "Comore", "Malawi", "Kongo", "Senegal", "Mali", "Comore" };
	public static int i_currLocation = 1;
	public static int i_currLevel = 1;
	
	//"story", "arcade" or "voodoo"
	public static string s_gameMode = "story";
	
	//scores and counts of the game in play
	public static float f_currScore = 0.0f;
	public static float f_finalScore = 0.0f;
	public static float f_sumLocationScore = 0.0f;
	public static float f_playTime = 0.0f;
	public static int i_voodooPieces = 0;
	
	//flags for achievements, results and tutorials
	public static bool b_extraUsedOnLevel = false;
	public static bool b_extraUsedOnLocation = false;
	public static bool b_puzzleSkipped = false;
	public static bool b_tutorialDisplayed = false;
	public static bool b_devTools = false;
	
	//"normal", or "newTrophy" when a solved puzzle brings a trophy
	public static string s_trophyRoomState = "normal";
	
	//whole number with thousands separators, from 100,000 up in thousands with a k (250000 gives "250k")
	public static string BigNumber(float af_number)
	{
		if(af_number >= 100000.0f)
		{
			return Mathf.FloorToInt(af_number/1000.0f).ToString("#,0", CultureInfo.InvariantCulture) + "k";
		}
		
		return Mathf.FloorToInt(af_number).ToString("#,0", CultureInfo.InvariantCulture);
	}
	
	//seconds as m:ss (75 gives "1:15")
	public static string GetTimeAsString(float af_seconds)
	{
		int i_seconds = Mathf.FloorToInt(af_seconds);
		
		return (i_seconds/60) + ":" + (i_seconds%60).ToString("00");
	}
}

namespace AnimationOrTween
{
	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}

	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}

	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
