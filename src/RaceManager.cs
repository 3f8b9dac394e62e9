/*
 * Keeps the list of AI cars, reachable through instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class RaceManager : MonoBehaviour
{
	public static RaceManager instance;
	public List<RaceAI> raceAIs = new List<RaceAI>();

	void Awake()
	{
		instance = this;
	}
}
