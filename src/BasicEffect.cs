/*
 * Describes one game effect: identity and display texts, a type code, a probability, a value, a
 * period, a source code and a rating. It is filled either from a SimpleJSON node or from explicit
 * arguments. Both SetData overloads and GetProbability are virtual, so EventCardEffect, SpinEffect
 * and MailEffect can add fields, and the first two can add a second probability.
 */
using SimpleJSON;
using System;

[Serializable]
public class BasicEffect : GameDataObject
{
    private int id;
    private string name;
    private string description;
    private string iconName;
    private int effectType;
    private float probability;
    private float effectValue;
    private int effectPeriod;
    private int effectSource;
    private int rating;

    public BasicEffect() { }

    public BasicEffect(JSONNode data)
    {
        SetData(data);
    }

    public int Id
    {
        get { return id; }
    }

    public string Name
    {
        get { return name; }
    }

    public string Description
    {
        get { return description; }
    }

    public string IconName
    {
        get { return iconName; }
    }

    public int EffectType
    {
        get { return effectType; }
    }

    /// <summary>
    /// The base version ignores isAdv and always returns the single stored probability. A call with
    /// no argument through a BasicEffect reference passes false, which the overriding subclasses
    /// also treat as the ordinary probability.
    /// </summary>
    public virtual float GetProbability(bool isAdv = false)
    {
        return probability;
    }

    public float EffectValue
    {
        get { return effectValue; }
    }

    public int EffectPeriod
    {
        get { return effectPeriod; }
    }

    public int EffectSource
    {
        get { return effectSource; }
    }

    public int Rating
    {
        get { return rating; }
    }

    public virtual void SetData(JSONNode data)
    {
        id = data["id"].AsInt;
        name = data["name"];
        description = data["description"];
        iconName = data["iconName"];
        effectType = data["effectType"].AsInt;
        probability = data["probability"].AsFloat;
        effectValue = data["effectValue"].AsFloat;
        effectPeriod = data["effectPeriod"].AsInt;
        effectSource = data["effectSource"].AsInt;
        rating = data["rating"].AsInt;
    }

    /// <summary>
    /// EventCardEffect, SpinEffect and MailEffect override only the JSONNode overload, so this one
    /// leaves their extra fields unchanged.
    /// </summary>
    public virtual void SetData(int id, string name, string desc, string iconName, int effectType, float probability, float effectValue, int effectPeriod, int effectSource, int rating)
    {
        this.id = id;
        this.name = name;
        this.description = desc;
        this.iconName = iconName;
        this.effectType = effectType;
        this.probability = probability;
        this.effectValue = effectValue;
        this.effectPeriod = effectPeriod;
        this.effectSource = effectSource;
        this.rating = rating;
    }
}
