/*
 * Serializable record pairing a floor number with candidate level ids.
 */
using System.Collections.Generic;

[System.Serializable]
public class FloorLevelInfo
{
	public int id;
	
	public int floorNum;

	public List<int> pokeList = new List<int>();
}
