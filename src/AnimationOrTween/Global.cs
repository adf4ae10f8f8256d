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

internal class GlobalPlaceholder
{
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
