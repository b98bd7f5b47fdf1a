/*
 * Holds logging settings: a static debug flag and game id, a schedule duration, and per-instance
 * int-keyed string dictionaries for data being sent and waiting to be sent.
 */
using System.Collections.Generic;
using UnityEngine;

public class BLLogs
	{
		private static readonly BLLogs instance = new BLLogs();
		public GameObject gameObject;
		protected Dictionary<int, string> sending;
		protected Dictionary<int, string> toSend;
		private object saveLock = new object();

		public static bool Debug = false;

		public static string GAME_ID = "XXX";
		/// <summary>
		/// 3 * 60 gives 180.
		/// </summary>
		public static float SCHEDULE_DURATION = 3 * 60;

		public bool HS = false;
		public bool HSForever = false;

		public BLLogs ()
		{

		}

	}
