/*
 * A skill that counts turns and appends its own block, header 0 then remaining and max turns,
 * after the base skill's data.
 */
using UnityEngine;
using System.IO;

public class TemporarySkill : Skill
{
	public int maxTurns;
	public int remainingTurns;

	public TemporarySkill()
	{

	}
	public TemporarySkill(CharacterDataSkills s, int turns) : base(s)
	{
		// maxTurns is not set here and stays 0 unless assigned elsewhere.
		remainingTurns = turns;	
	}

	public override void DeserializeSuite(BinaryReader br)
	{
		base.DeserializeSuite(br);
        int headerVersion 		= br.ReadInt32();
        remainingTurns			= br.ReadInt32();
        maxTurns 				= br.ReadInt32();
	}

	public override void SerializeSuite(BinaryWriter bw)
	{
		base.SerializeSuite(bw);
		bw.Write(0); // header
		bw.Write(remainingTurns);
		bw.Write(maxTurns);
	}
	
}
