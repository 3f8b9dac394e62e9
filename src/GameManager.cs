using UnityEngine;

/// <summary>
/// Runs a race level: starts the tutorial, and leaves for the garage or plays the level again.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static GameManager instance;
	public AudioListener audioListener;
	public string garageLevel = "Garage";

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		(FindObjectOfType(typeof(TutorialManager)) as TutorialManager).StartTutorialManager();
	}

	public void Quit()
	{
		Application.LoadLevel(garageLevel);
	}

	public void Retry()
	{
		Application.LoadLevel(Application.loadedLevelName);
	}
}
