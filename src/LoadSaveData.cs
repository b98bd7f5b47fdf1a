/*
 * Keeps one shared instance that loads itself from a binary file through BinaryUtils when it is
 * first created, and can save itself back. Its serialized form is a single int: it writes 0 and
 * reads one int back.
 */
using System.IO;

public class LoadSaveData : IBinarySerializable
{
    protected static string fileName = "TODO";

    private static readonly LoadSaveData instance = new LoadSaveData();

    public static LoadSaveData Instance
    {
        get { return instance; }
    }


    private LoadSaveData()
    {
        Load();
    }

    public void Defaults()
	{
	}
	
	public void DeserializeSuite(BinaryReader br, int version)
	{
        version = br.ReadInt32();
	}

    public void Load()
    {
        BinaryUtils.Load(fileName, this);
    }

    public void Save()
    {
        BinaryUtils.Save(fileName, this);
    }

    public void SerializeSuite(BinaryWriter bw)
	{
        bw.Write(0);
	}
}
