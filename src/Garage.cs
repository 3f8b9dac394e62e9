/*
 * Holds the garage's panels and shows or hides them. Start starts the tutorial manager and then
 * fires startGarage, so the garage's tutorial steps run whenever the garage starts.
 */
using UnityEngine;

/// <summary>
/// The garage's menus. Entering the garage starts the tutorial and resumes its garage steps.
/// </summary>
public class Garage : MonoBehaviour
{
	public static Garage instance;
	public CustomizeMenu customizeMenu;
	public dfControl FuelShop;
	public dfControl GoToShop;
	public dfControl Customize;
	public dfControl Upgrade;
	public dfControl Decals;
	public dfControl CarDealer;
	public dfControl CarDealerHelper1;
	/// <summary>
	/// ShowCarDealer sets this and EquipCar copies it into Account.currentCar, so the dealer must
	/// be shown before equipping.
	/// </summary>
	public int dealerCar;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		(FindObjectOfType(typeof(TutorialManager)) as TutorialManager).StartTutorialManager();
		TutorialManager.instance.CheckTutorial("startGarage");
	}

	public void SetCredits()
	{
		Account.instance.topBar.UpdateTopBar();
	}

	/// <summary>
	/// The fuel video reward calls this, but only while instance is set.
	/// </summary>
	public void CloseFuelShop()
	{
		FuelShop.IsVisible = false;
	}

	public void OpenGoToShop()
	{
		GoToShop.IsVisible = true;
	}

	public void ShowCustomize()
	{
		Customize.IsVisible = true;
	}

	public void ShowUpgrade()
	{
		Upgrade.IsVisible = true;
	}

	public void SetDecals()
	{
		Decals.IsVisible = true;
	}

	public void ShowCarDealer(int car)
	{
		dealerCar = car;
		CarDealer.IsVisible = true;
	}

	public void ShowCarDealerHelper1()
	{
		CarDealerHelper1.IsVisible = true;
	}

	public void EquipCar()
	{
		Account.instance.currentCar = dealerCar;
	}

	public void LoadTutorial()
	{
		LoadGarage.instance.LoadTutorial();
	}
}
