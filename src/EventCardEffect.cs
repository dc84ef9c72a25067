/*
 * Extends BasicEffect with a positive/negative flag and a second probability that GetProbability
 * returns when isAdv is true. The JSON SetData reads the base keys first, then "isPositive" and
 * "advProbability".
 */
using SimpleJSON;
using System;

[Serializable]
public class EventCardEffect : BasicEffect
{
    private bool isPositive;
    private float advProbability;

    public EventCardEffect() { }

    public EventCardEffect(JSONNode data)
    {
        SetData(data);
    }

    public bool IsPositive
    {
        get { return isPositive; }
    }

    public override float GetProbability(bool isAdv)
    {
        if (isAdv)
        {
            return advProbability;
        }

        return base.GetProbability(isAdv);
    }

    public override void SetData(JSONNode data)
    {
        base.SetData(data);

        isPositive = data["isPositive"].AsBool;
        advProbability = data["advProbability"].AsFloat;
    }
}
