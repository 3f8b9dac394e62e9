/*
 * Keeps the player's balances. Awake loads them from PlayerPrefs, with the field values as
 * defaults, and MiniSave writes them back. VideoAd plays an ad, and its callback grants the reward
 * chosen by videoState, saves, and refreshes the top bar.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The player's money, diamonds, fuel and ad removal, saved in PlayerPrefs, and the rewards for a
/// watched video ad.
/// </summary>
public class Account : MonoBehaviour
{
	public static Account instance;
	public int Money;
	public int Diamonds;
	public int Fuel;
	public bool Ads;
	public TopBar topBar;
	public List<Car> Cars = new List<Car>();
	public int fuelPrice;
	public int freeMoney;
	public int raceReward;
	public int currentCar;

	public enum VideoState
	{
		DoubleReward,
		Fuel,
		FreeMoney,
	}
	public VideoState videoState;

	public enum GameState
	{
		TutorialPrisonerTransport,
		GangTutorial,
		GangRace,
	}
	public GameState gameState;

	[Serializable]
	public class Car
	{
		public int Price;
	}

	/// <summary>
	/// A saved key wins over the field: with nothing saved, Money keeps the scene's 500.
	/// </summary>
	void Awake()
	{
		instance = this;
		Money = PlayerPrefs.GetInt("Money", Money);
		Diamonds = PlayerPrefs.GetInt("Diamonds", Diamonds);
		Fuel = PlayerPrefs.GetInt("Fuel", Fuel);
		// Ads is stored as 1 or 0.
		Ads = PlayerPrefs.GetInt("Ads", Convert.ToInt32(Ads)) == 1;
	}

	public int GetFuelPrice()
	{
		return fuelPrice;
	}

	public string ConvertMoney(int amount)
	{
		// The format "#,0" with the invariant culture turns 100000 into "100,000".
		return amount.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture);
	}

	public void MiniSave()
	{
		PlayerPrefs.SetInt("Money", Money);
		PlayerPrefs.SetInt("Diamonds", Diamonds);
		PlayerPrefs.SetInt("Fuel", Fuel);
		PlayerPrefs.SetInt("Ads", Convert.ToInt32(Ads));
	}

	public void VideoAd()
	{
		VideoAds.Play(VideoWatched);
	}

	void VideoWatched()
	{
		if (videoState == VideoState.Fuel)
		{
			// The fuel is set to 10, not added to.
			Fuel = 10;

			if (Garage.instance != null)
				Garage.instance.CloseFuelShop();
			if (InterfaceManager.instance != null)
				InterfaceManager.instance.CloseShop();
		}
		else if (videoState == VideoState.FreeMoney)
		{
			Money += freeMoney;
		}
		else
		{
			// DoubleReward, the default state, adds raceReward: 500 + 750 = 1250.
			Money += raceReward;
		}

		MiniSave();
		topBar.UpdateTopBar();
	}
}
