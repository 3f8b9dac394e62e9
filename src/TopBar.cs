/*
 * Writes the account's money, with thousands separators, and its diamonds and fuel into the three
 * labels.
 */
using UnityEngine;

public class TopBar : MonoBehaviour
{
	public dfLabel MoneyLabel;
	public dfLabel DiamondsLabel;
	public dfLabel FuelLabel;

	public void UpdateTopBar()
	{
		MoneyLabel.Text = Account.instance.ConvertMoney(Account.instance.Money);
		DiamondsLabel.Text = Account.instance.Diamonds.ToString();
		FuelLabel.Text = Account.instance.Fuel.ToString();
	}
}
