/*
 * Contract to reset to defaults and to write, or read with a version, binary state.
 */
using System.IO;

public interface IBinarySerializable {
	void Defaults();
	void SerializeSuite(BinaryWriter bw);
	void DeserializeSuite(BinaryReader br, int version);
}
