/*
 * Fortune encounter that shows a button when its countdown ends, but only outside the tutorial and
 * when a rewarded video is available; in the tutorial it skips itself. Each SetEncounter prepares
 * three distinct event-card effect ids, which OnPressed uses to fill the popup's disk icons after
 * queuing the popup. GetReward executes the assigned effect, doubled on request, and plays a
 * particle effect for a positive card. End closes the popup and returns the encounter to Idle.
 */
using UnityEngine;
using System.Collections.Generic;

using CalviNor;
using BeautyEmpire;
using System;

public class Fortune : BasicEncounter
{
	public GameObject FortunePopUp;

	public GameObject FortuneButton;

	private List<int> effectList;
	private List<int> defaultList = new List<int> { 1, 3, 9 };

	public override void Play ()
	{
        if (GameSave.IsTutorial)
        {
            this.SkipFortune();
            return;
        }

        // Returning here leaves the state Waiting, so CountDown keeps reporting true and Play is
        // retried on the next tick.
        if (!PluginWrapper.Instance.IsVideoAvailable)
            return;


        PluginWrapper.Instance.LogFlurryEvent("fortune_appearing");
        base.Play();
        this.FortuneButton.SetActive(true);
        this.QueueCompleted();
	}

    public void SkipFortune()
    {
        this.FortuneButton.SetActive(false);
        this.QueueCompleted();
        this.End();
    }

    public void OnPressed()
    {
        Debug.Log("Fortune Play");
        SoundManager.Instance.Play("eventAppear", false);
        FortunePopUp fortunePopup = this.FortunePopUp.GetComponent<FortunePopUp>();
        QueueSystem.AddQueueWithExecution(fortunePopup);

        for (int i = 0; i < effectList.Count; i++ )
        {
            fortunePopup.AssignDiskIcon(i, effectList[i]);
        }

        Dictionary<string, string> params1 = new Dictionary<string, string>();
        // Log10 rounded gives roughly the cash's order of magnitude, for example 12345 becomes 4.
        params1.Add("Current cash digit", Mathf.RoundToInt((float) Math.Log10(DataCenter.Instance.RealTimeCash)).ToString());
        PluginWrapper.Instance.LogFlurryEvent("fortune_buttonPressed", params1);

    }

    public override void SetEncounter(int assignedEffectId)
    {
        // The argument is ignored and -1 is passed, so assignedEffectId keeps whatever value it
        // already had.
        base.SetEncounter(-1);
        effectList = this.GenerateRandomEffectList(3, false);
    }

    List<int> GenerateRandomEffectList(int amount, bool allowRepeat)
    {
        List<int> list = new List<int>();
        // Each duplicate draw uses up one retry. After 20 duplicates the shared defaultList
        // instance is returned instead of a partial list.
        int retriesLeft = 20;
        while(list.Count < amount)
        {
            int id = DataCenter.Instance.GetRandomEffectID(ActionSource.EventCard);
            if(!allowRepeat && list.Contains(id))
            {
                retriesLeft--;
                if(retriesLeft <= 0)
                {
                    return this.defaultList;
                }
            }
            else
            {
                list.Add(id);
            }
        }
        return list;
    }

	public void Popup()
	{
		End();
	}

	public void GetReward(bool isDouble = false)
	{
		BonusEffectController.ExecuteBonusEffect(AssignedEffectId, isDouble);

        foreach (EventCardEffect item in DataCenter.Instance.EventCardEffectList)
        {
            // The loop stops at the first matching card, so the particle effect plays at most
            // once.
            if (item.Id == AssignedEffectId && item.IsPositive)
            {
                GeneralEffectWithParticle.Instance.Play();
                break;
            }
        }

	}

    public void GetDoubleReward()
    {
        this.GetReward(true);
    }


    public void Skip()
    {
        this.End();
    }

    public override void End()
    {
        Debug.Log("Fortune End");

        // Closes the popup before the base End resets the state to Idle.
        this.FortunePopUp.GetComponent<SimplePopup>().CloseThisPopup();
        base.End();
        
    }
}
