/*
 * Maps one key to two localization keys read from JSON. "theoreticalKey" is stored at index 0 and
 * exposed as PlanetKey, and "generalKey" is stored at index 1 and exposed as CharacterKey.
 */
using SimpleJSON;

public class KeyLocalization
{
    private string key;
    private string[] localizationKeys;

    public KeyLocalization(JSONNode data)
    {
        key = data ["key"];

        localizationKeys = new string[2]{
            data ["theoreticalKey"],
            data ["generalKey"]
        };
    }

    public string Key
    {
        get { return key; }
    }

    public string PlanetKey
    {
        get { return localizationKeys[0]; }
    }

    public string CharacterKey
    {
        get { return localizationKeys[1]; }
    }

}
