/*
 * Plays the game end to end through Game.Run, the host's own command path, and checks two kinds of
 * result: lines printed to the console, such as sounds, ads, URLs and quits, and state left in
 * Engine's objects, PlayerPrefs, Parameters and Time. All of these are static and outlive a test,
 * so the constructor resets them and parallel runs are switched off for the assembly. Console
 * output goes to one StringWriter per test, and Run hands back only the part its own commands
 * wrote.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example in MainMenuScene with fresh PlayerPrefs, Parameters and timeScale,
/// and plays through it with the example's own commands.
/// </summary>
public class GameTests
{
	readonly StringWriter output = new StringWriter();

	public GameTests()
	{
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		Parameters.Variables.Sound = Parameters.Variables.IsReady = Parameters.Variables.isGameSlow = Parameters.Variables.isGamePaused = false;
		Parameters.Constants.TimeLimit = 0;
		Console.SetOut(output);
		Game.Start();
	}

	string Run(params string[] commands)
	{
		// Game.Run's result is ignored, so quit stops nothing here; the commands' output is found
		// from the writer's length before them.
		int start = output.GetStringBuilder().Length;
		foreach (string command in commands)
			Game.Run(command);
		return output.ToString().Substring(start);
	}

	/// <summary>
	/// Get takes the first object of that name, shown or not, and throws when there is none; for a
	/// name shared by a card panel and its button, such as Level2, that is the panel. Shown asks
	/// whether any object of the name is active in the hierarchy.
	/// </summary>
	static GameObject Get(string name) { return Engine.Objects.First(o => o.name == name); }
	static bool Shown(string name) { return Engine.Objects.Any(o => o.name == name && o.activeInHierarchy); }
	static Rigidbody Train { get { return Get("Train").GetComponent<Rigidbody>(); } }
	/// <summary>
	/// Counting lines that start with the text proves that a sound or an ad came exactly once.
	/// </summary>
	static int Lines(string text, string start) { return text.Split('\n').Count(l => l.StartsWith(start)); }

	void StartLevel(int level)
	{
		// Unlocking every level up to the wanted one makes its card, the highest unlocked, the one
		// shown when the selection opens, so its button can be clicked.
		for (int i = 1; i <= level; i++)
			PlayerPrefs.SetInt("Level" + i, 1);
		Run("click PlayButton", "click Level" + level);
	}

	/// <summary>
	/// Dismisses the instructions, sets the throttle to 10, runs four seconds, brakes and waits
	/// four more; the win tests rely on this ending in MissionComplete for the levels they play.
	/// </summary>
	string Win() { return Run("click Play", "slide 10", "wait 4", "click BreakOn", "wait 4"); }

	// The saved setting, the shared flag, the menu music and the sound button all tell one state.
	static void AssertSound(bool on)
	{
		Assert.Equal(on ? 1 : 0, PlayerPrefs.GetInt("sound"));
		Assert.Equal(on, Parameters.Variables.Sound);
		Assert.Equal(on, Get("Main Camera").GetComponent<AudioSource>().isPlaying);
		Assert.Equal(!on, Shown("Soundoff"));
	}

	[Fact]
	public void MainMenuStartTurnsSoundOnAndUnlocksLevelOne()
	{
		AssertSound(true);
		Assert.Equal(1, PlayerPrefs.GetInt("Level1"));
	}

	[Fact]
	public void SoundToggleIsSavedAndRestoredWhenTheMenuReturns()
	{
		Run("click Soundon");
		Assert.Equal(0, PlayerPrefs.GetInt("sound"));
		Assert.False(Parameters.Variables.Sound);
		// Going to the selection and back rebuilds the menu from scratch through Engine.Load, so
		// the sound state checked after it is set up anew by the new menu's scripts rather than
		// kept in its objects.
		Run("click PlayButton", "click Back");
		Assert.Equal("MainMenuScene", Application.loadedLevelName);
		AssertSound(false);
		Run("click Soundoff");
		AssertSound(true);
	}

	[Fact]
	public void PlayShowsAnAdAndOpensLevelSelection()
	{
		Assert.Contains("AdMob interstitial shown", Run("click PlayButton"));
		Assert.Equal("LevelSelectionScene", Application.loadedLevelName);
	}

	[Fact]
	public void RateYesOpensTheMarketAndNoCloses()
	{
		Run("click LogoButton");
		Assert.True(Shown("rateus"));
		Assert.Contains("OpenURL market://details?id=" + Parameters.Constants.PACKAGE_NAME, Run("click Yes"));
		Run("click No");
		Assert.False(Shown("rateus"));
	}

	[Fact]
	public void BackOpensTheExitDialogWhoseYesQuitsEvenAfterRate()
	{
		Run("click RateButton", "click No");
		Assert.Contains("StartApp exit ad shown", Run("back"));
		Assert.True(Shown("ExitScreen"));
		string yes = Run("click Yes");
		Assert.Contains("StartApp ad shown", yes);
		Assert.Contains("Application.Quit", yes);
		Assert.DoesNotContain("OpenURL", yes);
	}

	[Fact]
	public void StartAppBackPluginQuitsOnceNoExitAdIsLoaded()
	{
		// StartAppWrapper.onBackPressed shows a loaded exit ad once and then returns false, so the
		// first Escape goes to the ad and the second quits.
		Assert.DoesNotContain("Application.Quit", Run("back"));
		Assert.Contains("Application.Quit", Run("back"));
	}

	[Fact]
	public void LevelSelectionShowsTheHighestUnlockedCardAndLocksTheNext()
	{
		PlayerPrefs.SetInt("Level2", 1);
		Run("click PlayButton");
		Assert.True(Shown("Level2") && !Shown("Level1"));
		Run("click next");
		Assert.True(Shown("Level3") && Shown("Locked"));
		// The locked card's button is not active, so Run prints its message instead of clicking.
		Assert.Contains("No active button Level3", Run("click Level3"));
		Run("click previous");
		Assert.False(Shown("Locked"));
		Run("click Level2");
		Assert.Equal("Level", Application.loadedLevelName);
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
	}

	[Fact]
	public void BrowsingStopsAtCardsOneAndTen()
	{
		Run("click PlayButton", "click previous");
		Assert.True(Shown("Level1"));
		// Eleven clicks from card 1 try to run past card 10; the count below takes Level objects
		// directly under Canvas, the card panels and not their buttons, and finds exactly one
		// whose own flag is set.
		for (int i = 0; i < 11; i++)
			Run("click next");
		Assert.True(Shown("Level10"));
		Assert.Equal(1, Engine.Objects.Count(o => o.name.StartsWith("Level") && o.transform.parent.name == "Canvas" && o.activeSelf));
	}

	[Fact]
	public void BackFromLevelSelectionReturnsToTheMenu()
	{
		Run("click PlayButton", "back");
		Assert.Equal("MainMenuScene", Application.loadedLevelName);
	}

	[Fact]
	public void LevelSetUpPlacesTheTrainAndSetsTimerLightSkyAndMarkers()
	{
		StartLevel(9);
		// Level 9's point is (-87.7, 2.2, 296.71), so the train starts 25 units short of it in z.
		Assert.Equal(new Vector3(-87.7f, 2.2f, 271.71f), Get("Train").transform.position);
		Assert.True(Get("Train").GetComponent<SplineController>().goInReverse);
		Assert.Equal(0.2f, Get("Directional Light").GetComponent<Light>().intensity);
		Assert.Equal("Skybox9", Get("Main Camera").GetComponent<Skybox>().material.name);
		Assert.Equal(Get("Point9").transform.position, Get("Marker").transform.position);
		Run("wait 1");
		Assert.Equal("01:33", Get("Timer").GetComponent<UnityEngine.UI.Text>().text);
	}

	[Fact]
	public void ThrottleDrivesTheTrainAndTheBrakeFreezesItOnlyUnderSpeedOne()
	{
		StartLevel(1);
		Run("click Play", "slide 10", "wait 2");
		Assert.Equal(4f, Train.velocity.magnitude, 1);
		Assert.Equal("Speed : 4KM/H", Get("Speed").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal(0.04f, Get("Train").GetComponent<AudioSource>().pitch, 2);
		Run("click BreakOn", "wait 1");
		Assert.True(Shown("BreakOff"));
		Assert.Equal(RigidbodyConstraints.None, Train.constraints);
		// At 2.5 s after braking the train is frozen at speed 0, while at 1 s its constraints were
		// still None.
		Run("wait 1.5");
		Assert.NotEqual(RigidbodyConstraints.None, Train.constraints);
		Assert.Equal(0f, Train.velocity.magnitude);
		Run("click BreakOff", "wait 1");
		Assert.Equal(RigidbodyConstraints.None, Train.constraints);
		Assert.Equal(1f, Train.velocity.magnitude, 1);
	}

	[Fact]
	public void ReverseButtonsShowOnlyWhenNearlyStoppedAndReverseDrivesBack()
	{
		StartLevel(1);
		Run("click Play", "wait 0.1");
		Assert.False(Shown("ReverseOn"));
		Run("click BreakOn", "wait 1");
		Assert.True(Shown("ReverseOn"));
		float stop = Get("Train").transform.position.z;
		Run("slide 10", "click ReverseOn");
		Assert.True(Shown("ReverseOff"));
		Run("click BreakOff", "wait 1");
		// Reverse must carry the train to a lower z than where it stopped, and both reverse
		// buttons hide once it moves again.
		Assert.True(Get("Train").transform.position.z < stop);
		Assert.False(Shown("ReverseOn") || Shown("ReverseOff"));
	}

	[Fact]
	public void StoppingAtThePointWinsAndUnlocksTheNextLevel()
	{
		StartLevel(1);
		string played = Win();
		Assert.True(Shown("MissionComplete"));
		Assert.Equal(1, Lines(played, "Sound LevelComplete"));
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
		Assert.Equal(1, PlayerPrefs.GetInt("Level2"));
		Assert.Equal(0, Time.timeScale);
		// A pause and a resume after the win must not count it again, so Level3 stays locked.
		Run("click Pause", "click Resume", "wait 2");
		Assert.False(PlayerPrefs.HasKey("Level3"));
		Run("click Next");
		Assert.Equal("LevelSelectionScene", Application.loadedLevelName);
		Assert.True(Shown("Level2"));
	}

	[Fact]
	public void WinningLevelTenUnlocksNothingMore()
	{
		StartLevel(10);
		Win();
		Assert.True(Shown("MissionComplete"));
		Assert.Equal(10, PlayerPrefs.GetInt("CurrentLevel"));
		Assert.False(PlayerPrefs.HasKey("Level11"));
	}

	[Fact]
	public void RunningOutOfTimeShowsGameOverWithOneAdAndOneSound()
	{
		StartLevel(1);
		// wait 31 runs 1860 frames, enough for level 1's timer to reach 00:00.
		string played = Run("click Play", "wait 31");
		Assert.True(Shown("GameOver"));
		Assert.Equal("00:00", Get("Timer").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal(1, Lines(played, "AdMob interstitial shown"));
		Assert.Equal(1, Lines(played, "Sound LevelFail"));
		Assert.Equal(0, Time.timeScale);
		Run("click Retry");
		Assert.Equal("Level", Application.loadedLevelName);
		Assert.False(Shown("GameOver"));
		Run("click Play", "wait 31", "back");
		Assert.Equal("LevelSelectionScene", Application.loadedLevelName);
	}

	[Fact]
	public void BackIsIgnoredUnderTheInstructionsUntilPlay()
	{
		StartLevel(1);
		Assert.True(Shown("Instructions"));
		Run("back");
		Assert.False(Shown("GamePause"));
		Run("click Play", "back");
		Assert.False(Shown("Instructions"));
		Assert.True(Shown("GamePause"));
	}

	[Fact]
	public void PauseStopsTheTrainAndBackResumesIt()
	{
		StartLevel(1);
		Run("click Play", "click Pause");
		Assert.True(Shown("GamePause"));
		Assert.True(Parameters.Variables.isGamePaused);
		Vector3 paused = Get("Train").transform.position;
		Run("wait 1");
		Assert.Equal(paused, Get("Train").transform.position);
		Run("back");
		Assert.False(Shown("GamePause"));
		Assert.False(Parameters.Variables.isGamePaused);
		Run("click BreakOn", "wait 2");
		Assert.Equal(0f, Train.velocity.magnitude);
		Run("back");
		Assert.True(Parameters.Variables.isGamePaused);
		Run("click Resume");
		Assert.False(Shown("GamePause"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void LightHornAndCameraButtons()
	{
		StartLevel(1);
		Run("click Play", "click Light");
		Assert.True(Shown("Headlight"));
		Assert.Contains("Sound Horn", Run("click Horn"));
		Run("click Camera");
		Assert.True(Shown("SideView") && !Shown("CabView"));
		Run("click Camera", "click Camera", "click Light");
		Assert.True(Shown("CabView") && !Shown("TopView"));
		Assert.False(Shown("Headlight"));
	}

	[Fact]
	public void SplineTesterStartsWithABurstAndDrawsItsPredictedPath()
	{
		StartLevel(1);
		// No frame has run since the Level scene loaded, so this velocity is what the train's
		// Start set, before any physics step.
		Assert.Equal(new Vector3(0, 0, 2), Train.velocity);
		// The gizmos command calls OnDrawGizmos once, and each segment of the predicted path
		// prints one Gizmo line.
		Assert.Equal(20, Lines(Run("gizmos"), "Gizmo line"));
	}
}
