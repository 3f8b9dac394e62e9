/*
 * Keeps a Race.Block value on a scene object in a public field.
 */
using UnityEngine;

public class BlockObject: MonoBehaviour
{
	public Race.Block thisBlock;
}
