/*
 * Checks that InitCharacterData fills the dictionary's table with one GameData per key in a fixed
 * key order, and that each row's slash-separated fields land in the matching GameData fields.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    // src has its own Assert class.
    using Assert = Xunit.Assert;

    // GameDictionary's character table: Main.AwakeInit copies its rows, in key order, into the
    // positional lists (ID, Contribution, ...) that ranks, spawns and kills index.
    public class GameDictionaryTests
    {
        [Fact]
        public void RowsComeInTheOrderMainCopiesThemWithTheirFieldsInTheTextOrder()
        {
            // Keys run 1–23, 39–43, 49–68 and 74–83, then 24–38, 44–48, 69–73 and 84–93, which is
            // 93 keys out of numeric order; table.Keys must enumerate in exactly this sequence.
            IEnumerable<int> expected = Enumerable.Range(1, 23)
                .Concat(Enumerable.Range(39, 5)).Concat(Enumerable.Range(49, 20)).Concat(Enumerable.Range(74, 10))
                .Concat(Enumerable.Range(24, 15)).Concat(Enumerable.Range(44, 5)).Concat(Enumerable.Range(69, 5))
                .Concat(Enumerable.Range(84, 10));
            GameDictionary dictionary = new GameDictionary();
            dictionary.InitCharacterData();
            Dictionary<int, List<GameData>> table = dictionary.dic;

            Assert.Equal(expected, table.Keys);
            // Each key must hold a list with exactly one row whose ID equals the key, so
            // Assert.Single fails on an empty list or on a duplicate row.
            Assert.All(table, pair => Assert.Equal(pair.Key, Assert.Single(pair.Value).ID));
            // "18/皇帝/18/10/30000/0/0/0/0/10/32/31/3": ID/Name/Grade/Life/Contribution/Silver/Weight/
            // Attack/Defense/AddLife/AddDefense/AddAttack/LowestAttack
            GameData emperor = table[18][0];
            // Row 19 checks Silver and Weight, the fields the emperor's row leaves at zero.
            GameData enemy = table[19][0];
            Assert.Equal("皇帝", emperor.Name);
            Assert.Equal(new[] { 18, 10, 30000, 10, 32, 31, 3 },
                new[] { emperor.Grade, emperor.Life, emperor.Contribution, emperor.AddLife, emperor.AddDefense, emperor.AddAttack, emperor.LowestAttack });
            Assert.Equal(new[] { 25, 4, 4, 70 }, new[] { enemy.Life, enemy.Contribution, enemy.Silver, enemy.Weight });
        }
    }
}
