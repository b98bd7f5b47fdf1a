/*
 * A skill type with one float parameter that is -1 when unset. Binary serialization writes a
 * reserved zero int, the skill as an int, and the parameter widened to a double. DeserializeSuite
 * reads them back in that order.
 */
using System.IO;

public class Skill
{
    public float param0;
    public CharacterDataSkills skill;

    public Skill()
    {
        param0 = -1.0f;
    }

    public Skill(CharacterDataSkills s)
    {
        param0 = -1.0f;
        skill = s;
    }

    public virtual void DeserializeSuite(BinaryReader br)
    {
        int serializationST0 = br.ReadInt32();

        skill = (CharacterDataSkills)br.ReadInt32();
        param0 = (float)br.ReadDouble();
    }

    public virtual void SerializeSuite(BinaryWriter bw)
    {
        bw.Write(0); // space for serialization st0

        bw.Write((int)skill);
        bw.Write((double)param0);
    }
}
