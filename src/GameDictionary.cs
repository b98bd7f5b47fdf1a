/*
 * Builds a lookup of character stat rows from a hard-coded table. InitCharacterData appends
 * slash-separated rows to list, then parses each row into a GameData and stores it in dic under
 * its ID. Instance hands out one shared GameDictionary, created lazily. dic stays empty until
 * InitCharacterData has run.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// One parsed row: InitCharacterData fills every field except Name by integer parsing, and sets
/// Name to the raw text.
/// </summary>
public class GameData
{
    public string Name;
    public int ID;
    public int Contribution; 
    public int Grade;
    public int Silver;
    public int Weight ;
    public int Life ;
    public int Attack ;
    public int Defense;

    public int AddAttack;
    public int AddDefense;
    public int AddLife ;
    public int LowestAttack ;
}
public class GameDictionary{
	
    private static GameDictionary _instance ;
	/// <summary>
	/// Raw rows, kept after parsing; each call to InitCharacterData appends the whole table again.
	/// </summary>
	public List<string> list = new List<string>();
	/// <summary>
	/// Keyed by ID; each value is a list holding the parsed row for that ID.
	/// </summary>
	public Dictionary<int, List<GameData>> dic = new Dictionary<int, List<GameData>>();
	public GameDictionary()
	{
	}
	//实例化
    public static GameDictionary Instance
    {
        get 
        {
            // Double-checked locking: the unlocked test skips the lock once the instance exists,
            // and the second test inside the lock stops two threads that both saw null from each
            // creating an instance. _lock is declared at the end of the class, but static field
            // initializers run before the first access to Instance, so it is set by then.
            if(_instance == null)
            {
                lock (_lock)
                {
                    if(_instance == null)
                    {
                        _instance = new GameDictionary();
                    }
                }
            }
            return _instance;
        }
    }
	//初始化字典
	//init DataCharacter
	public void InitCharacterData()        
	{
        //Character ID
        ///Character Name
        ///Character Grade
        ///Character Life
        ///Character Contribution
        ///Character Silver
        ///Character Weight
        ///Character Attack
        ///Character Defense
        ///Character AddLife
        ///Character AddDefense
		///Character AddAttack
        ///Character LowestAttack

		list.Add("1/布衣/1/10/0/0/0/0/0/0/0/0/0");
		// Fields, in parse order: ID, Name, Grade, Life, Contribution, Silver, Weight, Attack,
		// Defense, AddLife, AddDefense, AddAttack, LowestAttack. For row 2, that gives Grade 2,
		// Life 10, Contribution 5, AddDefense 1, AddAttack 1, and zero elsewhere.
		list.Add("2/校尉/2/10/5/0/0/0/0/0/1/1/0");
		list.Add("3/仆射/3/10/30/0/0/0/0/0/2/2/0");
		list.Add("4/偏将军/4/10/70/0/0/0/0/1/2/3/0");
		list.Add("5/护军/5/10/150/0/0/0/0/1/3/3/0");
		list.Add("6/司马/6/10/300/0/0/0/0/1/4/4/0");
		list.Add("7/安国将军/7/10/500/0/0/0/0/2/5/4/1");
		list.Add("8/州牧/8/10/800/0/0/0/0/2/6/5/1");
		list.Add("9/御史中丞/9/10/1200/0/0/0/0/2/7/6/1");
		list.Add("10/五官中郎将/10/10/1700/0/0/0/0/3/8/7/1");
		list.Add("11/廷尉/11/10/2500/0/0/0/0/3/9/8/1");
		list.Add("12/骠骑将军/12/10/3300/0/0/0/0/3/10/9/1");
		list.Add("13/大将军/13/10/5000/0/0/0/0/4/11/10/2");
		list.Add("14/大都督/14/10/6500/0/0/0/0/4/12/11/2");
		list.Add("15/大司马/15/10/8000/0/0/0/0/5/13/12/2");
		list.Add("16/公爵/16/10/10000/0/0/0/0/5/14/13/2");		
		list.Add("17/王/17/10/15000/0/0/0/0/7/16/15/2");
		list.Add("18/皇帝/18/10/30000/0/0/0/0/10/32/31/3");

		// From ID 19 on, rows come in runs of five under one name, one for each Grade from 1 to 5,
		// with Silver and Weight set and the attack, defense and add fields at 0; row 19 has Life
		// 25, Contribution 4, Silver 4 and Weight 70.
		list.Add("19/吕布/1/25/4/4/70/0/0/0/0/0/0");
		list.Add("20/吕布/2/50/7/7/45/0/0/0/0/0/0");
		list.Add("21/吕布/3/100/13/13/23/0/0/0/0/0/0");
		list.Add("22/吕布/4/200/30/30/10/0/0/0/0/0/0");
		list.Add("23/吕布/5/999/300/300/2/0/0/0/0/0/0");

		list.Add("39/夏侯淳/1/20/3/3/8/0/0/0/0/0/0");
		list.Add("40/夏侯淳/2/40/6/6/45/0/0/0/0/0/0");
		list.Add("41/夏侯淳/3/80/12/12/25/0/0/0/0/0/0");
		list.Add("42/夏侯淳/4/150/25/26/15/0/0/0/0/0/0");
		list.Add("43/夏侯淳/5/350/50/55/8/0/0/0/0/0/0");

		list.Add("49/太史慈/1/20/3/3/70/0/0/0/0/0/0");
		list.Add("50/太史慈/2/40/6/6/45/0/0/0/0/0/0");
		list.Add("51/太史慈/3/80/12/12/25/0/0/0/0/0/0");
		list.Add("52/太史慈/4/155/25/26/15/0/0/0/0/0/0");
		list.Add("53/太史慈/5/350/50/55/8/0/0/0/0/0/0");

		list.Add("54/甘宁/1/20/3/3/70/0/0/0/0/0/0");
		list.Add("55/甘宁/2/40/6/6/45/0/0/0/0/0/0");
		list.Add("56/甘宁/3/80/12/12/25/0/0/0/0/0/0");
		list.Add("57/甘宁/4/160/26/25/14/0/0/0/0/0/0");
		list.Add("58/甘宁/5/370/55/50/7/0/0/0/0/0/0");

		list.Add("59/张角/1/20/3/3/10/0/0/0/0/0/0");
		list.Add("60/张角/2/40/6/6/20/0/0/0/0/0/0");
		list.Add("61/张角/3/80/12/12/25/0/0/0/0/0/0");
		list.Add("62/张角/4/150/25/25/20/0/0/0/0/0/0");
		list.Add("63/张角/5/300/50/50/10/0/0/0/0/0/0");

		list.Add("64/蛮族/1/10/1/1/20/0/0/0/0/0/0");
		list.Add("65/蛮族/2/20/3/2/25/0/0/0/0/0/0");
		list.Add("66/蛮族/3/40/6/5/50/0/0/0/0/0/0");
		list.Add("67/蛮族/4/80/12/12/75/0/0/0/0/0/0");
		list.Add("68/蛮族/5/165/25/25/150/0/0/0/0/0/0");


		list.Add("74/孙尚香/1/20/3/3/70/0/0/0/0/0/0");
		list.Add("75/孙尚香/2/40/6/6/45/0/0/0/0/0/0");
		list.Add("76/孙尚香/3/77/12/12/25/0/0/0/0/0/0");
		list.Add("77/孙尚香/4/155/25/25/15/0/0/0/0/0/0");
		list.Add("78/孙尚香/5/320/50/50/9/0/0/0/0/0/0");

		list.Add("79/貂蝉/1/12/4/4/30/0/0/0/0/0/0");
		list.Add("80/貂蝉/2/25/7/7/23/0/0/0/0/0/0");
		list.Add("81/貂蝉/3/60/15/15/15/0/0/0/0/0/0");
		list.Add("82/貂蝉/4/120/30/30/7/0/0/0/0/0/0");
		list.Add("83/貂蝉/5/200/70/70/2/0/0/0/0/0/0");

		// Rows are not listed in ID order; that does not matter for dic, which is keyed by ID, but
		// list keeps this order. Across the table, IDs 1 to 93 each appear once.
		list.Add("24/关羽/1/22/4/3/70/0/0/0/0/0/0");
		list.Add("25/关羽/2/42/7/6/45/0/0/0/0/0/0");
		list.Add("26/关羽/3/85/13/12/24/0/0/0/0/0/0");
		list.Add("27/关羽/4/170/27/25/12/0/0/0/0/0/0");
		list.Add("28/关羽/5/400/60/55/5/0/0/0/0/0/0");

		list.Add("29/张飞/1/21/3/4/70/0/0/0/0/0/0");
		list.Add("30/张飞/2/41/6/7/45/0/0/0/0/0/0");
		list.Add("31/张飞/3/80/12/13/24/0/0/0/0/0/0");
		list.Add("32/张飞/4/160/25/27/13/0/0/0/0/0/0");
		list.Add("33/张飞/5/380/55/60/6/0/0/0/0/0/0");

		list.Add("34/曹操/1/21/3/4/70/0/0/0/0/0/0");
		list.Add("35/曹操/2/41/6/7/45/0/0/0/0/0/0");
		list.Add("36/曹操/3/82/12/13/23/0/0/0/0/0/0");
		list.Add("37/曹操/4/165/26/27/12/0/0/0/0/0/0");
		list.Add("38/曹操/5/390/57/57/6/0/0/0/0/0/0");

		list.Add("44/张辽/1/20/3/3/70/0/0/0/0/0/0");
		list.Add("45/张辽/2/40/6/6/45/0/0/0/0/0/0");
		list.Add("46/张辽/3/80/12/12/25/0/0/0/0/0/0");
		list.Add("47/张辽/4/160/26/25/14/0/0/0/0/0/0");
		list.Add("48/张辽/5/370/55/50/9/0/0/0/0/0/0");

		list.Add("69/黄巾军/1/10/1/1/20/0/0/0/0/0/0");
		list.Add("70/黄巾军/2/20/3/2/25/0/0/0/0/0/0");
		list.Add("71/黄巾军/3/40/6/5/50/0/0/0/0/0/0");
		list.Add("72/黄巾军/4/80/12/12/75/0/0/0/0/0/0");
		list.Add("73/黄巾军/5/160/25/25/150/0/0/0/0/0/0");

		list.Add("84/刘备/1/17/3/4/50/0/0/0/0/0/0");
		list.Add("85/刘备/2/35/6/7/35/0/0/0/0/0/0");
		list.Add("86/刘备/3/70/13/13/20/0/0/0/0/0/0");
		list.Add("87/刘备/4/140/26/27/11/0/0/0/0/0/0");
		list.Add("88/刘备/5/300/55/55/4/0/0/0/0/0/0");

		list.Add("89/大乔/1/13/3/3/40/0/0/0/0/0/0");
		list.Add("90/大乔/2/26/6/6/25/0/0/0/0/0/0");
		list.Add("91/大乔/3/63/12/20/20/0/0/0/0/0/0");
		list.Add("92/大乔/4/125/25/25/10/0/0/0/0/0/0");
		list.Add("93/大乔/5/210/50/50/5/0/0/0/0/0/0");


		for (int i=0; i < list.Count; i++) 
		{
			// Each row must split into at least 13 fields, all integers except Name; a short row
			// throws IndexOutOfRangeException and a non-integer field throws FormatException,
			// ending the loop with only the earlier rows in dic.
			string[] fields = list[i].Split('/');
			int id = int.Parse(fields[0]);
			if(dic.ContainsKey(id) && dic[id] != null)
			{
				GameData data = new GameData();
				data.ID = int.Parse(fields[0]);
				data.Name = fields[1];
				data.Grade = int.Parse(fields[2]);
				data.Life = int.Parse(fields[3]);
				data.Contribution = int.Parse(fields[4]);
				data.Silver = int.Parse(fields[5]);
				data.Weight = int.Parse(fields[6]);
				data.Attack = int.Parse(fields[7]);
				data.Defense = int.Parse(fields[8]);
				data.AddLife = int.Parse(fields[9]);
				data.AddDefense = int.Parse(fields[10]);
				data.AddAttack = int.Parse(fields[11]);
				data.LowestAttack = int.Parse(fields[12]);
			}else
			{
				// An ID not yet in dic gets a new one-element list; on a first call, every row
				// lands here.
				List<GameData> dataList = new List<GameData>();
				GameData data = new GameData();
				data.ID = int.Parse(fields[0]);
				data.Name = fields[1];
				data.Grade = int.Parse(fields[2]);
				data.Life = int.Parse(fields[3]);
				data.Contribution = int.Parse(fields[4]);
				data.Silver = int.Parse(fields[5]);
				data.Weight = int.Parse(fields[6]);
				data.Attack = int.Parse(fields[7]);
				data.Defense = int.Parse(fields[8]);
				data.AddLife = int.Parse(fields[9]);
				data.AddDefense = int.Parse(fields[10]);
				data.AddAttack = int.Parse(fields[11]);
				data.LowestAttack = int.Parse(fields[12]);
				dataList.Add(data);
				dic[id] = dataList;
			}
		}
	}

	private static object _lock = new object();
}
