/*
 * Plays whole sessions end to end: it starts a mode, lets the clock run out, presses result and
 * menu buttons, and checks the labels, saved PlayerPrefs keys, sounds and animations shown at each
 * step. Every test drives the game by passing command strings to Do and reads labels by object
 * name with Text, both inherited from GameTest. The two helpers at the end read the map puzzle as
 * a nine-character string and solve it by breadth-first search, then replay the moves found as
 * swipes, so puzzle tests work whatever the shuffle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FlowTests : GameTest
{
	[Theory]
	[InlineData("arcade", 0, "ARCADE", "ARCADE MODE")]
	[InlineData("voodoo", 0, "VOODOO", "VOODOO MODE")]
	[InlineData("story", 3, "MALAWI", "STORY MODE")]
	public void NewGameShowsTheModeAndThreeExtrasThenTheBoardAndTheModeTutorial(string as_mode, int ai_location, string as_title, string as_tutorial)
	{
		Start(as_mode, ai_location, true);
		Do("wait 2");

		Assert.Equal(as_title, Text("title"));
		// Story mode's goal text comes from the key for location 03, which matches the only story
		// row, whose location is 3.
		Assert.Equal(Global.o_dictionary.GetWord(as_mode == "story" ? "gameStart.story.03.goal" : "gameStart." + as_mode + ".goal").ToUpper(), Text("goalDesc"));
		GameObject[] go_extras = GameObject.Find("startGame").GetComponent<StartGame>().go_extras;
		for(int i = 0; i < 3; i++)
		{
			// l_extras stores colours counted from 1, so subtracting 1 gives the PieceColour whose
			// lowercased name the extra's texture must carry.
			Assert.Equal("extra_" + ((PieceColour)(Global.l_extras[i] - 1)).ToString().ToLower(), go_extras[i].renderer.material.GetTexture("_MainTex").name);
			// LastIndexOf equal to i means no later slot repeats this value, so across the loop
			// the three extras must all differ.
			Assert.Equal(i, Global.l_extras.LastIndexOf(Global.l_extras[i]));
		}

		Do("press gameMenu BtnStartContinue", "wait 1");
		// 64 pieces fill the 8 by 8 board that the later column loops walk.
		Assert.Equal(64, Count(o_piece => o_piece.pieceScript));
		Assert.Equal(as_tutorial, Text("title2"));
		Assert.True(Board.GamePaused);
	}

	[Fact]
	public void ClockWarnsFromTenSecondsAndEndsTheLevel()
	{
		Start("arcade");
		Do("slider sound 0");
		Play();
		// 80.5 seconds in is 9.5 seconds before the 1:30 at which the level ends, which is inside
		// the ten-second warning.
		Do("wait 80.5");

		AudioSource o_warning = GameObject.Find("timeRunningLow").audio;
		Assert.True(o_warning.isPlaying);
		// While the warning plays, the music is expected to sit between 0.4 and 0.5.
		Assert.InRange(MusicPlayer.Instance.MusicVolume, 0.4f, 0.5f);

		Do("wait 10", "wait 3");
		Assert.False(o_warning.isPlaying);
		Assert.Equal(1f, MusicPlayer.Instance.MusicVolume);
		Assert.Equal("1:30", Text("timePlayed"));
	}

	[Fact]
	public void StoryMapPieceShakesAtTheEndAndALostLevelShowsGameOver()
	{
		Start("story", 2);
		Play();
		// At the start, exactly one special piece sits on row 0.
		Assert.Equal(1, Count(o_piece => o_piece.IsSpecial && GridPositions.GetGridPosition(o_piece.pieceScript.transform.position).y == 0));
		PieceScript o_map = null;
		// The loop keeps the last special piece it sees, so o_map ends as that one map piece.
		foreach(PlayingPiece o_piece in Board.PlayingPieces)
		{
			o_map = o_piece.IsSpecial ? o_piece.pieceScript : o_map;
		}
		// 87.5 seconds is 2.5 seconds before the level ends, when the map piece should be shaking.
		Do("wait 87.5");
		Assert.True(o_map.transform.GetChild(0).gameObject.animation.IsPlaying("map_shake"));

		Do("wait 3");
		Assert.Equal("COMORE LEVEL 1/8", Text("level"));
		Assert.Equal(Global.o_dictionary.GetWord("gameOver.description").ToUpper(), Text("desc"));
		Do("press gameMenu BtnResultsRetry");
		Assert.Equal("LEVEL 1/8", Text("title2"));
	}

	[Fact]
	public void ResultsCountTheScoreSaveTheHighScoreAndTheStoryLevel()
	{
		Start("voodoo");
		Play();
		// The voodoo round is left to run out first, and 'new story 1' then opens location 1 from
		// the results that follow.
		Do("wait 92", "wait 3", "new story 1");
		Play();
		PaintBoard();
		SwapLine(0, 0, PieceColour.Lion);
		Do("wait 91.5");

		// The painted board and the lion line must score at least 300 for the level to count as
		// won.
		Assert.True(Global.f_sumLocationScore >= 300);
		Assert.Equal("AFRICA LEVEL 1/8", Text("level"));
		Assert.Equal(Global.BigNumber(Global.f_sumLocationScore), Text("currScore"));
		Assert.Equal(Global.BigNumber(Global.f_sumLocationScore), Text("highScore"));
		Assert.Equal(Global.f_sumLocationScore, PlayerPrefs.GetFloat("StoryHS_1"));
		// Winning level 1 saves 2 as the next level for location 1.
		Assert.Equal(2, PlayerPrefs.GetInt("SavedLocation_1_Level"));
		Assert.Equal("highscore", GameObject.Find("results").audio.clip.name);
		Assert.True(GameObject.Find("highscore").animation.isPlaying);

		Do("panel 2");
		Assert.Equal(Global.BigNumber(Global.f_sumLocationScore), Text("story"));
	}

	[Fact]
	public void RetryPlaysTheLevelAgainAndContinueGoesToTheNext()
	{
		Start("story", 1);
		Play();
		PaintBoard();
		SwapLine(0, 0, PieceColour.Lion);
		// The clock ends at 90 seconds, and the extra 3 seconds let the results screen appear
		// before its button is pressed.
		Do("wait 92", "wait 3", "press results BtnResultsRetry");

		Assert.Equal("LEVEL 1/8", Text("title2"));
		// Retry clears the location's running score to 0.
		Assert.Equal(0f, Global.f_sumLocationScore);
		Play();
		Do("wait 92", "wait 3", "press gameMenu BtnResultsContinue");
		Assert.Equal("LEVEL 2/8", Text("title2"));
	}

	[Fact]
	public void MapPieceDownWinsTheLastLevelAndItsPuzzleBringsTheLastTrophy()
	{
		// Trophies 1 to 5 are unlocked and trophy 6 is locked, so this run's win must bring the
		// last one.
		for(int i = 1; i < 7; i++)
		{
			PlayerPrefs.SetString("trophy_0" + i, i < 6 ? "unlocked" : "locked");
		}
		// Location 6 is saved at level 8, the last of the eight levels.
		PlayerPrefs.SetInt("SavedLocation_6_Level", 8);
		Start("story", 6);
		Play();
		// The test tries at most 20 rounds, and stops early as soon as the results screen exists.
		for(int i = 0; i < 20 && GameObject.Find("results") == null; i++)
		{
			int i_map = 0;
			for(int x = 0; x < 8; x++)
			{
				// Any column holding a special piece replaces i_map, so i_map ends as the
				// rightmost such column, or 0 if none.
				i_map = Count(o_piece => o_piece.IsSpecial && GridPositions.GetGridPosition(o_piece.pieceScript.transform.position).x == x) > 0 ? x : i_map;
			}
			PaintBoard();
			SwapLine(Math.Min(i_map, 5), 7, PieceColour.Lion);
			Do("wait 2");
		}
		Do("wait 3", "press gameMenu BtnResultsContinue", "wait 1");

		Assert.Equal("MAP TO COMORE", Text("location"));
		string s_shuffled = Puzzle();
		// The puzzle must open shuffled, not solved.
		Assert.NotEqual("01234567.", s_shuffled);
		int i_empty = s_shuffled.IndexOf('.');
		// A swipe is made on the tile directly above the empty cell (moving down) or directly
		// below it (moving up), with extra 0.3 0.5 arguments; for an empty cell at 4 this is
		// 'swipe 1 0 down 0.3 0.5'. The next check expects the tiles not to move.
		Do(i_empty > 2 ? "swipe " + i_empty % 3 + " " + (i_empty / 3 - 1) + " down 0.3 0.5" : "swipe " + i_empty % 3 + " 1 up 0.3 0.5", "wait 0.5");
		Assert.Equal(s_shuffled, Puzzle());
		SolvePuzzle();
		Do("wait 3");
		Assert.Equal("unlocked", PlayerPrefs.GetString("trophy_06"));
		Assert.Equal("COLLECTED: 6/6", Text("collected"));
		Do("wait 3");
		Assert.Equal("ALL TROPHIES COLLECTED", Text("text"));
	}

	[Fact]
	public void SkippedPuzzleTakesTenThousandOffTheNextStoryResult()
	{
		PlayerPrefs.SetInt("SavedLocation_1_Level", 8);
		Start("story", 1);
		Play();
		// With the location at level 8, Continue after the win leads to the puzzle, which is then
		// skipped.
		Do("wait 92", "wait 3", "press gameMenu BtnResultsContinue", "wait 1", "press gameMenu BtnPuzzleSkip");
		Assert.Null(GameObject.Find("BoardItem_0"));

		PlayerPrefs.SetInt("SavedLocation_1_Level", 3);
		PlayerPrefs.SetFloat("SavedLocation_1_SumScore", 30000);
		// The saved sum is 30000, and the test expects 20,000 afterwards, which is the ten
		// thousand taken off for the skipped puzzle.
		Do("new story 1");
		Play();
		Do("wait 92", "wait 3");
		Assert.Equal("20,000", Text("totalScore"));
		Assert.NotNull(GameObject.Find("puzzleSkip"));
		// The skip flag must be cleared once the deduction has been applied.
		Assert.False(Global.b_puzzleSkipped);
	}

	[Fact]
	public void TrophyRoomShowsTheTrophiesCollected()
	{
		for(int i = 1; i < 7; i++)
		{
			PlayerPrefs.SetString("trophy_0" + i, i == 2 ? "unlocked" : "locked");
		}
		Global.b_devTools = true;
		PlayerPrefs.SetInt("SavedLocation_1_Level", 8);
		Start("story", 1);
		Play();
		Do("wait 92", "wait 3", "press gameMenu BtnResultsContinue", "wait 1");
		SolvePuzzle();
		Do("wait 3", "show trophyRoom", "wait 3");

		Assert.Equal("COLLECTED: 2/6", Text("collected"));
		Assert.NotNull(GameObject.Find("trophy2"));
		Assert.Null(GameObject.Find("trophy3"));
		// With a trophy collected, no hint message about collecting is shown.
		Assert.Null(GameObject.Find("message"));
		Do("click Unhide all");
		Assert.NotNull(GameObject.Find("trophy3"));
	}

	[Fact]
	public void TrophyRoomWithoutTrophiesSaysHowToCollectThem()
	{
		for(int i = 1; i < 7; i++)
		{
			PlayerPrefs.SetString("trophy_0" + i, "locked");
		}
		Start("arcade");
		Do("show trophyRoom", "wait 1");
		// After 1 second the message is not there yet; it appears only within the next 2 seconds.
		Assert.Null(GameObject.Find("message"));

		Do("wait 2");
		Assert.Equal("COLLECTED: 0/6", Text("collected"));
		Assert.NotNull(GameObject.Find("message"));
	}

	[Fact]
	public void TutorialPageNotToShowAgainStaysAway()
	{
		Start("arcade", 0, true);
		Play();
		Do("wait 3", "check dontShow", "press tutorial BtnContinue");
		//a page asked for while the last one fades out, as a new extra's is
		Tutorial.Instance.StartCoroutine("AddExtraTutorial", 4);
		Do("wait 1");
		Assert.Equal("THE SPEARMAN EXTRA", Text("title2"));
		Do("wait 2", "press tutorial BtnContinue", "wait 1");
		Assert.False(Board.GamePaused);
		Do("wait 8");
		Assert.Equal("HINT", Text("title2"));
		// Hiding the hint page and retrying must keep the game unpaused after 3 seconds, while
		// starting a different mode still shows that mode's own tutorial.
		Do("check dontShow", "press tutorial BtnContinue", "wait 90", "press results BtnResultsRetry");
		Play();
		Do("wait 3");
		Assert.False(Board.GamePaused);
		Do("wait 92", "new story 1");
		Play();
		Do("wait 3");
		Assert.Equal("STORY MODE", Text("title2"));
	}
	//the map puzzle's tiles by cell, '.' the empty one
	static string Puzzle()
	{
		// Every cell starts as '.', so the one cell with no tile keeps the dot.
		char[] c_cells = ".........".ToCharArray();
		foreach(Transform t_tile in global::Puzzle.Instance.transform)
		{
			// Tiles lie on a 20-unit grid with rows going down in negative y, so row is -y/20 and
			// column is x/20. For example, (40, -20) gives 1*3+2, cell 5. Character 10 of the
			// tile's name is written into that cell.
			c_cells[Mathf.RoundToInt(-t_tile.localPosition.y / 20) * 3 + Mathf.RoundToInt(t_tile.localPosition.x / 20)] = t_tile.gameObject.name[10];
		}
		return new string(c_cells);
	}

	//slides the tiles home along the shortest way
	void SolvePuzzle()
	{
		// d_from maps each reached state to the state it came from. The start maps to null, which
		// ends the walk back.
		Dictionary<string, string> d_from = new Dictionary<string, string> { { Puzzle(), null } };
		Queue<string> l_open = new Queue<string>(d_from.Keys);
		while(!d_from.ContainsKey("01234567."))
		{
			string s_state = l_open.Dequeue();
			int i_empty = s_state.IndexOf('.');
			// These are the cells next to the empty one. -1 stands in for a left or right move
			// that would wrap across a row edge, and the bounds check below drops those and any
			// row outside 0 to 8.
			foreach(int i_tile in new[] { i_empty - 3, i_empty + 3, i_empty % 3 > 0 ? i_empty - 1 : -1, i_empty % 3 < 2 ? i_empty + 1 : -1 })
			{
				if(i_tile >= 0 && i_tile < 9)
				{
					char[] c_next = s_state.ToCharArray();
					c_next[i_empty] = c_next[i_tile];
					c_next[i_tile] = '.';
					// TryAdd keeps only the first way a state was reached, and the queue opens
					// states in order of distance, so each stored link lies on a shortest path.
					if(d_from.TryAdd(new string(c_next), s_state))
					{
						l_open.Enqueue(new string(c_next));
					}
				}
			}
		}
		List<string> l_path = new List<string>();
		// The walk goes back from the solved state, and inserting at the front turns the path into
		// start-to-goal order.
		for(string s_state = "01234567."; s_state != null; s_state = d_from[s_state])
		{
			l_path.Insert(0, s_state);
		}
		for(int i = 1; i < l_path.Count; i++)
		{
			int i_tile = l_path[i].IndexOf('.');
			int i_to = l_path[i - 1].IndexOf('.');
			// The tile sitting where the empty cell moves to slides into the empty cell's old
			// place. For example, if the empty cell moves from 4 to 5, the tile at 5 is swiped
			// left.
			string s_dir = i_to == i_tile - 1 ? "left" : i_to == i_tile + 1 ? "right" : i_to < i_tile ? "up" : "down";
			Do("swipe " + i_tile % 3 + " " + i_tile / 3 + " " + s_dir, "wait 0.2");
		}
	}
}
