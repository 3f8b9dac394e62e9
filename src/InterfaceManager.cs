/*
 * Holds the race's shop panels. Awake sets instance, and the fuel video reward checks it before
 * closing the shop.
 */
using UnityEngine;

/// <summary>
/// The race's user interface.
/// </summary>
public class InterfaceManager : MonoBehaviour
{
	public static InterfaceManager instance;
	public TopBar topBar;
	public dfControl Shop;
	public dfControl GoToShop;

	void Awake()
	{
		instance = this;
	}

	public void CloseShop()
	{
		Shop.IsVisible = false;
	}

	public void OpenGoToShop()
	{
		GoToShop.IsVisible = true;
	}
}
