/*
 * Fills a shop pack's reward and price labels from the UnibillManager entry at index, finding
 * child labels named Reward and Price when none are assigned. The reward is formatted through
 * Account.ConvertMoney and the price with plain float ToString.
 */
using UnityEngine;

public class UnibillPack: MonoBehaviour
{
	public int index;
	public dfLabel Amount;
	public dfLabel Price;
	
	public void SetPack()
	{        
		if (Amount == null)
			Amount = transform.FindChild("Reward").GetComponent<dfLabel>();
		
		if (Price == null)
			Price = transform.FindChild("Price").GetComponent<dfLabel>();
		
		UnibillManager unibillManager = FindObjectOfType(typeof(UnibillManager)) as UnibillManager;
		Account account = FindObjectOfType(typeof(Account)) as Account;
		
		Amount.Text = account.ConvertMoney(unibillManager.PurchasableItems[index].Amount);
		Price.Text = unibillManager.PurchasableItems[index].Price.ToString();
	}	
}
