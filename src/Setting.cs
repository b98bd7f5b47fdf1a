/*
 * Singleton that loads the character definitions JSON from Resources on first request and caches
 * the parsed dictionary. ClearCache drops the cache so the next GetCharactersList reloads it.
 */
using System.Collections.Generic;

using UnityEngine;

public class Setting
{
    static readonly Setting instance = new Setting();

    private Dictionary<string, object> _charactersDef;

    public static Setting Instance
    {
        get { return instance; }
    }

    private Setting()
    {
    }

    public void ClearCache()
    {
        _charactersDef = null;
    }

    public List<object> GetCharactersList()
    {
        if (_charactersDef == null)
        {
            LoadCharacters();
        }

        return (List<object>)_charactersDef["characters"];
    }

    protected void LoadCharacters()
    {
        TextAsset textAsset = (TextAsset)Resources.Load("Levels/Characters", typeof(TextAsset));
        _charactersDef = MiniJsonExtensions.dictionaryFromJson(textAsset.text);
        // The text asset is released straight after parsing, since only the parsed dictionary is
        // kept.
        Resources.UnloadAsset(textAsset);
    }
}
