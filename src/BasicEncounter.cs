/*
 * Base class for timed encounters that the queue system can start. InitEncounter picks the spawn
 * window for the type and sets Idle. SetEncounter draws a random countdown and sets Counting. The
 * owner calls CountDown once per tick until it reports Waiting. Play then marks the encounter
 * Playing and copies the assigned effect id into the cache, and End returns it to Idle so it can
 * be armed again. QueueStart just marks the queue item Executing and calls Play.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using CalviNor;

public abstract class BasicEncounter : QueueObject
{
    /// <summary>
    /// Each Spawn holds an inclusive minimum and maximum tick count, so a UFO waits between 15 and
    /// 30 ticks. InitEncounter indexes this table directly, so a type missing from it throws
    /// KeyNotFoundException.
    /// </summary>
    public static readonly Dictionary<EncounterType, Spawn> EncounterSpawn = new Dictionary<EncounterType, Spawn>
    {
        {EncounterType.UFO, new Spawn(15, 30)},
        {EncounterType.Events, new Spawn(50, 60)},
        {EncounterType.Mail, new Spawn(10, 12)}
    };

    /// <summary>
    /// Holds the id captured at Play, so ExecuteEffect uses the effect the encounter was played
    /// with even if assignedEffectId is replaced by a later SetEncounter.
    /// </summary>
    private int cacheEffectId;

    public override void QueueStart()
    {
        this.status = QueueStatus.Executing;
        this.Play();
    }

    public override void QueueCompleted()
    {
        this.status = QueueStatus.Completed;
    }

    public EncounterType Type
    {
        get { return this.type; }
    }

    public int AssignedEffectId
    {
        get
        {
            return this.assignedEffectId;
        }
        set
        {
            this.assignedEffectId = value;
        }
    }

    public int CacheEffectId
    {
        get { return this.cacheEffectId; }
        set { this.cacheEffectId = value; }
    }

    public EncunterStatus EncounterStatus
    {
        get { return this.encounterStatus; }
    }

    private Spawn spawn;

    protected int countDownTime;

    private int SpawnInterval
    {
        get
        {
           // The int overload of Random.Range excludes its upper bound, so the +1 makes maxSpawn
           // itself reachable.
           return UnityEngine.Random.Range(this.spawn.minSpawn, this.spawn.maxSpawn + 1);
        }
    }

    private void GenerateSpawnInterval()
    {
        this.countDownTime = this.SpawnInterval;
    }

    protected int assignedEffectId;

    protected EncunterStatus encounterStatus;

    protected virtual void ExecuteEffect()
    {
        BonusEffectController.ExecuteBonusEffect(this.cacheEffectId, false);
    }

    /// <summary>
    /// From Counting, each call subtracts one tick. With countDownTime 3, the calls return false,
    /// false, then true and switch to Waiting. Waiting keeps returning true until Play changes the
    /// state, so a play the caller holds back is retried on the next tick. Idle and Playing return
    /// false and do not decrement.
    /// </summary>
    public bool CountDown()
    {
        if (this.encounterStatus == EncunterStatus.Counting)
        {
            this.countDownTime--;
            if (this.countDownTime > 0)
            {
                return false;
            }
            else
            {
                this.encounterStatus = EncunterStatus.Waiting;
                return true;
            }
        }
        else if (this.encounterStatus == EncunterStatus.Waiting)
        {
            return true;
        }

        return false;
    }

    public virtual void InitEncounter(EncounterType type)
    {
        this.type = type;
        this.spawn = EncounterSpawn[type];
        this.encounterStatus = EncunterStatus.Idle;
    }

    /// <summary>
    /// -1 keeps the previously assigned effect id. InitEncounter must already have run so that
    /// spawn is set for the interval draw.
    /// </summary>
    public virtual void SetEncounter(int assignedEffectId)
    {
        if (assignedEffectId != -1)
        {
            this.assignedEffectId = assignedEffectId;
        }
        this.GenerateSpawnInterval();
        this.encounterStatus = EncunterStatus.Counting;
    }

    private EncounterType type;

    public void PlayInQueue()
    {
        QueueSystem.AddQueueWithExecution(this);
    }

    public virtual void Play()
    {
        this.encounterStatus = EncunterStatus.Playing;
        // Caching happens on every Play, so a later ExecuteEffect always uses the id current at
        // that moment.
        this.cacheEffectId = this.assignedEffectId;
    }

    public virtual void End()
    {
        this.encounterStatus = EncunterStatus.Idle;
    }
}
