using System.IO;
using Xunit;

namespace Game.Tests
{
    // src has its own Assert class.
    using Assert = Xunit.Assert;

    // A character's temporary skills are saved with the game session and read back on the next start.
    public class SkillTests
    {
        [Fact]
        public void TemporarySkillReadsBackWhatItWrote()
        {
            TemporarySkill saved = new TemporarySkill(CharacterDataSkills.BadGuy, 3) { maxTurns = 5, param0 = 1.5f };
            MemoryStream stream = new MemoryStream();
            saved.SerializeSuite(new BinaryWriter(stream));

            // int32 0, int32 skill, double param0, int32 0, int32 remaining, int32 max
            Assert.Equal(28, stream.Length);
            stream.Position = 0;
            TemporarySkill loaded = new TemporarySkill();
            loaded.DeserializeSuite(new BinaryReader(stream));

            Assert.Equal(CharacterDataSkills.BadGuy, loaded.skill);
            Assert.Equal(1.5f, loaded.param0);
            Assert.Equal(3, loaded.remainingTurns);
            Assert.Equal(5, loaded.maxTurns);
            Assert.Equal(stream.Length, stream.Position);
        }
    }
}
