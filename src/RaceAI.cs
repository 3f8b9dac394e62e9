/*
 * Holds one AI car's top speed and engine torque.
 */
using UnityEngine;

public class RaceAI : MonoBehaviour
{
	public float maxspeed;
	public float engineTorque;
}
