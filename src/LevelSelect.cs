/*
 * Shows the level select panel and loads whatever level selectedLevel names.
 */
using UnityEngine;

public class LevelSelect : MonoBehaviour
{
	public static LevelSelect instance;
	public dfControl Panel;
	public string selectedLevel;

	void Awake()
	{
		instance = this;
	}

	public void showLevelSelect()
	{
		Panel.IsVisible = true;
	}

	public void LoadLevel()
	{
		Application.LoadLevel(selectedLevel);
	}
}
