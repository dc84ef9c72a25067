/*
 * Extends BasicEffect with an alternative probability. GetProbability returns advProbability when
 * isAdv is true and the base probability otherwise, and SetData loads both.
 */
using SimpleJSON;
using System;

[Serializable]
public class SpinEffect : BasicEffect
{
    private float advProbability;

    public SpinEffect() { }

    public SpinEffect(JSONNode data)
    {
        SetData(data);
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

        advProbability = data["advProbability"].AsFloat;
    }
}
