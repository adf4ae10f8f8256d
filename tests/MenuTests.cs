/*
 * Checks each menu panel against stored PlayerPrefs values, then checks that the reset button
 * wipes what was saved, and that the opening splash, flash and music run and clean up on time.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void MenuPanelsShowTheStoreHighScoresAchievementsAndOptions()
	{
		PlayerPrefs.SetString("iap_ads", "buyed");
		PlayerPrefs.SetFloat("ArcadeHS", 250000);
		PlayerPrefs.SetFloat("Achievement_02", 50);
		Start("arcade");

		Do("panel 1");
		// With the ad purchase stored, the ad label is dimmed to 0.5 red while the timer label
		// stays at full.
		Assert.Equal(0.5f, GameObject.Find("ad").GetComponent<UILabel>().color.r);
		Assert.Equal(1f, GameObject.Find("timer").GetComponent<UILabel>().color.r);
		Assert.Equal(0f, GameObject.Find("01store").transform.localPosition.x);

		Do("panel 2");
		Assert.Null(GameObject.Find("01store"));
		Assert.Equal("250k", Text("arcade"));
		// After the panel is dismissed at once, reopening it must rebuild the high score label.
		GameObject.Find("menu").GetComponent<UIPanelManager>().DismissImmediate();
		Do("panel 2");
		Assert.Equal("250k", Text("arcade"));

		Do("panel 3");
		Assert.Equal("VOODOO MASTER", GameObject.Find("achievement02").transform.GetChild(0).GetComponent<UILabel>().text);
		// A stored progress of 50 shows as 25%.
		Assert.Equal("25%", GameObject.Find("achievement02").transform.GetChild(2).GetComponent<UILabel>().text);

		Do("panel 4", "slider sound 0.5", "slider music 0.3");
		Assert.All(Object.FindObjectsOfType<SoundVolumeChanger>(), o_changer => Assert.Equal(0.5f, o_changer.audio.volume));
		Assert.Equal(0.3f, MusicPlayer.Instance.MusicVolume);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("SoundVolume"));
		Do("wait 2", "press gameMenu BtnStartContinue");
		// The sound volume set in options must still hold after a game starts.
		Assert.All(Object.FindObjectsOfType<SoundVolumeChanger>(), o_changer => Assert.Equal(0.5f, o_changer.audio.volume));
	}

	[Fact]
	public void ResetButtonForgetsEverythingSaved()
	{
		PlayerPrefs.SetFloat("ArcadeHS", 1000);
		PlayerPrefs.SetFloat("Achievement_01", 2000);
		PlayerPrefs.SetString("trophy_01", "unlocked");
		Start("arcade");
		Do("panel 3", "click Reset", "panel 2", "panel 3");

		Assert.False(PlayerPrefs.HasKey("ArcadeHS"));
		// firstTimeTutorial is removed too, so the new arcade game below shows its tutorial title
		// again.
		Assert.False(PlayerPrefs.HasKey("firstTimeTutorial"));
		Assert.Equal("0%", GameObject.Find("achievement01").transform.GetChild(2).GetComponent<UILabel>().text);
		Do("show trophyRoom", "wait 3");
		Assert.Equal("COLLECTED: 0/6", Text("collected"));
		Do("new arcade");
		Play();
		Do("wait 1");
		Assert.Equal("ARCADE MODE", Text("title2"));
	}

	[Fact]
	public void EffectsFadeFlashAndCleanUp()
	{
		Start("arcade");
		Assert.NotNull(GameObject.Find("hdBackground"));
		Do("wait 0.8");

		// At 0.8 seconds the splash is almost opaque and the first start-game child sits at 0.75
		// alpha.
		Assert.True(GameObject.Find("splash").renderer.material.GetColor("_Color").a > 0.9f);
		Assert.Equal(0.75f, GameObject.Find("startGame").transform.GetChild(0).gameObject.renderer.material.GetColor("_Color").a);
		Assert.NotNull(GameObject.Find("flash"));
		Do("wait 1.5");
		// The flash object is gone 1.5 seconds later.
		Assert.Null(GameObject.Find("flash"));
		Assert.Equal("flash", GameObject.Find("extra3").audio.clip.name);
		Assert.True(GameObject.Find("music").audio.isPlaying);
	}
}
