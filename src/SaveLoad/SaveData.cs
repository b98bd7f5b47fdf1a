/*
 * Serializable set of save values: two doubles, an int, two int-keyed bool dictionaries and two
 * lists. The collections start empty, so a new instance has no null collection fields.
 */
using System.Collections.Generic;

namespace SaveLoad
{
    [System.Serializable]
    public class SaveData
    {
        public double adra;
        public int adrct;
        public double aeon;
        public Dictionary<int, bool> acc = new Dictionary<int, bool>();
        public Dictionary<int, bool> acm = new Dictionary<int, bool>();
        public List<string> apfi = new List<string>();
        public List<int> afd = new List<int>();
    }
}
