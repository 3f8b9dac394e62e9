/*
 * Connects the shop to the Unibill purchasing library. Start checks for the inventory resource,
 * subscribes handlers, initialises the biller and caches its items, and the buy methods start
 * purchases by position in that cache. When a purchase completes, onPurchased maps the product id
 * to an entry of PurchasableItems, credits money or diamonds, saves and refreshes the shown
 * balance. The remaining methods trade fuel or rewards for video ads, a social page visit or
 * in-game money.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UnibillManager: MonoBehaviour
{	
	/// <summary>
	/// Cached in Start from Unibiller.AllPurchasableItems. The buy methods index it directly, so
	/// they need at least 16 items and must run after Start.
	/// </summary>
	private PurchasableItem[] items;
	public Account account;
	
	/// <summary>
	/// Reward amounts and prices per pack. onPurchased reads positions 0 to 15 by product id, and
	/// UnibillPack reads entries for display.
	/// </summary>
	public List<PackItem> PurchasableItems = new List<PackItem>();	
	public enum PackType
	{
		Money,
		Diamonds,
	}
	
	[Serializable]
	public class PackItem
	{
		public string Name;	
		public PackType packType;
		public int Amount;
		public float Price;
	}
		
	void Start()
	{        
        // Without the inventory resource, the whole object is deactivated before any handler is
        // subscribed.
        if (Resources.Load("unibillInventory.json") == null)
        {
            Debug.LogError("You must define your purchasable inventory within the inventory editor!");
            gameObject.SetActive(false);
            return;
        }
		
        Unibiller.onBillerReady += onBillerReady;
        Unibiller.onTransactionsRestored += onTransactionsRestored;
        Unibiller.onPurchaseCancelled += onCancelled;
        Unibiller.onPurchaseFailed += onFailed;
        Unibiller.onPurchaseCompleteEvent += onPurchased;
        Unibiller.Initialise();
        items = Unibiller.AllPurchasableItems;
		
		if (account == null)
			account = FindObjectOfType(typeof(Account)) as Account;
    }
	
	void onBillerReady(UnibillState state)
    {
    }
	
    void onTransactionsRestored(bool success)
    {
        Debug.Log("Transactions restored.");
    }
    
    void onPurchased(PurchaseEvent e)
    {
        Debug.Log("Purchase OK: " + e.PurchasedItem.Id);
        Debug.Log(string.Format("{0} has now been purchased {1} times.",
                                e.PurchasedItem.name, Unibiller.GetPurchaseCount(e.PurchasedItem)));
		
		if (account == null)
			account = FindObjectOfType(typeof(Account)) as Account;
		
		// Each id credits the pack at the matching list position; for example, 22_p3 sets Ads and
		// adds PurchasableItems[2].Amount to Money. Packs 1, 2, 7 and 8 leave Ads unchanged, and
		// an unlisted id credits nothing but still saves and refreshes.
		if (e.PurchasedItem.Id == "22_p1")
		{						
			Account.instance.Money += PurchasableItems[0].Amount;			
		}
		else if (e.PurchasedItem.Id == "22_p2")
		{						
			Account.instance.Money += PurchasableItems[1].Amount;						
		}
		else if (e.PurchasedItem.Id == "22_p3")
		{						
			Account.instance.Ads = true;
			Account.instance.Money += PurchasableItems[2].Amount;										
		}
		else if (e.PurchasedItem.Id == "22_p4")
		{						
			Account.instance.Ads = true;
			Account.instance.Money += PurchasableItems[3].Amount;									
		}
		else if (e.PurchasedItem.Id == "22_p5")
		{						
			Account.instance.Ads = true;
			Account.instance.Money += PurchasableItems[4].Amount;		
		}
		else if (e.PurchasedItem.Id == "22_p6")
		{						
			Account.instance.Ads = true;
			Account.instance.Money += PurchasableItems[5].Amount;									
		}
		else if (e.PurchasedItem.Id == "22_p7")
		{						
			Account.instance.Diamonds += PurchasableItems[6].Amount;									
		}
		else if (e.PurchasedItem.Id == "22_p8")
		{						
			Account.instance.Diamonds += PurchasableItems[7].Amount;									
		}
		else if (e.PurchasedItem.Id == "22_p9")
		{						
			Account.instance.Ads = true;
			Account.instance.Diamonds += PurchasableItems[8].Amount;									
		}
		else if (e.PurchasedItem.Id == "22_p10")
		{						
			Account.instance.Ads = true;
			Account.instance.Diamonds += PurchasableItems[9].Amount;									
		}
		else if (e.PurchasedItem.Id == "22_p11")
		{						
			Account.instance.Ads = true;
			Account.instance.Diamonds += PurchasableItems[10].Amount;									
		}
		else if (e.PurchasedItem.Id == "22_p12")
		{						
			Account.instance.Ads = true;
			Account.instance.Diamonds += PurchasableItems[11].Amount;									
		}
		else if (e.PurchasedItem.Id == "22_p13")
		{						
			Account.instance.Ads = true;
			Account.instance.Diamonds += PurchasableItems[12].Amount;									
		}
		else if (e.PurchasedItem.Id == "22_p14")
		{						
			Account.instance.Ads = true;
			Account.instance.Money += PurchasableItems[13].Amount;									
		}
		else if (e.PurchasedItem.Id == "22_p15")
		{						
			Account.instance.Ads = true;
			Account.instance.Money += PurchasableItems[14].Amount;									
		}
		else if (e.PurchasedItem.Id == "22_p16")
		{						
			Account.instance.Ads = true;
			Account.instance.Diamonds += PurchasableItems[15].Amount;									
		}
				
		// Saves right after crediting. The balance is then redrawn through InterfaceManager when
		// it exists, otherwise through the Garage found in the scene.
		Account.instance.MiniSave();
		
		if (InterfaceManager.instance != null)
		{
			InterfaceManager.instance.topBar.UpdateTopBar();
		}
		else
		{
			Garage garage = FindObjectOfType(typeof(Garage)) as Garage;
			garage.SetCredits();
		}
    }    
	
	void onCancelled(PurchasableItem item)
    {
        Debug.Log("Purchase cancelled: " + item.Id);
    }
    
    void onFailed(PurchasableItem item)
    {
        Debug.Log("Purchase failed: " + item.Id);
    }
	
	
	/// <summary>
	/// Buy methods pass items by fixed position; the reward that follows is decided by the product
	/// id in onPurchased, not by this position.
	/// </summary>
	public void BuyPack1()
	{
		Unibiller.initiatePurchase(items[0]);
	} 
		
	public void BuyPack2()
	{
		Unibiller.initiatePurchase(items[1]);
	} 
		
	public void BuyPack3()
	{
		Unibiller.initiatePurchase(items[2]);
	} 
		
	public void BuyPack4()
	{
		Unibiller.initiatePurchase(items[3]);
	} 
		
	public void BuyPack5()
	{
		Unibiller.initiatePurchase(items[4]);
	} 
		
	public void BuyPack6()
	{
		Unibiller.initiatePurchase(items[5]);
	} 
		
	public void BuyCoins1()
	{
		Unibiller.initiatePurchase(items[6]);
	} 
	
	public void BuyCoins2()
	{
		Unibiller.initiatePurchase(items[7]);
	} 
	
	public void BuyCoins3()
	{
		Unibiller.initiatePurchase(items[8]);
	} 
	
	public void BuyCoins4()
	{
		Unibiller.initiatePurchase(items[9]);
	} 
	
	public void BuyCoins5()
	{
		Unibiller.initiatePurchase(items[10]);
	} 
	
	public void BuyCoins6()
	{
		Unibiller.initiatePurchase(items[11]);
	} 
		
	public void SpecialOffer1()
	{
		Unibiller.initiatePurchase(items[12]);
	} 
		
	public void SpecialOffer2()
	{
		Unibiller.initiatePurchase(items[13]);
	} 
	
	public void SpecialOffer3()
	{
		Unibiller.initiatePurchase(items[14]);
	} 
	
	public void SpecialOffer4()
	{
		Unibiller.initiatePurchase(items[15]);
	} 


	public void DoubleRewardForAd()
	{
		// Each ad method records in videoState which reward the ad is for, then starts the ad
		// through VideoAd.
		Account.instance.videoState = Account.VideoState.DoubleReward;
		Account.instance.VideoAd();
	}
	
	public void RefuelForAd()
	{
		Account.instance.videoState = Account.VideoState.Fuel;
		Account.instance.VideoAd();
	}
	
	public void RefuelForFacebook()
	{
		// Opens a social page, records in PlayerPrefs that this refuel was used, sets fuel to 10
		// and closes whichever fuel shop is open.
		Application.OpenURL("https://www.facebook.com/WelbeVel");
	
		PlayerPrefs.SetInt("FacebookRefuel", 1);
		
		Account.instance.Fuel = 10;
		Account.instance.MiniSave();
		Account.instance.topBar.UpdateTopBar();
		
		if (Garage.instance != null)
		{
			Garage.instance.CloseFuelShop();
		}
		if (InterfaceManager.instance != null)
		{
			InterfaceManager.instance.CloseShop();
		}
	}
	
	public void CoinsForAd()
	{
		Account.instance.videoState = Account.VideoState.FreeMoney;
		Account.instance.VideoAd();
	}
	
	public void RefuelForCash()
	{		
		// Requires a balance strictly above the fuel price. With Money 100 and a price of 100 the
		// difference is 0, so the player is sent to the shop instead.
		if (Account.instance.Money - Account.instance.GetFuelPrice() > 0)
		{
			Account.instance.Money -= Account.instance.GetFuelPrice();
			Account.instance.Fuel = 10;
			Account.instance.MiniSave();
			Account.instance.topBar.UpdateTopBar();
			
			if (Garage.instance != null)
			{
				Garage.instance.CloseFuelShop();
			}
			if (InterfaceManager.instance != null)
			{
				InterfaceManager.instance.CloseShop();
			}
		}
		else
		{
			// Both screens are checked, because either Garage or InterfaceManager may be the one
			// present.
			if (Garage.instance != null)
			{
				Garage.instance.OpenGoToShop();
			}
			if (InterfaceManager.instance != null)
			{
				InterfaceManager.instance.OpenGoToShop();
			}
		}
	}
}
