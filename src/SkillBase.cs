/*
 * Adds a name to Skill, filled from a JSON dictionary or from direct values, with a clone that can
 * drop the name. Serialization writes the base fields, then a second reserved zero int, then the
 * name. Reads must follow exactly that order.
 */
using System.Collections.Generic;
using System.IO;

using UnityEngine;

public class SkillBase : Skill
{
    public string name;

    public SkillBase()
    {
        name = string.Empty;
    }

    public SkillBase(Dictionary<string, object> skillJson, bool withName)
    {
        name = string.Empty;

        // "type" is required and must parse to a CharacterDataSkills value. "param0" is optional:
        // it stays -1 if absent and is parsed with the current culture.
        string skillString = skillJson["type"].ToString();
        skill = CodeUtils.ParseEnum<CharacterDataSkills>(skillString);

        param0 = -1.0f;
        if (skillJson.ContainsKey("param0"))
        {
            param0 = float.Parse(skillJson["param0"].ToString());
        }

        // The name is read only when withName is set and the key exists. Otherwise it stays empty.
        if (withName)
        {
            if (skillJson.ContainsKey("name"))
            {
                name = skillJson["name"].ToString();
            }
        }
    }

    public SkillBase(CharacterDataSkills s, string name, float param0) : base(s)
    {
        this.name = string.Empty;
        this.name = name;
        this.param0 = param0;
    }

    public SkillBase Clone(bool withName)
    {
        if (withName)
        {
            return new SkillBase(skill, name, param0);
        }

        return new SkillBase(skill, string.Empty, param0);
    }

    public override void DeserializeSuite(BinaryReader br)
    {
        base.DeserializeSuite(br);

        int serializationST0 = br.ReadInt32();

        name = br.ReadString();
    }

    public override void SerializeSuite(BinaryWriter bw)
    {
        base.SerializeSuite(bw);

        bw.Write(0); // space for serialization st0

        bw.Write(name);
    }
}
