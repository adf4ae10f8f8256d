/*
 * Plays whole games through the GameTest helpers. Each test starts a mode, calls Play, repaints
 * the board with PaintBoard and Paint, then drives it with scripted taps, swipes, button presses
 * and waits through Do. It then checks scores, pieces, sounds, extras and UI text. A removed piece
 * is detected through the engine Object's bool conversion, which turns false once the object is
 * destroyed. The two Locked helpers at the end treat a piece as locked when its strength is 2, 3
 * or 4.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BoardTests : GameTest
{
	[Fact]
	public void TapOnAPieceAndItsNeighbourSwapsThemAndClearsTheLine()
	{
		Start("arcade");
		Play();
		PaintBoard();
		PieceScript o_lion = At(0, 0).pieceScript;
		SwapLine(0, 0, PieceColour.Lion);
		Do("wait 2");

		// The matched piece has been destroyed, so its reference converts to false. Counting 64
		// pieces afterwards shows the board was refilled.
		Assert.False(o_lion);
		Assert.True(Global.f_currScore >= 300);
		Assert.Equal(64, Count(o_piece => o_piece.pieceScript));
		Assert.True(Board.PlayerCanMove);
	}

	[Fact]
	public void SwipeMovesThePieceAsTwoTapsDo()
	{
		Start("voodoo");
		Play();
		PaintBoard();
		Paint(0, 0, PieceColour.Lion);
		Paint(1, 0, PieceColour.Lion);
		Paint(2, 1, PieceColour.Lion);
		Do("swipe 2 1 up", "wait 2");

		Assert.True(Global.f_currScore >= 300);
		Assert.True(Global.i_voodooPieces >= 3);
	}

	[Fact]
	public void SwapWithoutALineWobblesBothBack()
	{
		Start("arcade");
		Play();
		PaintBoard();
		PieceScript o_first = At(0, 0).pieceScript;
		PieceScript o_second = At(1, 0).pieceScript;
		Do("tap 0 0", "tap 1 0");

		// Just after the second tap, the neighbour has left its grid x. One second later both
		// pieces are back in their own cells, the first piece still sits at (0, 0) and no score
		// has been added.
		Assert.NotEqual(GridPositions.GetVector(1, 0).x, o_second.transform.position.x);
		Do("wait 1");
		Assert.Equal(GridPositions.GetVector(0, 0).x, o_first.transform.position.x);
		Assert.Equal(GridPositions.GetVector(1, 0).x, o_second.transform.position.x);
		Assert.Same(o_first, At(0, 0).pieceScript);
		Assert.Equal(0f, Global.f_currScore);
		Assert.True(Board.PlayerCanMove);
	}

	[Fact]
	public void LockedPieceStaysAndLosesALockWhenMatched()
	{
		Start("arcade");
		Play();
		PaintBoard();
		PieceScript o_locked = At(2, 2).pieceScript;
		Do("tap 2 2");
		// Tapping a locked piece leaves no active piece selected, so x is -1.
		Assert.Equal(-1, Board.ActivePiece.x);

		SwapLine(2, 2, PieceColour.Snake);
		Do("wait 2");

		Assert.Same(o_locked, At(2, 2).pieceScript);
		Assert.Equal(TileType.TodoNormal, o_locked.currentStrenght);
		Assert.Equal("break_lock", GameObject.Find("breakLock").audio.clip.name);
	}

	[Fact]
	public void CascadeShowsTheChainText()
	{
		Start("arcade");
		Play();
		PaintBoard();
		Paint(0, 7, PieceColour.Lion);
		Paint(1, 7, PieceColour.Lion);
		Paint(2, 7, PieceColour.Snake);
		Paint(3, 7, PieceColour.Lion);
		Paint(4, 7, PieceColour.Snake);
		Paint(2, 6, PieceColour.Snake);
		// Swapping (3, 7) with (2, 7) completes the bottom lion line. Once that line is cleared,
		// the snake line that follows should give the DOUBLE chain text. That is why the score
		// check asks for more than one line's worth.
		Do("tap 3 7", "tap 2 7", "wait 3");

		Assert.Equal("DOUBLE", ChainMessage.Instance.transform.GetChild(0).GetComponent<UILabel>().text);
		Assert.True(Global.f_currScore >= 300 + 3 * 200);
	}

	[Fact]
	public void MatchedPiecesLoadTheirExtra()
	{
		StartWithExtra("arcade", 1);
		Play();
		PaintBoard();
		SwapLine(0, 0, PieceColour.Lion);
		Do("wait 0.8");
		// At 0.8 s the soul clone is still flying, so its texture offset is no longer zero. By the
		// second wait it is gone, and the fill cutoff follows 1 - load / 15. For example, a load
		// of 3 gives a cutoff of 0.8.
		Assert.NotEqual(Vector2.zero, GameObject.Find("soul(Clone)").renderer.material.GetTextureOffset("_MainTex"));

		Do("wait 2");
		ExtraState o_lion = Global.o_extraLoader.l_states[Global.l_extras.IndexOf(1)];
		Assert.Null(GameObject.Find("soul(Clone)"));
		Assert.True(o_lion.i_load >= 3);
		Assert.Equal(1f - o_lion.i_load / 15f, o_lion.go_fill.renderer.material.GetFloat("_Cutoff"), 3);
	}

	[Fact]
	public void FullAnimalExtraComesOnTheBoardAndClearsItsNeighboursWhenMatched()
	{
		StartWithExtra("arcade", 1);
		// The loader starts at 12, so one lion line fills it and the full lion extra comes onto
		// the board.
		Global.o_extraLoader.Load(PieceColour.Lion, 12);
		Play();
		PaintBoard();
		Paint(7, 7, PieceColour.Lion);
		SwapLine(0, 0, PieceColour.Lion);
		Do("wait 3");

		PlayingPiece o_extra = null;
		foreach(PlayingPiece o_piece in Board.PlayingPieces)
		{
			o_extra = o_piece.pieceScript.extraColor == (int)PieceColour.LionExtra ? o_piece : o_extra;
		}
		Assert.True(o_extra.pieceScript.ExtraPiece);
		Assert.Equal("extra_born", o_extra.pieceScript.audio.clip.name);
		Assert.Equal("onBoard", Global.o_extraLoader.Load(PieceColour.Lion, 0));

		GridPoint o_at = GridPositions.GetGridPosition(o_extra.pieceScript.transform.position);
		// The test picks the row below the extra unless the extra is on the bottom row or the cell
		// below is locked; in those cases it uses the row above. It then paints two lions on that
		// row, on the side that stays inside the board. For an extra at (1, 3), the lions go to
		// (2, 4) and (3, 4), and the swipe is "1 3 down".
		int i_row = o_at.y < 7 && !Locked(o_at.x, o_at.y + 1) ? o_at.y + 1 : o_at.y - 1;
		int i_side = o_at.x >= 2 ? -1 : 1;
		PaintBoard();
		Paint(o_at.x + i_side, i_row, PieceColour.Lion);
		Paint(o_at.x + 2 * i_side, i_row, PieceColour.Lion);
		float f_score = Global.f_currScore;
		Do("swipe " + o_at.x + " " + o_at.y + (i_row > o_at.y ? " down" : " up"), "wait 1");

		Assert.Equal("extra_lion", GameObject.Find("extraHandler").audio.clip.name);
		Assert.True(Global.f_currScore >= f_score + 5 * 100);
		Assert.Equal(1, Global.i_extrasUsed);
		Assert.Equal("100%", Achievements.Instance.GetPercent(12));

		// Waiting 90 plus 4 seconds lets the game end. The results screen should show the used
		// extra, and the final score should include a 5000 bonus.
		Do("wait 90", "wait 4");
		Assert.True(GameObject.Find("results").GetComponent<Results>().go_extras[0].activeSelf);
		Assert.Equal(Global.BigNumber(Global.f_currScore + 5000), Text("currScore"));
	}

	[Fact]
	public void SpearmanClearsEveryPieceOfTheColourTappedNext()
	{
		StartWithExtra("arcade", 4);
		Global.o_extraLoader.Load(PieceColour.Spearman, 12);
		Play();
		PaintBoard();
		SwapLine(0, 0, PieceColour.Spearman);
		Do("wait 3");

		GridPoint o_at = null;
		foreach(PlayingPiece o_piece in Board.PlayingPieces)
		{
			o_at = o_piece.pieceScript.extraColor == (int)PieceColour.SpearmanExtra ? GridPositions.GetGridPosition(o_piece.pieceScript.transform.position) : o_at;
		}
		Do("tap " + o_at.x + " " + o_at.y);
		Assert.Equal("extra_spearman01", Global.s_extraState);

		// The target is the piece left of the spearman, or the piece to its right when the
		// spearman is in column 0. Before the second tap, the test records every unlocked,
		// non-extra piece of the target's colour, because all of them must be gone afterwards.
		GridPoint o_target = o_at.x > 0 ? new GridPoint(o_at.x - 1, o_at.y) : new GridPoint(o_at.x + 1, o_at.y);
		PieceColour o_colour = At(o_target.x, o_target.y).Type;
		List<PieceScript> l_pieces = new List<PieceScript>();
		foreach(PlayingPiece o_piece in Board.PlayingPieces)
		{
			if(o_piece.Type == o_colour && !Locked(o_piece) && o_piece.pieceScript.extraColor == -1)
			{
				l_pieces.Add(o_piece.pieceScript);
			}
		}
		Do("tap " + o_target.x + " " + o_target.y, "wait 3");

		Assert.All(l_pieces, o_piece => Assert.False(o_piece));
		Assert.Equal(0, Count(o_piece => o_piece.pieceScript.extraColor != -1));
		Assert.Equal("loading", Global.o_extraLoader.l_states[Global.l_extras.IndexOf(4)].s_state);
		Assert.Equal("none", Global.s_extraState);
		Assert.Contains("spearman", Global.s_extrasUsed);

		// After the spearman has been used, a normal line must clear pieces again.
		PaintBoard();
		PieceScript o_next = At(0, 0).pieceScript;
		SwapLine(0, 0, PieceColour.Lion);
		Do("wait 2");
		Assert.False(o_next);
	}

	[Fact]
	public void HintShowsAPossibleSwapUntilTheNextMove()
	{
		Start("arcade", 0, true);
		Play();
		Do("wait 3", "press tutorial BtnContinue", "wait 6");

		List<PieceScript> l_hinted = new List<PieceScript>();
		foreach(PlayingPiece o_piece in Board.PlayingPieces)
		{
			if(o_piece.pieceScript.transform.GetChild(0).gameObject.animation.IsPlaying("tile_hint"))
			{
				l_hinted.Add(o_piece.pieceScript);
			}
		}
		// Exactly two pieces play tile_hint, the pair of a possible swap. Performing that swap
		// stops both hint animations.
		Assert.Equal(2, l_hinted.Count);
		Do("wait 3");
		Assert.Equal("HINT", Text("title2"));

		Do("press tutorial BtnContinue", "wait 1");
		GridPoint o_a = GridPositions.GetGridPosition(l_hinted[0].transform.position);
		GridPoint o_b = GridPositions.GetGridPosition(l_hinted[1].transform.position);
		Do("tap " + o_a.x + " " + o_a.y, "tap " + o_b.x + " " + o_b.y, "wait 0.1");
		Assert.All(l_hinted, o_piece => Assert.False(o_piece.transform.GetChild(0).gameObject.animation.IsPlaying("tile_hint")));
	}

	[Fact]
	public void PauseStopsTheClock()
	{
		Start("story", 1);
		Play();
		Do("wait 1", "press gameMenu BtnPause");
		float f_time = Board.Instance.RemainingTime;
		Do("wait 2");

		// While paused, the remaining time must not change at all. After Resume and one more
		// second, it must be lower.
		Assert.Equal(f_time, Board.Instance.RemainingTime);
		Assert.Equal("AFRICA", Text("title"));
		Assert.Equal("LEVEL 1/8", Text("title2"));
		Assert.Equal("LEVEL GOAL:", Text("goal"));
		Do("press gameMenu BtnResume", "wait 1");
		Assert.True(Board.Instance.RemainingTime < f_time);
	}

	static bool Locked(int x, int y)
	{
		return Locked(At(x, y));
	}

	static bool Locked(PlayingPiece ao_piece)
	{
		int i_strength = (int)ao_piece.pieceScript.currentStrenght;
		return i_strength >= 2 && i_strength <= 4;
	}
}
