/*
 * Wraps character definitions stored as dictionaries. Level loads the list from Setting once,
 * builds a JsonCharacter per entry keyed by id, and caches that map until ClearCache. Each
 * JsonCharacter reads only id when constructed. It parses the other fields on the first getter
 * call, creating one JsonCharacterSkill per skill entry. Clone makes a variant by copying the
 * dictionary and overlaying replacement keys.
 */
using System.Collections.Generic;


public class JsonCharacter
{
	protected string _asset;
	protected string _beforename;
	protected string _bgasset;
	protected List<JsonCharacterSkill> _characterSkills;

	protected string _description;

	protected bool _fullMoonOnly;

	public int id;

	protected Dictionary<string, object> _json;

	protected string _name;

	protected bool _nightOnly;

	protected bool _parsed;

	protected List<object> _skills;

	protected int _Attack;

	protected int _Weight;

	protected int _Silver;

	protected int _Contribution;

	protected int _life = -1;

	protected int _Defense;

	protected int _GradeName;

	protected int Grade;

	public JsonCharacter(Dictionary<string, object> json)
	{
		// id is read eagerly so Level can key the character before any other field is parsed.
		id = int.Parse(json["id"].ToString());
		_json = json;
	}

	public JsonCharacter Clone(Dictionary<string, object> overwrite)
	{
		if (overwrite == null)
		{
			// With no overwrite, the new character shares this one's dictionary instance.
			return new JsonCharacter(_json);
		}
		// The copy keeps this character unchanged; overwrite keys replace or add, so overwriting
		// only "name" changes just the name.
		Dictionary<string, object> dictionary = new Dictionary<string, object>(_json);
		foreach (KeyValuePair<string, object> item in overwrite)
		{
			dictionary[item.Key] = item.Value;
		}
		return new JsonCharacter(dictionary);
	}

	public string GetAsset()
	{
		Parse();
		return _asset;
	}

	public string GetBeforeName()
	{
		Parse();
		return _beforename;
	}

	public string GetBgAsset()
	{
		Parse();
		return _bgasset;
	}

	public List<JsonCharacterSkill> GetCharacterSkills()
	{
		Parse();
		return _characterSkills;
	}

	public string GetDescription()
	{
		Parse();
		return _description;
	}

	public int GetLife()
	{
		Parse();
		return _life;
	}

	public string GetName()
	{
		Parse();
		return _name;
	}

	public int GetAttack()
	{
		Parse();
		return _Attack;
	}

	public int Weight()
	{
		Parse();
		return _Weight;
	}

	public int Silver()
	{
		Parse();
		return _Silver;
	}

	public int Contribution()
	{
		Parse();
		return _Contribution;
	}

	public int Defense()
	{
		Parse();
		return _Defense;
	}

	public int GradeName()
	{
		Parse();
		return _GradeName;
	}

	public int Grades()
	{
		Parse();
		return Grade;
	}

	protected void Parse()
	{
		if (_parsed)
		{
			return;
		}
		// Set first so later getter calls skip parsing. Absent optional keys keep their defaults:
		// life -1, numeric stats 0 and beforename "a".
		_parsed = true;
		if (_json.ContainsKey("life"))
		{
			_life = int.Parse(_json["life"].ToString());
		}
		// asset, bgasset, name and skills are required, and a missing key throws
		// KeyNotFoundException.
		_asset = _json["asset"].ToString();
		_bgasset = _json["bgasset"].ToString();
		_name = _json["name"].ToString();
		if (_json.ContainsKey("Attacks"))
		{
			_Attack = int.Parse(_json["Attacks"].ToString());
		}
		if (_json.ContainsKey("Weights"))
		{
			_Weight = int.Parse(_json["Weights"].ToString());
		}
		if (_json.ContainsKey("Contribution"))
		{
			_Contribution = int.Parse(_json["Contribution"].ToString());
		}
		if (_json.ContainsKey("Silver"))
		{
			_Silver = int.Parse(_json["Silver"].ToString());
		}
		if (_json.ContainsKey("Defenses"))
		{
			_Defense = int.Parse(_json["Defenses"].ToString());
		}
		if (_json.ContainsKey("Grade"))
		{
			Grade = int.Parse(_json["Grade"].ToString());
		}
		if (_json.ContainsKey("beforename"))
		{
			_beforename = _json["beforename"].ToString();
		}
		else
		{
			_beforename = "a";
		}
		_skills = (List<object>)_json["skills"];
		_characterSkills = new List<JsonCharacterSkill>();
		// Every skills element is cast to a string-keyed dictionary by this foreach.
		foreach (Dictionary<string, object> skill in _skills)
		{
			_characterSkills.Add(new JsonCharacterSkill(skill));
		}
		if (_json.ContainsKey("description"))
		{
			_description = _json["description"].ToString();
		}
	}

	public override string ToString()
	{
		return "[" + base.ToString() + " id=" + id + " name=" + _name + "]";
	}
}


public class JsonCharacterSkill
{
	public SkillBase skill;

	public float randomRatio = 1f;

	public JsonCharacterSkill(Dictionary<string, object> json)
	{
		skill = new SkillBase(json, true);
		if (json.ContainsKey("randomratio"))
		{
			// randomRatio stays 1 when the key is absent.
			randomRatio = float.Parse(json["randomratio"].ToString());
		}
	}
}

public class Level
{
	public Dictionary<int, JsonCharacter> _characters;

	/// <summary>
	/// Created once when the type initializes; the private constructor keeps this the only
	/// instance.
	/// </summary>
	private static readonly Level instance = new Level();

	public static Level Instance
	{
		get
		{
			return instance;
		}
	}

	private Level()
	{
	}

	public void ClearCache()
	{
		_characters = null;
	}

	public JsonCharacter GetCharacter(int id)
	{
		GetCharacters();
		// Unknown ids return null instead of throwing.
		if (_characters.ContainsKey(id))
		{
			return _characters[id];
		}
		return null;
	}

	public Dictionary<int, JsonCharacter> GetCharacters()
	{
		if (_characters == null)
		{
			// The map is built on first use, and after ClearCache the next call rebuilds it from
			// Setting; Add throws on duplicate ids.
			List<object> charactersList = Setting.Instance.GetCharactersList();
			_characters = new Dictionary<int, JsonCharacter>();
			foreach (Dictionary<string, object> item in charactersList)
			{
				JsonCharacter jsonCharacter = new JsonCharacter(item);
				_characters.Add(jsonCharacter.id, jsonCharacter);
			}
		}
		return _characters;
	}
}
