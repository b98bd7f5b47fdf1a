/*
 * A plain value bundle of a position, a rotation and a local scale.
 */
using UnityEngine;

public struct FStageTransform
{
	public Vector3 position;
	public Quaternion rotation;
	public Vector3 localScale;
}
