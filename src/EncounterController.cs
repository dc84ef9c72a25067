/*
 * Drives the UFO and fortune encounters from Timer callbacks, which it subscribes to in OnEnable
 * and removes in OnDisable. Each tick re-arms either encounter that is Idle, counts both down, and
 * plays the ones that are waiting. Play is allowed only when no tap bonus is running, the combo is
 * below 2, the game is not sleeping, and neither tutorial nor preview is active; otherwise the
 * encounters stay Waiting and retry on a later tick. Entering sleep mode dismisses the fortune and
 * ends the UFO. As a queue item it sets up both encounters and completes at once.
 */
using BeautyEmpire;
using CalviNor;
using UnityEngine;

public class EncounterController : CalviNor.QueueObject, CalviNor.TimerCallback
{
	[SerializeField]
	private UFO ufo;

	[SerializeField]
	private Fortune fortune;

    public static EncounterController Instance;

    void Awake()
    {
        EncounterController.Instance = this;   
    }

    void OnEnable()
    {
        Timer.UpdateFunction += OnTimerUpdate;
        Timer.LowFrequencyUpdateFunction += OnLowFrequencyTimerUpdate;
        Timer.OnSleepingModeStatusChange += OnSleepingModeStatusChange;
    }

    void OnDisable()
    {
        Timer.UpdateFunction -= OnTimerUpdate;
        Timer.LowFrequencyUpdateFunction -= OnLowFrequencyTimerUpdate;
        Timer.OnSleepingModeStatusChange -= OnSleepingModeStatusChange;
    }

    void OnSleepingModeStatusChange(bool isEnter)
    {
        if(isEnter)
        {
            this.DismissFortune();
            this.EndUFO();
        }
    }

    public override void QueueStart()
	{
		this.status = QueueStatus.Executing;
		this.InitEncounter();
		this.ResumeEncounter();
		// Completes right after setup so the queue can move on to its next item in the same call.
		this.QueueCompleted();
	}

	public override void QueueCompleted()
	{
		this.status = QueueStatus.Completed;
	}

	public void OnTimerUpdate()
	{
		if(this.ufo.EncounterStatus == EncunterStatus.Idle)
		{
			// -1 keeps the encounter's previous effect id unless the subclass overrides
			// SetEncounter to choose one.
			ufo.SetEncounter(-1);
		}
		if(this.fortune.EncounterStatus == EncunterStatus.Idle)
		{
			fortune.SetEncounter(-1);
		}
		// Both countdowns advance on every tick even when play is blocked below, so a blocked
		// encounter stays Waiting instead of losing its place.
		bool isUfoWaiting = ufo.CountDown();
		bool isFortuneWaiting = fortune.CountDown();

        
        if(BonusEffectController.IsTapEffectCounting == false && DalriTra.TapWithBeat.instance.Combo < 2 && !Timer.Instance.IsSleepingMode)
		{
			if(!GameSave.IsTutorial && !SpineAnimationController.Instance.IsPreviewing)
            {
                if (isUfoWaiting)
                {
                    ufo.Play();
                } 
                if(isFortuneWaiting)
                {
                    fortune.Play();
                } 
            } 
        }
	}

	public void OnLowFrequencyTimerUpdate()
	{

	}

	public void InitEncounter()
	{
		ufo.InitEncounter(EncounterType.UFO);
		// Falls back to the Fortune component on the PopupManager object when none is serialized.
		// This must happen before fortune is initialized below.
		if (fortune == null)
		{
			fortune = PopupManager.Instance.gameObject.GetComponent<Fortune>();
		}
        fortune.InitEncounter(EncounterType.Events);
	}
	
	public void ResumeEncounter()
	{
		Debug.Log("Resume Encounter");
	}

	public void EndUFO()
	{
		ufo.EndUFO();
	}

    public void DismissFortune()
    {
        fortune.SkipFortune();
    }
}
