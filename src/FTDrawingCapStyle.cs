/*
 * End cap styles for drawn lines: none, round, square, triangle or arrow.
 */
using UnityEngine;
using System.Security.Permissions;

public enum FTDrawingCapStyle
{
	NONE,
	ROUND,
	SQUARE,
	TRIANGLE,
	ARROW,
}
