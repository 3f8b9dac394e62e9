/*
 * Drives the tutorial manager on the example's scene: saved progress, the three-step main
 * sequence, which events fire, screens that pause the game, stand-alone hints, reset, and
 * typed-out text. Screens opened by CheckTutorial or by a fade appear only on later frames, so the
 * tests run Frames before checking them.
 */
using UnityEngine;
using System.Linq;
using Xunit;

public class TutorialTests : SceneTest
{
	[Fact]
	public void StartRestoresSavedProgressAndHidesTheContainers()
	{
		// These keys are set before Build, so the manager's first frame loads them: tutorialState,
		// "TutorialState" plus an index, and "StandAloneTutorials" plus an index plus "Completed".
		PlayerPrefs.SetInt("tutorialState", 1);
		PlayerPrefs.SetInt("TutorialState1", 1);
		PlayerPrefs.SetInt("StandAloneTutorials1Completed", 1);
		Scene.Build();
		TutorialManager manager = Find<TutorialManager>();
		// The containers are shown before the first frame to prove that starting hides them.
		manager.GarageTutorialContainer.IsVisible = manager.GameTutorialContainer.IsVisible = true;
		Engine.Frame();

		Assert.Same(manager, TutorialManager.instance);
		Assert.Equal(1, manager.tutorialState);
		Assert.Equal(new[] { 0, 1, 0 }, manager.Tutorials.Select(t => t.state));
		Assert.Equal(new[] { false, true, false }, manager.StandAloneTutorials.Select(t => t.completed));
		Assert.False(manager.GarageTutorialContainer.IsVisible || manager.GameTutorialContainer.IsVisible);
	}

	[Fact]
	public void MainSequenceAdvancesOneStepACloseAndSavesIt()
	{
		Start();
		// Garage.Start fires startGarage on the first frame, which opens the intro text.
		Assert.True(tutorials.T_TextA.IsVisible);
		tutorials.CloseIntro();
		Assert.Equal(1, PlayerPrefs.GetInt("tutorialState"));
		Assert.Equal("TutorialNew", Application.loadedLevelName);

		Assert.True(tutorials.CheckTutorial("startRace"));
		// The screen fired by CheckTutorial shows after one frame.
		Frames(1);
		Assert.True(tutorials.T_ExplainControlsNew.IsVisible);
		tutorials.CloseGangTutorialNew();
		Assert.Equal(1, PlayerPrefs.GetInt("TutorialState1"));
		Assert.True(tutorials.CheckTutorial("finishRace"));
		Frames(1);
		tutorials.CloseGangRewardScreenNew();

		// The Car Dealer step has two startGarage events, and each call fires the next one: first
		// the dealer, then the ladder progression with the level select panel.
		Assert.True(tutorials.CheckTutorial("startGarage"));
		Assert.True(tutorials.T_ExplainCarDealer.IsVisible);
		tutorials.Close();
		Assert.True(tutorials.CheckTutorial("startGarage"));
		Assert.True(LevelSelect.instance.Panel.IsVisible && tutorials.T_ExplainLadderProgression.IsVisible);
		tutorials.CloseLadderProgressionPart2();
		Assert.Equal(3, PlayerPrefs.GetInt("tutorialState"));

		// At state 3 the sequence is past its end, so no event fires and TutorialsCompleted is
		// true.
		Assert.False(tutorials.CheckTutorial("startGarage"));
		Assert.True(tutorials.TutorialsCompleted);
	}

	[Fact]
	public void CheckTutorialFiresOnlyTheCurrentEvent()
	{
		Start();
		// At state 1, finishRace is not the current event, and openUpgrade is a hint that does not
		// fire while the sequence is unfinished.
		tutorials.tutorialState = 1;
		Assert.False(tutorials.CheckTutorial("finishRace"));
		Assert.False(tutorials.CheckTutorial("openUpgrade"));
		Frames(2);
		Assert.False(tutorials.T_GangRewardScreenNew.IsVisible || tutorials.T_ExplainUpgradesNew.IsVisible);

		// A step with no events returns false and logs "no events".
		tutorials.Tutorials[1].Events.Clear();
		Assert.False(tutorials.CheckTutorial("startRace"));
		Assert.Contains("no events", log.ToString());
	}

	[Fact]
	public void ScreensFadePauseAndSetTheGame()
	{
		Start();
		tutorials.ExplainControlsNew();
		// Thirty frames let each fade finish; while the gang screen shows, timeScale is 0 and the
		// sound is off.
		Frames(30);
		tutorials.ExplainGangTutorialNew();
		Frames(30);
		Assert.Equal(0, Time.timeScale);
		Assert.False(GameManager.instance.audioListener.enabled);
		Assert.False(tutorials.T_ExplainControlsNew.IsVisible);
		Assert.Equal(1, tutorials.T_GangTutorialNew.Opacity);
		tutorials.CloseGangTutorialNew();
		Assert.Equal(1, Time.timeScale);
		Assert.True(GameManager.instance.audioListener.enabled);
		Assert.False(tutorials.T_GangTutorialNew.IsVisible);

		tutorials.ShowItemCustomization();
		// ShowItemCustomization leaves money at 1000, and ExplainUpgrades drops it to 800.
		Assert.Equal(1000, account.Money);
		Assert.Equal("1,000", account.topBar.MoneyLabel.Text);
		tutorials.ExplainUpgrades();
		Assert.Equal(800, account.Money);
		Assert.True(Garage.instance.Customize.IsVisible && Garage.instance.Upgrade.IsVisible && Garage.instance.customizeMenu.UpgradePanel.IsVisible);
		tutorials.CloseGangRace();
		Assert.Equal(Account.GameState.GangRace, account.gameState);
		Assert.Equal("Level1", Application.loadedLevelName);
		// CloseGangRewardScreenPart2 leaves Level1 loaded, and only CloseGangReward loads the
		// garage.
		tutorials.CloseGangRewardScreenPart2();
		Assert.Equal("Level1", Application.loadedLevelName);
		tutorials.CloseGangReward();
		Assert.Equal("Garage", Application.loadedLevelName);
	}

