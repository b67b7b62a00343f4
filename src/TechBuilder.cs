/*
 * Static Tech factory whose BuildNew returns null for every TechID.
 */
using UnityEngine;

public static class TechBuilder
{
	public static Tech BuildNew(TechID id)
	{
		return null;
	}
	
}
