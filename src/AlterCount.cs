/*
 * A badge that, besides the base show/hide, writes the count into a Text, even while force-hidden,
 * because the text line runs after base.VisualEffect returns.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlterCount : Alterbase
{
    [SerializeField]
    private Text countText;
   

    protected override void VisualEffect(int count){
        base.VisualEffect(count);
        countText.text = count.ToString();
    }
}
