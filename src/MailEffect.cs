/*
 * Extends BasicEffect with a condition string, read from the "condition" key after the base fields
 * are loaded; GetProbability keeps the base behaviour.
 */
using SimpleJSON;
using System;

[Serializable]
public class MailEffect : BasicEffect
{
    private string condition;

    public MailEffect() { }

    public MailEffect(JSONNode data)
    {
        SetData(data);
    }

    public string Condition
    {
        get { return condition; }
    }

    public override void SetData(JSONNode data)
    {
        base.SetData(data);

        condition = data["condition"];
    }
}
