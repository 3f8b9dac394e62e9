/*
 * Loads one of two tutorial levels by name; Awake sets instance, and Garage.LoadTutorial reaches
 * it through that.
 */
using UnityEngine;

public class LoadGarage : MonoBehaviour
{
	public static LoadGarage instance;
	public string tutorialLevel = "Tutorial";
	public string tutorialLevelNew = "TutorialNew";

	void Awake()
	{
		instance = this;
	}

	public void LoadTutorial()
	{
		Application.LoadLevel(tutorialLevel);
	}

	public void LoadTutorialNew()
	{
		Application.LoadLevel(tutorialLevelNew);
	}
}
