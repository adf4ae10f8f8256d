/*
 * Tests single rules directly: number and time formatting, when a swap makes a match, how an extra
 * loads and waits, when high scores are saved, how achievement progress adds up, and where a story
 * location resumes. Most tests start a game first so that the singletons they call exist. They
 * then set Global fields or board pieces by hand before checking a single result.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
	[Fact]
	public void NumbersShowWithSeparatorsAndBigOnesInThousands()
	{
		// Below 100000 numbers get comma separators. From 100000 up they show as whole thousands
		// with k, so 1234567 becomes 1,234k with the rest dropped.
		Assert.Equal("99,999", Global.BigNumber(99999));
		Assert.Equal("100k", Global.BigNumber(100000));
		Assert.Equal("1,234k", Global.BigNumber(1234567));
		Assert.Equal("1:15", Global.GetTimeAsString(75));
		// Seconds are truncated, so 5.9 shows as 0:05.
		Assert.Equal("0:05", Global.GetTimeAsString(5.9f));
	}

	[Fact]
	public void SwapsMatchOnlyInsideTheBoardAndNotWithALockedPiece()
	{
		Start("arcade");
		Play();
		PaintBoard();
		Paint(1, 0, PieceColour.Lion);
		Paint(2, 0, PieceColour.Lion);
		Paint(0, 1, PieceColour.Lion);
		// Moving the lion from (0,1) to (0,0) lines it up with the lions at (1,0) and (2,0) along
		// the row, but not along the column.
		Assert.True(Board.Instance.CheckTileMatchX(0, 1, 0, 0, true));
		Assert.False(Board.Instance.CheckTileMatchY(0, 1, 0, 0, true));
		// A partner at x of -1 is off the board, so no match is found.
		Assert.False(Board.Instance.CheckTileMatchX(0, 0, -1, 0, true));

		Paint(0, 2, PieceColour.Snake);
		Paint(1, 2, PieceColour.Snake);
		Paint(2, 3, PieceColour.Snake);
		Assert.False(Board.Instance.CheckTileMatchX(2, 3, 2, 2, true));

		Paint(0, 1, At(1, 1).Type);
		Paint(0, 0, PieceColour.Lion);
		// When the last argument is false, the matched pieces are marked selected: exactly the
		// three lions on row 0, and not (3,0).
		Assert.True(Board.Instance.CheckTileMatchX(1, 0, 1, 0, false));
		Assert.True(At(0, 0).Selected && At(1, 0).Selected && At(2, 0).Selected && !At(3, 0).Selected);
	}

	[Fact]
	public void ExtraLoadsUntilFullThenWaitsOnTheBoardUntilUsed()
	{
		Global.l_extras = new List<int> { 1, 4, 7 };
		ExtraLoader o_loader = new ExtraLoader();

		Assert.Equal("loading", o_loader.Load(PieceColour.Lion, 14));
		Assert.Equal("full", o_loader.Load(PieceColour.Lion, 5));
		Assert.Equal("onBoard", o_loader.Load(PieceColour.Lion, 1));
		// 14, then 5, then 1 leaves the load at 15, so it stops there and does not reach 20.
		Assert.Equal(15, o_loader.l_states[0].i_load);
		// While waiting on the board, the extra's position reads as zero.
		Assert.Equal(Vector3.zero, o_loader.GetExtraPosition(PieceColour.Lion));
		Assert.Equal("none", o_loader.Load(PieceColour.Snake, 1));

		o_loader.ExtraUsed(PieceColour.Lion);
		// After ExtraUsed the loader is back to loading, with its load reset to 0.
		Assert.Equal("loading", o_loader.Load(PieceColour.Lion, 0));
		Assert.Equal(0, o_loader.l_states[0].i_load);
	}

	[Fact]
	public void HighScoreIsSavedUnderTheModesKeyOnlyWhenBeaten()
	{
		Start("voodoo");
		Global.f_finalScore = 500;
		Assert.True(HighScores.Instance.UpdateHighscores());
		Global.f_finalScore = 400;
		// A lower score neither counts as beaten nor overwrites the 500 saved under VoodooHS.
		Assert.False(HighScores.Instance.UpdateHighscores());
		Assert.Equal(500f, PlayerPrefs.GetFloat("VoodooHS"));

		Global.s_gameMode = "story";
		Global.i_currLocation = 4;
		Global.f_sumLocationScore = 700;
		Assert.True(HighScores.Instance.UpdateHighscores());
		// A story high score is saved under a key made from the current location.
		Assert.Equal(700f, PlayerPrefs.GetFloat("StoryHS_4"));
	}

	[Fact]
	public void AchievementsKeepTheBestScoreAndAddUpTheRest()
	{
		Start("arcade");
		Global.f_finalScore = 5000;
		Achievements.Instance.IncreaseAchievementProgress(1);
		Global.f_finalScore = 3000;
		Achievements.Instance.IncreaseAchievementProgress(1);
		Global.i_voodooPieces = 150;
		Achievements.Instance.IncreaseAchievementProgress(2);
		Achievements.Instance.IncreaseAchievementProgress(2);
		Global.f_playTime = 1800;
		Achievements.Instance.ArcadePlayTime();
		Achievements.Instance.ExtraUsedOnLevel();

		// Achievement 1 keeps the best score of 5000, not 8000, while achievement 2 adds both 150s
		// to reach 100%.
		Assert.Equal("25%", Achievements.Instance.GetPercent(1));
		Assert.Equal("100%", Achievements.Instance.GetPercent(2));
		Assert.Equal("50%", Achievements.Instance.GetPercent(3));
		Assert.Equal("12%", Achievements.Instance.GetPercent(4));
		Assert.Equal("0%", Achievements.Instance.GetPercent(13));
		// Progress stays in memory until SyncAchievements writes it to PlayerPrefs.
		Assert.False(PlayerPrefs.HasKey("Achievement_01"));
		Achievements.Instance.SyncAchievements();
		Assert.Equal(5000f, PlayerPrefs.GetFloat("Achievement_01"));
	}

	[Fact]
	public void StoryGoesOnFromTheSavedLevelAndAPlayedLocationStartsOver()
	{
		PlayerPrefs.SetInt("SavedLocation_2_Level", 4);
		PlayerPrefs.SetFloat("SavedLocation_2_SumScore", 5000);
		PlayerPrefs.SetInt("SavedLocation_2_ExtraUsed", 1);
		PlayerPrefs.SetInt("SavedLocation_3_Level", 9);
		PlayerPrefs.SetFloat("SavedLocation_3_SumScore", 8000);
		Start("story", 2);
		Assert.Equal(4, Global.i_currLevel);
		Assert.Equal(5000f, Global.f_sumLocationScore);
		// The saved level, running score and extra-used flag are all restored for location 2.
		Assert.True(Global.b_extraUsedOnLocation);

		GameMenu.Instance.NewGame("story", 3);
		// Location 3 was saved at level 9, past the last of eight levels, so it starts over at
		// level 1 with no score.
		Assert.Equal(1, Global.i_currLevel);
		Assert.Equal(0f, Global.f_sumLocationScore);
	}
}
