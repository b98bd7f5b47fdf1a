/*
 * Tracks which tutorial types have been shown and keeps that set in "tutostate_0.bin" through
 * FileUtils. The file is loaded when the singleton is first created. Hints either show right away
 * through RequestShowTutoNow or wait in a queue sorted by importance until EndOfTurn releases one.
 * StartOfTurn discards that queue. Show on a Tuto calls back TutoHasBeenShown, which writes the
 * file immediately.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class TutoManager
{
	/// <summary>
	/// Keys are TutoType cast to int. Only whether a key is present matters; the stored value is
	/// always 1.
	/// </summary>
	protected Dictionary<int, int> _shownTutos;

	protected List<Tuto> _toShowEndOfTurn = new List<Tuto>();

	public static readonly TutoManager instance = new TutoManager();

	private TutoManager()
	{
		Load();
	}

	protected void Defaults()
	{
		_shownTutos = new Dictionary<int, int>();
	}
	public void DeserializeSuite(BinaryReader br)
	{
		// The leading int is a header. A negative value discards the saved data and starts with an
		// empty set. SerializeSuite writes 0, so files it produced are read in full.
		if (br.ReadInt32() < 0)
		{
			Defaults();
		}
		else
		{
			_shownTutos = BinaryUtils.ReadDicoIntInt(br);
		}
	}
	public bool EndOfTurn()
	{
		if (_toShowEndOfTurn.Count > 0)
		{
			// The queue is sorted by importance, so this picks the first still-valid hint, shows
			// it after 0.5 seconds, returns true and leaves the list unchanged. The queue is
			// cleared and false returned only when no hint is valid.
			for (int i = 0; i < _toShowEndOfTurn.Count; i++)
			{
				Tuto tuto = _toShowEndOfTurn[i];
				if (tuto.IsStillValid())
				{
					Futile.instance.StartDelayedCallback(new System.Action(tuto.Show), 0.5f);
					return true;
				}
			}
			_toShowEndOfTurn.Clear();
		}
		return false;
	}
	//判断提醒是否已经显示
	public bool IsTutoAlreadyShown(TutoType type)
	{
		return _shownTutos.ContainsKey((int)type);
	}
	public void Load()
	{
		byte[] data = FileUtils.Load("tutostate_" + 0 + ".bin");
		// A missing file means no tutorial has been shown yet.
		if (data == null)
		{
			Defaults();
		}
		else
		{
			try
			{
				using (MemoryStream memoryStream = new MemoryStream(data))
				{
					using (BinaryReader binaryReader = new BinaryReader(memoryStream))
					{
						DeserializeSuite(binaryReader);
					}
				}
			}
			catch (Exception ex)
			{
				// A file that fails to parse is logged and replaced by an empty set in memory. The
				// next Save overwrites it.
				Debug.LogException(ex);
				Defaults();
			}
		}
	}
	public void RequestShowTutoEndOfTurn(TutoType type, FNode node, Vector2 nodeOffset, Action<Tuto> tutoShowAction, Action<Tuto> tutoValidAction = null, float pointerMargin = 30f)
	{
		if (IsTutoAlreadyShown(type))
		{
			return;
		}
		Tuto tuto = new Tuto(type, node, nodeOffset, tutoShowAction, tutoValidAction, pointerMargin);
		bool inserted = false;
		// The new hint goes before the first queued entry it strictly outranks, so ties keep
		// arrival order. With Combine (100) and Shop (500) queued, an Attack (200) lands at index
		// 1. The queue is not checked for the same type, so one type can be queued twice.
		for (int i = 0; i < _toShowEndOfTurn.Count; i++)
		{
			Tuto queued = _toShowEndOfTurn[i];
			if (tuto.IsMoreImportantThan(queued))
			{
				_toShowEndOfTurn.Insert(i, tuto);
				inserted = true;
				break;
			}
		}
		if (!inserted)
		{
			_toShowEndOfTurn.Add(tuto);
		}
	}
	public bool RequestShowTutoNow(TutoType type, float delay, FNode node, Vector2 nodeOffset, Action<Tuto> tutoShowAction, Action<Tuto> tutoValidAction = null, float pointerMargin = 30f)
	{
		if (!IsTutoAlreadyShown(type))
		{
			Tuto tuto = new Tuto(type, node, nodeOffset, tutoShowAction, tutoValidAction, pointerMargin);
			if (tuto.IsStillValid())
			{
				Debug.Log("TutoManager show type=" + tuto.type);
				// A zero or negative delay still waits 0.5 seconds.
				if (delay <= 0f)
				{
					Futile.instance.StartDelayedCallback(new System.Action(tuto.Show), 0.5f);
				}
				else
				{
					Futile.instance.StartDelayedCallback(new System.Action(tuto.Show), delay);
				}
				return true;
			}
		}
		return false;
	}
	//重置提醒
	public void ResetTutos()
	{
		Defaults();
		Save();
	}
	public void Save()
	{
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				SerializeSuite(binaryWriter);
				FileUtils.Save("tutostate_" + 0 + ".bin", memoryStream.ToArray());
			}
		}
	}
	public void SerializeSuite(BinaryWriter bw)
	{
		bw.Write(0);
		BinaryUtils.Write(_shownTutos, bw);
	}
	public void StartOfTurn()
	{
		_toShowEndOfTurn.Clear();
	}
	//保存已经提醒过的标记
	public void TutoHasBeenShown(TutoType type)
	{
		// Marks the type as shown, then rewrites the whole set to disk on every call.
		_shownTutos[(int)type] = 1;
		Save();
	}
}
