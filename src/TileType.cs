/*
 * Tile kinds with explicit values; Health is 1 and NotUsed is -1.
 */
using UnityEngine;

public enum TileType
{
	NotUsed = -1,
	None,
	Attack = 2,
	Defense = 3,
	Gold = 4,
	Health = 1,
	Stone = 100,
	Character = 1000,
}
