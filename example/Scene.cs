/*
 * Builds the objects of one scene in code and fills in their fields. Add makes a game object
 * holding one component, and the helpers Label, Hidden and Tutorial build text labels, hidden
 * sprites and tutorials from trigger and target pairs. Build only adds objects; they get Awake and
 * then Start on the next Engine.Frame, taken in the order they were added, so Build must run
 * before that first frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Builds, in code, the one scene that holds the race's and the garage's objects, with the values
/// their inspectors would hold. The race's objects come first, so that Garage.Start, which fires
/// startGarage, runs after GameManager.Start.
/// </summary>
public static class Scene
{
	/// <summary>
	/// The new game object adds itself to the engine's object list and gets its own Transform; a
	/// null parent leaves it at the root, and the returned component carries the object's name.
	/// </summary>
	public static T Add<T>(string name, Transform parent = null) where T : Component, new()
	{
		GameObject gameObject = new GameObject(name);
		gameObject.transform.parent = parent;
		return gameObject.AddComponent<T>();
	}

	static dfLabel Label(string name, Transform parent, string text)
	{
		dfLabel label = Add<dfLabel>(name, parent);
		label.Text = text;
		return label;
	}

	static dfControl Hidden(string name)
	{
		dfControl control = Add<dfSprite>(name);
		control.IsVisible = false;
		return control;
	}

	/// <summary>
	/// The events come in pairs, trigger then target: the "Race" call below gives two events,
	/// startRace to ExplainControlsNew and finishRace to ShowGangRewardScreenNew.
	/// </summary>
	static TutorialManager.Tutorial Tutorial(string name, params string[] events)
	{
		TutorialManager.Tutorial tutorial = new TutorialManager.Tutorial { Name = name };
		for (int i = 0; i < events.Length; i += 2)
			tutorial.Events.Add(new TutorialManager.Tutorial.Event { TriggerMethod = events[i], TargetMethod = events[i + 1] });
		return tutorial;
	}

	public static void Build()
	{
		Account account = Add<Account>("Account");
		account.Money = 500;
		account.Diamonds = 10;
		account.Fuel = 3;
		account.fuelPrice = 50;
		account.freeMoney = 200;
		account.raceReward = 750;
		// Three cars, priced 800, 2500 and 6000.
		foreach (int price in new[] { 800, 2500, 6000 })
			account.Cars.Add(new Account.Car { Price = price });
		TopBar topBar = Add<TopBar>("TopBar");
		topBar.MoneyLabel = Label("MoneyLabel", topBar.transform, "");
		topBar.DiamondsLabel = Label("DiamondsLabel", topBar.transform, "");
		topBar.FuelLabel = Label("FuelLabel", topBar.transform, "");
		account.topBar = topBar;

		UnibillManager unibillManager = Add<UnibillManager>("UnibillManager");
		// Item i is named "22_p" followed by i + 1, so the names run from 22_p1 to 22_p16, and it
		// costs 0.99 + i, so 22_p6 costs 5.99.
		int[] amounts = { 1000, 2500, 6000, 15000, 40000, 100000, 10, 25, 60, 150, 400, 1000, 2500, 50000, 120000, 5000 };
		for (int i = 0; i < amounts.Length; i++)
		{
			// Indexes 0 to 5, 13 and 14 (items 1 to 6, 14 and 15) are money packs, and the rest
			// are diamond packs.
			bool money = i < 6 || i == 13 || i == 14;
			unibillManager.PurchasableItems.Add(new UnibillManager.PackItem { Name = "22_p" + (i + 1), packType = money ? UnibillManager.PackType.Money : UnibillManager.PackType.Diamonds, Amount = amounts[i], Price = 0.99f + i });
		}
		// The tests find the two child labels by their names, Reward and Price.
		UnibillPack pack = Add<UnibillPack>("Pack1");
		Label("Reward", pack.transform, "");
		Label("Price", pack.transform, "");

		TutorialManager tutorialManager = Add<TutorialManager>("TutorialManager");
		// Each public dfSprite field of TutorialManager gets a hidden sprite with the field's
		// name; any field not ending in "Container" also gets a TutorialText whose label is a
		// child named Text.
		foreach (FieldInfo field in typeof(TutorialManager).GetFields())
		{
			if (field.FieldType != typeof(dfSprite))
				continue;
			dfControl window = Hidden(field.Name);
			field.SetValue(tutorialManager, window);
			if (!field.Name.EndsWith("Container"))
				window.gameObject.AddComponent<TutorialText>().TextToShow = Label("Text", window.transform, "Well done. Drive on");
		}
		// tutorialState indexes this list, so the order is the order in which the steps run.
		tutorialManager.Tutorials = new List<TutorialManager.Tutorial>
		{
			Tutorial("Start", "startGarage", "ShowIntro"),
			Tutorial("Race", "startRace", "ExplainControlsNew", "finishRace", "ShowGangRewardScreenNew"),
			Tutorial("Car Dealer", "startGarage", "ExplainCarDealer", "startGarage", "ExplainLadderProgression"),
		};
		// The hints are saved by their position, so "Open Customize" is stand-alone tutorial 1.
		tutorialManager.StandAloneTutorials = new List<TutorialManager.Tutorial>
		{
			Tutorial("Open Upgrade", "openUpgrade", "ExplainUpgradesNew"),
			Tutorial("Open Customize", "openCustomize", "ExplainCustomizeNew"),
			Tutorial("Open Level Select", "openLevelSelect", "ExplainLevelSelectNew"),
		};

		InterfaceManager interfaceManager = Add<InterfaceManager>("InterfaceManager");
		interfaceManager.topBar = topBar;
		interfaceManager.Shop = Hidden("RaceShop");
		interfaceManager.GoToShop = Hidden("RaceGoToShop");
		GameManager gameManager = Add<GameManager>("GameManager");
		// Program.Print reports this listener's enabled flag as the sound.
		gameManager.audioListener = gameManager.gameObject.AddComponent<AudioListener>();
		RaceManager raceManager = Add<RaceManager>("RaceManager");
		// Two AI cars at speed 100 and torque 40, which the difficult-enemies test expects to rise
		// to 500 and 200.
		for (int i = 0; i < 2; i++)
		{
			RaceAI raceAI = Add<RaceAI>("RaceAI" + i);
			raceAI.maxspeed = 100;
			raceAI.engineTorque = 40;
			raceManager.raceAIs.Add(raceAI);
		}

		Garage garage = Add<Garage>("Garage");
		garage.customizeMenu = Add<CustomizeMenu>("CustomizeMenu");
		garage.customizeMenu.UpgradePanel = Hidden("CustomizeUpgrade");
		garage.FuelShop = Hidden("FuelShop");
		garage.GoToShop = Hidden("GoToShop");
		garage.Customize = Hidden("Customize");
		garage.Upgrade = Hidden("Upgrade");
		garage.Decals = Hidden("Decals");
		garage.CarDealer = Hidden("CarDealer");
		garage.CarDealerHelper1 = Hidden("CarDealerHelper1");
		LevelSelect levelSelect = Add<LevelSelect>("LevelSelect");
		levelSelect.Panel = Hidden("LevelSelectPanel");
		// The level that closing the gang race loads in the tests.
		levelSelect.selectedLevel = "Level1";
		Add<LoadGarage>("LoadGarage");
	}
}
