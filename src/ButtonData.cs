/*
 * Pairs a button's label with the action run on the Popup.
 */
using UnityEngine;
using System;

public class ButtonData
{
	public string label;
	public Action<Popup> action;

	public ButtonData(string label_, Action<Popup> action_)
	{
		label = label_;
		action = action_;
	}
}
