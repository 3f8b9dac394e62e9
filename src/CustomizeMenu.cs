/*
 * Holds the upgrade panel and shows it on request.
 */
using UnityEngine;

public class CustomizeMenu : MonoBehaviour
{
	public dfControl UpgradePanel;

	public void OpenUpgrade()
	{
		UpgradePanel.IsVisible = true;
	}
}
