/*
 * Runs a guided tutorial as a saved sequence of steps: a list of tutorials, each a list of events
 * that pair a trigger string with the name of a method of this class. Other code reports triggers
 * through CheckTutorial, which invokes the matching method by name. That method fades in a panel,
 * and its paired close method hides the panel and calls IncreaseState to move to the next event.
 * Progress lives in tutorialState and in each tutorial's state, and IncreaseState writes both to
 * PlayerPrefs through Save. Once the main sequence runs out, triggers are matched against one-shot
 * standalone tutorials instead. StartTutorialManager must run first, because it sets the singleton
 * and loads progress.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class TutorialManager : MonoBehaviour
{ 
	/// <summary>
	/// Set by StartTutorialManager, so it stays null until that method has run.
	/// </summary>
	public static TutorialManager instance;
	/// <summary>
	/// Index into Tutorials of the tutorial in progress. It is not serialized, so its value comes
	/// only from Load and IncreaseState.
	/// </summary>
	[System.NonSerialized] public int tutorialState;
	[System.Serializable]
	public class Tutorial
	{
		/// <summary>
		/// Index into Events of the current event. When the tutorial finishes, IncreaseState leaves
		/// it at the last index.
		/// </summary>
		public int state;	
		public bool completed;
		public int index;
		public string Name = string.Empty;
		public List<Event> Events = new List<Event>();
		
		[System.Serializable]
		public class Event
		{
			/// <summary>
			/// CheckTutorial compares a trigger against this string. TargetMethod must name a
			/// parameterless method of TutorialManager, because it is called through Invoke.
			/// </summary>
			public string TriggerMethod;
			public string TargetMethod;
		}
	}
	/// <summary>
	/// List positions double as PlayerPrefs key suffixes in Save and Load, so reordering the list
	/// remaps saved progress.
	/// </summary>
	public List<Tutorial> Tutorials = new List<Tutorial>();
	/// <summary>
	/// Consulted only after the main sequence is completed. Each entry is matched on its first
	/// event alone, and its completed flag is saved by list position.
	/// </summary>
	public List<Tutorial> StandAloneTutorials = new List<Tutorial>();
    public dfSprite GarageTutorialContainer;
    public dfSprite GameTutorialContainer;
    public dfSprite T_TextA;
	public dfSprite T_ExplainControls;
	public dfSprite T_ExplainCatchTheCriminal;
	public dfSprite T_CriminalRewardScreen;
	public dfSprite T_ItemCustomization;	
    public dfSprite T_TextB;
    public dfSprite T_PrisonerTransportRewardScreen;
	public dfSprite T_ExplainCarDealer;
	public dfSprite T_GangIntroduction;
	public dfSprite T_GangIntroductionPart2;
	public dfSprite T_ExplainGangRaces;
	public dfSprite T_GangRewardScreen;	
	public dfSprite T_GangRewardScreenPart2;		
	public dfSprite T_DifficultRaceEndScreen;
	public dfSprite T_ExplainUpgrades;
	public dfSprite T_GangRace;
	public dfSprite T_GangReward;	
	public dfSprite T_ExplainLadderProgression;	
	public dfSprite T_ExplainLadderProgressionPart2;			
	
	public bool TutorialsCompleted;

	public dfSprite T_ExplainCustomizeNew;
	public dfSprite T_ExplainUpgradesNew;
	public dfSprite T_ExplainLevelSelectNew;
	public dfSprite T_ExplainLevelSelectNew2;
	public dfSprite T_ExplainControlsNew;
	public dfSprite T_GangTutorialNew;
	public dfSprite T_GangRewardScreenNew;
	
	/// <summary>
	/// The panel that Close fades and hides. Show methods set it and part-two methods replace it,
	/// so one Close advances state only once for a whole chain of panels.
	/// </summary>
	private dfSprite CurrentTutorial;    
   
 	/// <summary>
 	/// Load restores saved progress before anything is shown, and both containers then start
 	/// hidden.
 	/// </summary>
 	public void StartTutorialManager()
    {
		instance = this;

        Load();
        if (GarageTutorialContainer != null)
			GarageTutorialContainer.IsVisible = false;

		if (GameTutorialContainer != null)		
			GameTutorialContainer.IsVisible = false;		
	}
	
    /// <summary>
    /// Returns true when the trigger started a tutorial step. Example: with tutorialState 2,
    /// Tutorials[2].state 1 and Events[1].TriggerMethod equal to the trigger,
    /// Events[1].TargetMethod is invoked and true is returned.
    /// </summary>
    public bool CheckTutorial(string trigger)
    {  
		if (!TutorialsCompleted)
		{
			// Reaching the end sets TutorialsCompleted and returns false for this call, so
			// standalone tutorials are only checked from the next call on.
			if (tutorialState >= Tutorials.Count)
			{
				Debug.Log("Tutorials Completed");
				TutorialsCompleted = true;
				return false;
			}
			else
			{
				// The garage start trigger is resolved by tutorial name rather than the event
				// table. A Car Dealer tutorial at any state other than 0 or 1 falls through to the
				// table below.
				if (trigger == "startGarage")
				{
					Tutorial tutorial = Tutorials[tutorialState];
	
					if (tutorial.Name == "Start")
					{
						if (GarageTutorialContainer != null)
							GarageTutorialContainer.IsVisible = true;
	
						T_TextA.IsVisible = true;
						return true;
					}
					else if (tutorial.Name == "Car Dealer")
					{
						if (tutorial.state == 0)
						{
							ExplainCarDealer();
							return true;
						}
						else if (tutorial.state == 1)
						{
							(FindObjectOfType(typeof(LevelSelect)) as LevelSelect).showLevelSelect();
							ExplainLadderProgression();
							return true;
						}
					}
				}
    
				if (Tutorials[tutorialState].Events.Count == 0)
				{
					Debug.LogError("This Tutorial has no events!");
					return false;
				}

				// Only the current event of the current tutorial can fire, so triggers for later
				// events are ignored until the steps before them close.
				Tutorial.Event te = Tutorials[tutorialState].Events[Tutorials[tutorialState].state];

				if (te.TriggerMethod == trigger)
				{
					// Invoke looks the method up by name with zero delay, so a misspelt
					// TargetMethod shows up only at run time.
					Invoke(te.TargetMethod, 0);
					return true;
				}
				else
				{
					return false;
				}				
			}
		}
		else
		{
			for (int i = 0; i < StandAloneTutorials.Count; i++)
			{
				// Each standalone tutorial needs at least one event, since Events[0] is read
				// before the completed check. The first uncompleted entry with a matching trigger
				// wins.
				Tutorial.Event te = StandAloneTutorials[i].Events[0];

				if (StandAloneTutorials[i].completed == false)
				{
					if (te.TriggerMethod == trigger)
					{
						Invoke(te.TargetMethod, 0);
						return true;
					}
				}
			}
				
			return false;
		}
    }

	public void ExplainUpgradesNew()
	{
		// Standalone panels do not set CurrentTutorial. Their close methods hide them directly,
		// mark the entry completed and save, without moving the main sequence.
		GarageTutorialContainer.IsVisible = true;
		StartCoroutine(FadeInOpacityAnimation(T_ExplainUpgradesNew));	
	}

	public void CloseExplainUpgradesNew()
	{
		StartCoroutine(FadeOutOpacityAnimation(T_ExplainUpgradesNew));
		
		GarageTutorialContainer.IsVisible = false;
		// The name must match a StandAloneTutorials entry: GetIndex returns -1 when none does, and
		// indexing the list with -1 throws.
		int index = GetIndex("Open Upgrade");
		
		StandAloneTutorials[index].completed = true;
		
		Save();
	}


	public void ExplainCustomizeNew()
	{
		GarageTutorialContainer.IsVisible = true;
		StartCoroutine(FadeInOpacityAnimation(T_ExplainCustomizeNew));	
	}
	
	public void CloseExplainCustomizeNew()
	{
		StartCoroutine(FadeOutOpacityAnimation(T_ExplainCustomizeNew));
		
		GarageTutorialContainer.IsVisible = false;
		int index = GetIndex("Open Customize");
		
		StandAloneTutorials[index].completed = true;
		
		Save();
	}

	public void ExplainLevelSelectNew()
	{
		GarageTutorialContainer.IsVisible = true;
		StartCoroutine(FadeInOpacityAnimation(T_ExplainLevelSelectNew));
	}

	public void ExplainLevelSelectNew2()
	{
		// Cross-fades from the first level select panel to the second, which
		// CloseExplainLevelSelectNew later hides.
		StartCoroutine(FadeOutOpacityAnimation(T_ExplainLevelSelectNew));
		StartCoroutine(FadeInOpacityAnimation(T_ExplainLevelSelectNew2));
	}

	public void CloseExplainLevelSelectNew()
	{		
		StartCoroutine(FadeOutOpacityAnimation(T_ExplainLevelSelectNew2));
		
		GarageTutorialContainer.IsVisible = false;
		int index = GetIndex("Open Level Select");
		
		StandAloneTutorials[index].completed = true;
		
		Save();
	}

	public void ShowIntro()
	{        
		StartCoroutine(FadeInOpacityAnimation(T_TextA));        
	}

    public void CloseIntro()
    {
        // T_TextA is shown without setting CurrentTutorial, so the intro close methods advance
        // state and fade it out themselves instead of going through Close.
        IncreaseState();
        StartCoroutine(FadeOutOpacityAnimation(T_TextA));        

        LoadGarage.instance.LoadTutorialNew();
    }

	public void CloseGarageIntro()
	{
		IncreaseState();
		StartCoroutine(FadeOutOpacityAnimation(T_TextA));        
		
		Garage.instance.LoadTutorial();
	}


	public void ExplainControlsNew()
	{
		GameTutorialContainer.IsVisible = true;
        StartCoroutine(FadeInOpacityAnimation(T_ExplainControlsNew));  
		// Pauses the game under the panel. Fades still run because they step by unscaled time, and
		// Close sets the time scale back to 1.
		Time.timeScale = 0;		
		GameManager.instance.audioListener.enabled = false;
		
		CurrentTutorial = T_ExplainControlsNew;	
	}
	
	public void ExplainGangTutorialNew()
	{
        // Swaps the controls panel for the gang panel and makes the gang panel CurrentTutorial, so
        // the single Close in CloseGangTutorialNew advances state once for both panels.
        StartCoroutine(FadeOutOpacityAnimation(T_ExplainControlsNew));  
		StartCoroutine(FadeInOpacityAnimation(T_GangTutorialNew));  
		
		CurrentTutorial = T_GangTutorialNew;
	}

	public void CloseGangTutorialNew()
	{
		Close();
		GameManager.instance.audioListener.enabled = true;
	}

	public void ShowGangRewardScreenNew()
	{
		GameTutorialContainer.IsVisible = true;
        StartCoroutine(FadeInOpacityAnimation(T_GangRewardScreenNew));  

		CurrentTutorial = T_GangRewardScreenNew;
	}

	public void CloseGangRewardScreenNew()
	{
		Close();	
		GameManager.instance.Quit();		
	}
	
	

	public void ShowTutorialTextA()
	{       
        StartCoroutine(FadeInOpacityAnimation(T_TextA));        
		TextAnimation(T_TextA);
	}

    public void CloseTutorialTextA()
    {
        IncreaseState();
        StartCoroutine(FadeOutOpacityAnimation(T_TextA));        

        LoadGarage.instance.LoadTutorial();
    }

    
    public void ExplainControls()
    {
        GameTutorialContainer.IsVisible = true;
        StartCoroutine(FadeInOpacityAnimation(T_ExplainControls));  
		Time.timeScale = 0;		
		GameManager.instance.audioListener.enabled = false;
        TextAnimation(T_ExplainControls);
		
		CurrentTutorial = T_ExplainControls;
	}

	public void CloseExplainControls()
	{
		Close();
		GameManager.instance.audioListener.enabled = true;
	}
	
	
	public void ExplainCatchTheCriminal()
	{
		GameTutorialContainer.IsVisible = true;
        StartCoroutine(FadeInOpacityAnimation(T_ExplainCatchTheCriminal));  
		Time.timeScale = 0;		
		GameManager.instance.audioListener.enabled = false;
        TextAnimation(T_ExplainCatchTheCriminal);
		
		CurrentTutorial = T_ExplainCatchTheCriminal;
	}

	public void CriminalRewardScreen()
	{
		GameTutorialContainer.IsVisible = true;
        StartCoroutine(FadeInOpacityAnimation(T_CriminalRewardScreen));  
        TextAnimation(T_CriminalRewardScreen);
		
		CurrentTutorial = T_CriminalRewardScreen;
	}

	public void CloseCriminalRewardScreen()
	{
		Close();
	
		GameManager.instance.Quit();
	}


	public void ShowItemCustomization()
	{
		Garage.instance.SetDecals();
		Garage.instance.ShowCustomize();
		
		GarageTutorialContainer.IsVisible = true;
		StartCoroutine(FadeInOpacityAnimation(T_ItemCustomization));  
		
		// Gives a fixed balance of 1000 for the customization step and redraws the top bar with
		// it.
		Account.instance.Money = 1000;
		Account.instance.topBar.UpdateTopBar();
	
        TextAnimation(T_ItemCustomization);
		
		CurrentTutorial = T_ItemCustomization;
	}

    
    public void ShowTutorialTextB()
    {
        GarageTutorialContainer.IsVisible = true;
        StartCoroutine(FadeInOpacityAnimation(T_TextB));        
		TextAnimation(T_TextB);
		
		CurrentTutorial = T_TextB;
	}
	
	public void StartPrisonerTransport()
	{
		Close();
		
		Account.instance.gameState = Account.GameState.TutorialPrisonerTransport;
		LevelSelect.instance.LoadLevel();
	}

	public void PrisonerRewardScreen()
	{
		GameTutorialContainer.IsVisible = true;
        StartCoroutine(FadeInOpacityAnimation(T_PrisonerTransportRewardScreen));
        TextAnimation(T_PrisonerTransportRewardScreen);
		
		CurrentTutorial = T_PrisonerTransportRewardScreen;		
	}

	public void ClosePrisonRewardScreen()
	{
		Close();
	
		GameManager.instance.Quit();
	}

	public void ExplainCarDealer()
	{
		GarageTutorialContainer.IsVisible = true;
        StartCoroutine(FadeInOpacityAnimation(T_ExplainCarDealer));  
        TextAnimation(T_ExplainCarDealer);
		
		CurrentTutorial = T_ExplainCarDealer;
				
		// Sets the balance to exactly the first car's price, so the dealer step can afford that
		// car and nothing dearer.
		Account.instance.Money = Account.instance.Cars[0].Price;
		Account.instance.topBar.UpdateTopBar();
		
		Garage.instance.ShowCarDealer(0);
		Garage.instance.ShowCarDealerHelper1();
	}

	public void GangIntroduction()
	{
		Garage.instance.EquipCar();
		
		GarageTutorialContainer.IsVisible = true;
        StartCoroutine(FadeInOpacityAnimation(T_GangIntroduction));
        TextAnimation(T_GangIntroduction);
		
		CurrentTutorial = T_GangIntroduction;		
	}
	public void GangIntroductionPart2()
	{
		// Hides part one at once instead of fading it out. CurrentTutorial moves to part two, so
		// Close advances state only once.
		T_GangIntroduction.IsVisible = false;

		StartCoroutine(FadeInOpacityAnimation(T_GangIntroductionPart2));
        TextAnimation(T_GangIntroductionPart2);
		
		CurrentTutorial = T_GangIntroductionPart2;
	}

	public void CloseGangIntroduction()
	{
		Close();
		
		Account.instance.gameState = Account.GameState.GangTutorial;
		LevelSelect.instance.LoadLevel();
	}
	
	
	public void ExplainGangRaces()
	{
		GameTutorialContainer.IsVisible = true;
        StartCoroutine(FadeInOpacityAnimation(T_ExplainGangRaces));
        TextAnimation(T_ExplainGangRaces);
		
		CurrentTutorial = T_ExplainGangRaces;
		
		Time.timeScale = 0;		
		GameManager.instance.audioListener.enabled = false;		
	}
	
	public void GangRewardScreen()
	{
		GameTutorialContainer.IsVisible = true;
		StartCoroutine(FadeInOpacityAnimation(T_GangRewardScreen));
        TextAnimation(T_GangRewardScreen);
		
		CurrentTutorial = T_GangRewardScreen;
	}
	
	public void GangRewardScreenPart2()
	{
		// Hides the panel held in CurrentTutorial, which is T_GangRewardScreen when
		// GangRewardScreen ran first. This line throws if CurrentTutorial is null.
		CurrentTutorial.IsVisible = false;

		StartCoroutine(FadeInOpacityAnimation(T_GangRewardScreenPart2));
        TextAnimation(T_GangRewardScreenPart2);
		
		CurrentTutorial = T_GangRewardScreenPart2;	
	}	
	
	public void CloseGangRewardScreenPart2()
	{
		Close();
		
		Account.instance.gameState = Account.GameState.GangRace;
		GameManager.instance.Retry();
	}

	
	public void SetDifficultEnemies()
	{		
		for (int i = 0; i < RaceManager.instance.raceAIs.Count; i++)
		{
			// Multiplies every AI's speed and torque by 5; for example, a maxspeed of 40 becomes
			// 200. No panel is shown here, so state is advanced directly.
			RaceManager.instance.raceAIs[i].maxspeed *= 5;
			RaceManager.instance.raceAIs[i].engineTorque *= 5;
		}		
		IncreaseState();
	}

	public void DifficultRaceEndScreen()
	{
		GameTutorialContainer.IsVisible = true;
		StartCoroutine(FadeInOpacityAnimation(T_DifficultRaceEndScreen));
        TextAnimation(T_DifficultRaceEndScreen);
		
		CurrentTutorial = T_DifficultRaceEndScreen;
	}
	public void CloseDifficultRaceEndScreen()
	{
		Close();
	
		GameManager.instance.Quit();
	}

	public void ExplainUpgrades()
	{
        GarageTutorialContainer.IsVisible = true;
        StartCoroutine(FadeInOpacityAnimation(T_ExplainUpgrades));
        TextAnimation(T_ExplainUpgrades);
		
		CurrentTutorial = T_ExplainUpgrades;
		
		// As in ExplainCarDealer, the balance becomes the first car's price before the upgrade
		// menu opens.
		Account.instance.Money = Account.instance.Cars[0].Price;
		Account.instance.topBar.UpdateTopBar();
		
		Garage.instance.ShowUpgrade();
		Garage.instance.customizeMenu.OpenUpgrade();
	}
	
	public void StartGangRace()
	{
		GarageTutorialContainer.IsVisible = true;
		StartCoroutine(FadeInOpacityAnimation(T_GangRace));
        TextAnimation(T_GangRace);
		
		CurrentTutorial = T_GangRace;
	}

	public void CloseGangRace()
	{
		Close();
		
		Account.instance.gameState = Account.GameState.GangRace;
		LevelSelect.instance.LoadLevel();
	}
	
	public void GangReward()
	{
		GameTutorialContainer.IsVisible = true;
		StartCoroutine(FadeInOpacityAnimation(T_GangReward));
        TextAnimation(T_GangReward);
		
		CurrentTutorial = T_GangReward;
	}

	public void CloseGangReward()
	{
		Close();
	
		GameManager.instance.Quit();
	}
	
	public void ExplainLadderProgression()
	{
		GarageTutorialContainer.IsVisible = true;
		StartCoroutine(FadeInOpacityAnimation(T_ExplainLadderProgression));
		
		CurrentTutorial = T_ExplainLadderProgression;
	}
	
	public void ExplainLadderProgressionPart2()
	{
		T_ExplainLadderProgression.IsVisible = false;
		StartCoroutine(FadeInOpacityAnimation(T_ExplainLadderProgressionPart2));
		
		CurrentTutorial = T_ExplainLadderProgressionPart2;
	}
	
	public void CloseLadderProgressionPart2()
	{
		Close();
	}

    /// <summary>
    /// The typewriter reveal starts only when the panel carries a TutorialText; other panels just
    /// fade in.
    /// </summary>
    public void TextAnimation(dfSprite window)
    {       
        TutorialText text = window.GetComponent<TutorialText>();
        if (text != null)
        {
            text.ShowText();
        }
    }

	public void Close()
	{		
		// With no CurrentTutorial, nothing advances, so a second Close does not move state again.
		// The time scale and audio are still restored.
		if (CurrentTutorial != null)	
		{
			if (GarageTutorialContainer != null)
				GarageTutorialContainer.IsVisible = false;
				
			if (GameTutorialContainer != null)
				GameTutorialContainer.IsVisible = false;
	
			StartCoroutine(FadeOutOpacityAnimation(CurrentTutorial));        
			
			CurrentTutorial.IsVisible = false;				
			CurrentTutorial = null;
			
			IncreaseState();
		}

		// Undoes the pause set by the in-game explain methods.
		Time.timeScale = 1;		
		
		if (GameManager.instance != null)
			GameManager.instance.audioListener.enabled = true;
	}
	
	/// <summary>
	/// Moves to the next event, or past the last event to the next tutorial. With 3 events, state 2
	/// advances tutorialState and leaves state at 2. The progress is saved.
	/// </summary>
	public void IncreaseState()
	{
		// Requires tutorialState to be below Tutorials.Count. CheckTutorial stops at that bound,
		// but this method does not check it.
		Tutorial tutorial = Tutorials[tutorialState];
		
		if (tutorial.state+1 >= tutorial.Events.Count)
		{
			tutorialState++;			
		}
		else
		{
			tutorial.state++;
		}		
		Save();
	}
	/// <summary>
	/// Zeroes only the saved main-sequence keys. The standalone completed keys and the in-memory
	/// fields stay as they are until Load reads the keys back.
	/// </summary>
	public void ResetStates()
	{
		for (int i = 0; i < Tutorials.Count; i++)
		{
			PlayerPrefs.SetInt("TutorialState"+i, 0);			
		}
		PlayerPrefs.SetInt("tutorialState", 0);			
	}
	
	public void Save()
	{		
		for (int i = 0; i < Tutorials.Count; i++)
		{
			PlayerPrefs.SetInt("TutorialState"+i, Tutorials[i].state);
		}
		PlayerPrefs.SetInt("tutorialState", tutorialState);			

		for (int j = 0; j < StandAloneTutorials.Count; j++)
		{
			// Booleans are stored as 1 or 0, since PlayerPrefs has no bool type.
			PlayerPrefs.SetInt("StandAloneTutorials"+j+"Completed", Convert.ToInt32(StandAloneTutorials[j].completed));
		}
	}
	
	public void Load()
	{		
		for (int i = 0; i < Tutorials.Count; i++)
		{
			Tutorials[i].state = PlayerPrefs.GetInt("TutorialState"+i, 0);
		}
		
		tutorialState = PlayerPrefs.GetInt("tutorialState", 0);

		for (int j = 0; j < StandAloneTutorials.Count; j++)
		{
			// A missing key reads as 0, so with no saved data every standalone tutorial loads as
			// not completed.
			StandAloneTutorials[j].completed =  Convert.ToBoolean(PlayerPrefs.GetInt("StandAloneTutorials"+j+"Completed"));
		}
	}

	/// <summary>
	/// Linear search by Name. The first match wins when names are duplicated, and -1 means no
	/// match.
	/// </summary>
	private int GetIndex(string tutorialName)
	{
		for (int i = 0; i < StandAloneTutorials.Count; i++)
		{
			if (StandAloneTutorials[i].Name == tutorialName)
			{
				return i;
			}
		}
		
		return -1;
	}

	//gets an element based on opacity 0 to 1
	IEnumerator FadeInOpacityAnimation(dfControl item)
	{
		// The step size is fixed from the first frame's unscaled time. At 60 fps the step is about
		// 0.056, so the fade takes about 18 frames, or 0.3 s if the frame rate holds.
		float speed = Time.unscaledDeltaTime / 0.3f;
		
		if (item != null)
		{
			item.Opacity = 0;
			item.IsVisible = true;
			
			while (item.Opacity <= 0.99f)
			{
				item.Opacity += speed;
				yield return new WaitForEndOfFrame();
			}
		
			// Snaps to exactly 1, since the loop exits once opacity has passed 0.99.
			item.Opacity = 1;
		}
		
		yield return null;
	}
	
	//gets an element based on opacity 1 to 0
	IEnumerator FadeOutOpacityAnimation(dfControl item)
	{
		float speed = Time.unscaledDeltaTime / 0.3f;
		
		if (item != null)
		{
			item.IsVisible = true;
			item.Opacity = 1;
			
			while (item.Opacity >= 0.01f)
			{
				item.Opacity -= speed;
				yield return new WaitForEndOfFrame();
			}
		
			// Hidden at the end, with opacity back at 1, so showing the panel later by IsVisible
			// alone displays it fully.
			item.IsVisible = false;
			item.Opacity = 1;
		}
		
		yield return null;
	}

}