	[Fact]
	public void DealerEnemiesAndDifficultRaceScreensDoTheirOwnWork()
	{
		Start();
		// The dealer screen takes money from 500 to 800.
		tutorials.ExplainCarDealer();
		Assert.Equal(800, account.Money);
		Assert.True(Garage.instance.CarDealer.IsVisible);

		tutorials.tutorialState = 1;
		tutorials.SetDifficultEnemies();
		Assert.Equal(1, tutorials.Tutorials[1].state);
		Assert.All(RaceManager.instance.raceAIs, ai => Assert.Equal(new[] { 500f, 200f }, new[] { ai.maxspeed, ai.engineTorque }));

		tutorials.DifficultRaceEndScreen();
		tutorials.CloseDifficultRaceEndScreen();
		// Closing the difficult race screen moves the sequence to state 2, and the screen is
		// hidden within 30 frames.
		Frames(30);
		Assert.False(tutorials.T_DifficultRaceEndScreen.IsVisible);
		Assert.Equal(2, tutorials.tutorialState);
	}

	[Fact]
	public void CloseAdvancesOnlyAnOpenScreenAndProgressSurvivesANewManager()
	{
		Start();
		// Close with no screen open leaves the state at 0 but still restores time and sound.
		Time.timeScale = 0;
		GameManager.instance.audioListener.enabled = false;
		tutorials.Close();
		Assert.Equal(0, tutorials.tutorialState);
		Assert.Equal(1, Time.timeScale);
		Assert.True(GameManager.instance.audioListener.enabled);

		tutorials.ExplainCatchTheCriminal();
		tutorials.Close();
		Assert.Equal(1, tutorials.tutorialState);
		tutorials.IncreaseState();
		tutorials.IncreaseState();
		Assert.Equal(2, tutorials.tutorialState);

		// A fresh manager with blank tutorials reads state 2, and step 1's state of 1, back from
		// PlayerPrefs.
		TutorialManager again = Scene.Add<TutorialManager>("Again");
		again.Tutorials = tutorials.Tutorials.Select(t => new TutorialManager.Tutorial()).ToList();
		again.StartTutorialManager();
		Assert.Equal(2, again.tutorialState);
		Assert.Equal(1, again.Tutorials[1].state);
	}

	[Fact]
	public void HintOpensAfterCompletionOnlyOnce()
	{
		Start();
		// At state 3 the first openCustomize call returns false while TutorialsCompleted becomes
		// true, and only the second call fires the hint.
		tutorials.tutorialState = 3;
		Assert.False(tutorials.CheckTutorial("openCustomize"));
		Assert.True(tutorials.TutorialsCompleted);
		Assert.True(tutorials.CheckTutorial("openCustomize"));
		Frames(1);
		Assert.True(tutorials.T_ExplainCustomizeNew.IsVisible);

		tutorials.CloseExplainCustomizeNew();
		Assert.Equal(1, PlayerPrefs.GetInt("StandAloneTutorials1Completed"));
		Assert.False(tutorials.CheckTutorial("openCustomize"));

		tutorials.ExplainLevelSelectNew();
		Frames(30);
		tutorials.ExplainLevelSelectNew2();
		Frames(30);
		tutorials.CloseExplainLevelSelectNew();
		Frames(30);
		Assert.False(tutorials.T_ExplainLevelSelectNew.IsVisible || tutorials.T_ExplainLevelSelectNew2.IsVisible);
	}

	[Fact]
	public void ResetStatesZeroesTheSequenceAndKeepsTheHints()
	{
		PlayerPrefs.SetInt("tutorialState", 2);
		PlayerPrefs.SetInt("TutorialState2", 1);
		PlayerPrefs.SetInt("StandAloneTutorials0Completed", 1);
		Start();
		// After the reset and reload, the sequence's saved states are zero, but the hint that was
		// saved as completed stays completed.
		tutorials.ResetStates();
		tutorials.Load();
		Assert.Equal(0, tutorials.tutorialState);
		Assert.Equal(0, tutorials.Tutorials[2].state);
		Assert.True(tutorials.StandAloneTutorials[0].completed);
	}

	[Fact]
	public void TextIsTypedOutWithALongerWaitAfterAPeriod()
	{
		Start();
		dfLabel label = tutorials.T_TextB.GetComponent<TutorialText>().TextToShow;
		label.Text = "a. b";
		tutorials.TextAnimation(tutorials.T_TextB);
		Assert.Equal("a", label.Text);
		// For "a. b", "a" appears at once, "a." about 0.05 seconds later, and "a. b" about 0.23
		// seconds after the period; each range allows roughly one 1/60 second frame either way.
		Assert.InRange(WaitForNext(label), 0.03f, 0.07f);
		Assert.Equal("a.", label.Text);
		Assert.InRange(WaitForNext(label), 0.21f, 0.25f);
		Assert.Equal("a. b", label.Text);
	}

	/// <summary>
	/// Runs up to 60 frames, one second at a timeScale of 1, until the text changes, and returns
	/// the scaled time that passed.
	/// </summary>
	static float WaitForNext(dfLabel label)
	{
		string before = label.Text;
		float start = Time.time;
		for (int i = 0; i < 60 && label.Text == before; i++)
			Engine.Frame();
		return Time.time - start;
	}
}
