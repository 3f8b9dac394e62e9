/*
 * Declares an empty serializable Block type nested in Race.
 */
using System;

public class Race
{
	[Serializable]
	public class Block
	{
	}
}
