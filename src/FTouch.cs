/*
 * Serializable touch record holding the finger id, position, deltas, tap count and phase.
 */
using System;
using UnityEngine;

[Serializable]
public struct FTouch
{
	public int fingerId;
	public Vector2 position;
	public Vector2 deltaPosition;
	public float deltaTime;
	public int tapCount;
	public TouchPhase phase;
}
