/*
 * Joint styles where drawn line segments meet: miter, round or bevel.
 */
using UnityEngine;
using System.Security.Permissions;

public enum FTDrawingJointStyle
{
	MITER,
	ROUND,
	BEVEL,
}
