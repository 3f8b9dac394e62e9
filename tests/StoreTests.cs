/*
 * Tests the store on the example's scene: pack labels, loading the inventory, credit from paid
 * purchases, and the video, Facebook and cash refuels. Each test calls Start, which builds the
 * scene, runs one frame and finds the store. Unibiller.paid stays false until a test sets it, so
 * purchases fail by default.
 */
using UnityEngine;
using System;
using System.IO;
using Xunit;

public class StoreTests : SceneTest
{
	UnibillManager store;

	/// <summary>
	/// This hides the base Start, so the tests here call this one; it finds the store only after
	/// the first frame has run.
	/// </summary>
	new void Start()
	{
		base.Start();
		store = Find<UnibillManager>();
	}

	[Fact]
	public void PackLabelsShowTheirItem()
	{
		Start();
		UnibillPack pack = Find<UnibillPack>();
		// Index 5 is item 22_p6, with amount 100000 shown as "100,000" and price 0.99 + 5 = 5.99.
		pack.index = 5;
		pack.SetPack();
		Assert.Equal("100,000", pack.transform.FindChild("Reward").GetComponent<dfLabel>().Text);
		Assert.Equal(5.99f.ToString(), pack.transform.FindChild("Price").GetComponent<dfLabel>().Text);
	}

	[Fact]
	public void StoreStartsWithTheShippedInventory()
	{
		Start();
		Assert.Equal(16, Unibiller.AllPurchasableItems.Length);
		Assert.Equal("22_p16", Unibiller.AllPurchasableItems[15].Id);
		store.SpecialOffer4();
		Assert.Contains("Purchase failed: 22_p16", log.ToString());
	}

	[Fact]
	public void StoreWithoutInventoryDeactivatesAndListensToNothing()
	{
		// Resources.Load matches names without their last extension, so this file answers
		// "unibillInventory.json"; once it is moved, Load returns null.
		string inventory = Path.Combine(AppContext.BaseDirectory, "Resources", "unibillInventory.json.txt");
		File.Move(inventory, inventory + ".away");
		// The finally block puts the file back even if Start throws, so later tests still find the
		// inventory.
		try
		{
			Start();
		}
		finally
		{
			File.Move(inventory + ".away", inventory);
		}
		Assert.Contains("You must define your purchasable inventory", log.ToString());
		// FindObjectOfType searches only active objects, so a null here means the store's object
		// was deactivated.
		Assert.Null(Find<UnibillManager>());
		Unibiller.paid = true;
		Unibiller.initiatePurchase(new PurchasableItem { Id = "22_p1" });
		Assert.Equal(500, account.Money);
	}

	[Fact]
	public void PurchasesCreditOnlyWhenPaidAndAsTheirProductSays()
	{
		Start();
		store.BuyPack1();
		Assert.Equal(500, account.Money);
		// The default of -1 shows that nothing was saved after the failed purchase.
		Assert.Equal(-1, PlayerPrefs.GetInt("Money", -1));

		Unibiller.paid = true;
		store.BuyPack1();
		// Pack1 adds 1000 (500 to 1500) and BuyCoins1 adds 10 diamonds; the next two assertions
		// show that BuyPack3 adds 6000 and sets Ads, and that SpecialOffer4 adds 5000 diamonds and
		// sets Ads again.
		Assert.Equal(new object[] { 1500, 10, false }, new object[] { account.Money, account.Diamonds, account.Ads });
		store.BuyCoins1();
		Assert.Equal(new object[] { 1500, 20, false }, new object[] { account.Money, account.Diamonds, account.Ads });
		store.BuyPack3();
		Assert.Equal(new object[] { 7500, 20, true }, new object[] { account.Money, account.Diamonds, account.Ads });
		account.Ads = false;
		store.SpecialOffer4();
		Assert.Equal(new object[] { 7500, 5020, true }, new object[] { account.Money, account.Diamonds, account.Ads });
		Assert.Equal(5020, PlayerPrefs.GetInt("Diamonds"));
		Assert.Equal("5020", account.topBar.DiamondsLabel.Text);

		// With the race interface gone, a purchase still refreshes the top bar: 7500 + 2500 gives
		// "10,000".
		InterfaceManager.instance.gameObject.SetActive(false);
		InterfaceManager.instance = null;
		store.BuyPack2();
		Assert.Equal("10,000", account.topBar.MoneyLabel.Text);
	}

	[Fact]
	public void VideoAdsGrantTheirOwnReward()
	{
		Start();
		// 500 + raceReward 750 = 1250; CoinsForAd then adds freeMoney 200, and 1450 is saved.
		store.DoubleRewardForAd();
		Assert.Equal(1250, account.Money);
		store.CoinsForAd();
		Assert.Equal(1450, PlayerPrefs.GetInt("Money"));
		Garage.instance.FuelShop.IsVisible = true;
		store.RefuelForAd();
		Assert.Equal(10, PlayerPrefs.GetInt("Fuel"));
		Assert.Equal("10", account.topBar.FuelLabel.Text);
		Assert.False(Garage.instance.FuelShop.IsVisible);
	}

	[Fact]
	public void FacebookVisitSetsTheFuelToTen()
	{
		Start();
		// Both shops are opened so the test can check that the refuel closes them.
		Garage.instance.FuelShop.IsVisible = InterfaceManager.instance.Shop.IsVisible = true;
		store.RefuelForFacebook();
		Assert.Contains("Opening https://", log.ToString());
		Assert.Equal(1, PlayerPrefs.GetInt("FacebookRefuel"));
		Assert.Equal(10, PlayerPrefs.GetInt("Fuel"));
		Assert.Equal("10", account.topBar.FuelLabel.Text);
		Assert.False(Garage.instance.FuelShop.IsVisible || InterfaceManager.instance.Shop.IsVisible);
	}

	[Fact]
	public void CashRefuelLeavesTheBalanceAboveZero()
	{
		Start();
		account.Money = 50;
		// Money of 50 equals fuelPrice, which would leave 0, so nothing is charged and both
		// go-to-shop panels open; with 51 the charge leaves 1 and fuel becomes 10.
		store.RefuelForCash();
		Assert.Equal(new[] { 50, 3 }, new[] { account.Money, account.Fuel });
		Assert.True(Garage.instance.GoToShop.IsVisible && InterfaceManager.instance.GoToShop.IsVisible);

		account.Money = 51;
		Garage.instance.FuelShop.IsVisible = InterfaceManager.instance.Shop.IsVisible = true;
		store.RefuelForCash();
		Assert.Equal(new[] { 1, 10 }, new[] { PlayerPrefs.GetInt("Money"), PlayerPrefs.GetInt("Fuel") });
		Assert.Equal("1", account.topBar.MoneyLabel.Text);
		Assert.False(Garage.instance.FuelShop.IsVisible || InterfaceManager.instance.Shop.IsVisible);
	}
}
