/*
 * Stores the data id, game id and callback it is given, then at once invokes the callback with
 * that id, "OK" and null.
 */
using System;
using UnityEngine;

public class BLSender : MonoBehaviour
{
	public Action<int, string, string> callback;
	public int dataId;
	public string gameId;

	public BLSender()
	{
	}

	public void Send(int dataId, string gameId, Action<int, string, string> callback, string data)
	{
		this.dataId = dataId;
		this.gameId = gameId;
		this.callback = callback;
		callback(this.dataId, "OK", null);
	}
}
