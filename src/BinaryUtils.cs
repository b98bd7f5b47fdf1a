/*
 * Reads and writes IBinarySerializable objects and common int/string keyed collections with
 * BinaryReader and BinaryWriter. Load and Save wrap whole-object serialization around FileUtils
 * byte storage, logging exceptions and returning false instead of throwing. Each collection is
 * written as an Int32 count followed by its entries, and the matching Read method must consume the
 * same layout in the same order.
 */
using System;
using System.Collections.Generic;
using System.IO;

public static class BinaryUtils
	{

	/// <summary>
	/// Returns true both after a successful read and when FileUtils.Load returns null; only a
	/// failed deserialize returns false.
	/// </summary>
	public static bool Load(string file, IBinarySerializable serializable){
		byte[] bytes = FileUtils.Load(file);
		// Defaults is applied first so a missing file still leaves the object in its default
		// state.
		serializable.Defaults ();

		if(bytes != null){
			try{

				using(MemoryStream memoryStream = new MemoryStream(bytes)){
					using(BinaryReader reader = new BinaryReader(memoryStream)){
						// Passes -1 as the parent version.
						serializable.DeserializeSuite(reader, -1);

					}
				}
			}
			catch(Exception e){
				UnityEngine.Debug.LogException (e);
				// Defaults is applied again because a partial read may have changed some fields
				// before failing.
				serializable.Defaults ();
				return false;
			}

		}

		return true;
	}

	public static Dictionary<int, T> ReadDicoIntBinarySerializable<T>(BinaryReader br,int parentVersion = -1) where T : class, IBinarySerializable, new()
	{
		// A negative count from corrupt data makes the Dictionary constructor throw; a duplicate
		// key makes Add throw.
		int size = br.ReadInt32 ();
		Dictionary<int,T> dico = new Dictionary<int, T> (size);
		for (int i = 0; i < size; i++) {
			int key = br.ReadInt32 ();
			T value = new T();
			value.DeserializeSuite(br,parentVersion);
			dico.Add(key,value);
		}
		return dico;

	}

	public static Dictionary<int,float> ReadDicoIntFloat(BinaryReader br)
	{
		int size = br.ReadInt32 ();
		Dictionary<int,float> dico = new Dictionary<int, float> (size);
		for (int i = 0; i < size; i++) {
			int key = br.ReadInt32 ();
			// Floats are stored as doubles (see the float Write overload), so a float round-trips
			// exactly.
			float value = (float) br.ReadDouble();
			dico.Add(key,value);
		}
		return dico;

	}

	public static Dictionary<int,int> ReadDicoIntInt(BinaryReader br)
	{
		int size = br.ReadInt32 ();
		Dictionary<int,int> dico = new Dictionary<int, int> (size);
		for (int i = 0; i < size; i++) {
			int key = br.ReadInt32 ();
			int value = br.ReadInt32();
			dico.Add(key,value);
		}
		return dico;

	}
	
	public static Dictionary<int, string> ReadDicoIntString(BinaryReader br)
	{
		int size = br.ReadInt32();
		Dictionary<int, string> dico = new Dictionary<int, string>(size);
		for(int i = 0; i < size; ++i)
		{
			int key = br.ReadInt32();
			string value = br.ReadString();
			dico.Add(key,value);
	    }
        return dico;
	}

	public static Dictionary<string, double> ReadDicoStringDouble(BinaryReader br)
	{
		int size = br.ReadInt32 ();
		Dictionary<string, double> dico = new Dictionary<string, double> (size);
		for (int i = 0; i < size; i++) {
			string key = br.ReadString ();
			double value = br.ReadDouble();
			dico.Add(key,value);
		}
		return dico;

	}

	public static List<int> ReadListInt(BinaryReader br)
	{
		int size = br.ReadInt32();
		List<int> list = new List<int>(size);
		for(int i = 0; i < size; ++i)
		{
			int value = br.ReadInt32();
			list.Add(value);
		}
		return list;
	}
	
	/// <summary>
	/// Serializes fully into memory before handing the bytes to FileUtils, so a serialization error
	/// writes nothing.
	/// </summary>
	public static bool Save(string file, IBinarySerializable serializable, bool saveToServer = false)
	{
		try {
			using(MemoryStream memoryStream = new MemoryStream()){
				using(BinaryWriter writer = new BinaryWriter(memoryStream)){

					serializable.SerializeSuite(writer);

					// ToArray copies the stream contents after SerializeSuite returns; nothing is
					// flushed to the writer later.
					FileUtils.Save(file, memoryStream.ToArray(), saveToServer);
				}
			}
		} catch(Exception e) {
			UnityEngine.Debug.LogException (e);
			return false;
		}
		
		return true;
	}

	public static void Write(Dictionary<int,int> dico, BinaryWriter bw)
	{
		// The count written first is what the Read methods use to size and loop.
		bw.Write (dico.Count);
		foreach(var kvp in dico)
		{
			bw.Write (kvp.Key);
			bw.Write (kvp.Value);
		}
	}

	public static void Write(Dictionary<int,float> dico, BinaryWriter bw)
	{
		bw.Write (dico.Count);
		foreach(var kvp in dico)
		{
			bw.Write (kvp.Key);
			// Widened to double to match the float Read method.
			bw.Write ((double)kvp.Value);
		}
	}

	public static void Write(Dictionary<int, string> dico, BinaryWriter bw)
	{
		bw.Write(dico.Count);
		foreach(var kvp in dico)
		{
			bw.Write(kvp.Key);
			bw.Write(kvp.Value);
		}
	}

	public static void Write(Dictionary<string, double> dico, BinaryWriter bw)
	{
		bw.Write(dico.Count);
		foreach(var kvp in dico)
		{
			bw.Write(kvp.Key);
			bw.Write(kvp.Value);
		}
	}

	public static void Write(List<int> list, BinaryWriter bw)
	{
		bw.Write(list.Count);
		foreach(int item in list)
		{
			bw.Write(item);
		}
	}

	public static void WriteDicoIntBinarySerializable<T>(Dictionary<int,T> dico, BinaryWriter bw) where T : class, IBinarySerializable, new()
	{
		bw.Write (dico.Count);
		foreach(var kvp in dico)
		{
			bw.Write (kvp.Key);
			kvp.Value.SerializeSuite(bw);
		}
	}
}
