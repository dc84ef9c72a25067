/*
 * Runs one task at a time. GenerateTask picks the next preset task, or a random eligible one, and
 * sets its target by task id; ActionController events then raise the progress until it reaches the
 * target. GameSave.CurrentTask holds the state: -1 for no task, 0 for completed with the reward
 * not yet collected, otherwise the task id. Target and progress are saved as rounded strings
 * whenever they are set, and ResumeTask reads them back. QueueStart must build the id-to-index map
 * first, because GenerateTask reads it.
 */
using CalviNor;
using System;
using System.Collections.Generic;
using UnityEngine;

public class TaskController : QueueObject
{
    public static TaskController Instance;

    /// <summary>
    /// Maps a task id to its index in DataCenter.Instance.TaskList. GameSave.TaskIndex stores the
    /// index and CurrentTask stores the id.
    /// </summary>
    Dictionary<int, int> taskIdToIndex = new Dictionary<int, int>();
    static double taskTarget;
    public static double TaskTarget
    {
        get { return taskTarget; }
        set 
        { 
            taskTarget = value;
            GameSave.TaskTargetData = Math.Round(taskTarget).ToString();
        }
    }

    static double taskProgress;
    public static double TaskProgress
    {
        // Reads never exceed the target, so += stops growing there and a >= check passes once the
        // target is met.
        get { return Math.Min(taskProgress, taskTarget); }
        set 
        { 
            taskProgress = value;
            GameSave.TaskProgressData = Math.Round(taskProgress).ToString(); 
        }
    }

    public Task TaskInformation;

    /// <summary>
    /// Setting CurrentTask to -1 makes the next ResumeTask generate a fresh task.
    /// </summary>
    public static void ResetTaskRecord()
    {
        GameSave.CurrentTask = -1;
        TaskProgress = -1;
        GameSave.Reward = 0;
    }

    /// <summary>
    /// Dictionary.Add throws on a repeated id, both for duplicate ids in TaskList and if Init runs
    /// a second time.
    /// </summary>
    private void Init()
    {
        List<Task> taskList = DataCenter.Instance.TaskList;
        for (int i = 0; i < taskList.Count; ++i)
        {
            taskIdToIndex.Add(taskList[i].Id, i);
        }
    }

    /// <summary>
    /// Completes synchronously: the map is built and the task resumed before the queue is told it
    /// has finished.
    /// </summary>
    public override void QueueStart()
    {
        status = QueueStatus.Executing;
        Init();
        ResumeTask();
        QueueCompleted();
    }

    public override void QueueCompleted()
    {
        status = QueueStatus.Completed;
    }

    /// <summary>
    /// Preset tasks are taken in order while PresetTaskProgress is not -1. When the list runs out,
    /// it is set to -1 and the call repeats once down the random path.
    /// </summary>
    public void GenerateTask()
    {
        Debug.Log("Task Controller: Generate Task");
        if (GameSave.PresetTaskProgress != -1 && DataCenter.Instance.PresetTaskList != null)
        {
            List<PresetTask> presetList = DataCenter.Instance.PresetTaskList;
            if (presetList.Count > GameSave.PresetTaskProgress)
            {
                int idOfTask = presetList[GameSave.PresetTaskProgress].Id;
                GameSave.TaskIndex = taskIdToIndex[idOfTask];
                GameSave.PresetTaskProgress++;
            } 
            else
            {
                GameSave.PresetTaskProgress = -1;
                GenerateTask();
            }
        }
        else
        {
            List<int> availableTask = new List<int>();
            int taskNumber = DataCenter.Instance.TaskList.Count;
            // Skips list positions, not ids: position 0 once investments are maxed, position 1
            // once the miner level reaches 54, and position 5 when fewer than 5 daily gems remain.
            for (int i = 0; i < taskNumber; ++i)
            {
                if (i == 0 && GameSave.HighestInvestmentLevel >= GameSetting.MaxBuildingCount)
                {
                    continue;
                }
                if (i == 1 && GameSave.MinerLevel >= 54)
                {
                    continue;
                }
                if (i == 5 && GameSave.MaxDailyGemReward - GameSave.DailyGemReward < 5)
                {
                    continue;
                }
                availableTask.Add(i);
            }
            
            GameSave.TaskIndex = availableTask[UnityEngine.Random.Range(0, availableTask.Count)];
        }
        Task task = DataCenter.Instance.TaskList[GameSave.TaskIndex];
        TaskInformation = task;
        GameSave.CurrentTask = task.Id;
        TaskProgress = 0;
        // Targets by task id: 1 is buys of the next investment level, 2 is miner buys, 3 is taps
        // scaled by miner level, 4 is currency earned, 5 is UFO rewards, 6 is gems from UFOs, and
        // 7 is taps while a beat combo runs.
        switch (GameSave.CurrentTask)
        {
            case 1:
                TaskTarget = RandomRange(1, 3);
                GameSave.TaskTargetID = GameSave.HighestInvestmentLevel + 1;
                break;
            case 2:
                TaskTarget = RandomRange(1, 2);
                break;
            case 3:
                TaskTarget = GameSave.MinerLevel * 25;
                break;
            case 4:
                TaskTarget = DataCenter.Instance.BasicTapIncrease * 2400d;
                break;
            case 5:
                TaskTarget = RandomRange(2, 5);
                break;
            case 6:
                // With 4 gems left this draws 3 or 4; with 10 left, the cap of 6 applies.
                TaskTarget = RandomRange(3, Mathf.Min(GameSave.MaxDailyGemReward - GameSave.DailyGemReward, 6));
                break;
            case 7:
                int investmentLevel = GameSave.HighestInvestmentLevel;
                if (investmentLevel < 3)
                {
                    TaskTarget = 20;
                }
                else if (investmentLevel < 8)
                {
                    TaskTarget = 50;
                }
                else if (investmentLevel < 12)
                {
                    TaskTarget = 100;
                }
                else
                {
                    TaskTarget = 200;
                }
                break;
            default:
                Debug.LogWarning("Task Controller: No this task - " + task.Id);
                break;
        }

        GameSave.Reward = DataCenter.Instance.GetRandomEffectID(ActionSource.Task, false);
    }

    /// <summary>
    /// State 0 is restored too, so a completed but uncollected task keeps its reward. The saved
    /// strings are parsed straight into the backing fields, skipping the setters' save. A failed
    /// parse resets the value to 0 through the setter, which saves it.
    /// </summary>
    public void ResumeTask()
    {
        if (GameSave.CurrentTask == -1)
        {
            GenerateTask();
        }
        else if (GameSave.CurrentTask >= 0)
        {
            TaskInformation = DataCenter.Instance.TaskList[GameSave.TaskIndex];
            if (!double.TryParse(GameSave.TaskProgressData, out taskProgress))
            {
                TaskProgress = 0;
            }
            if (!double.TryParse(GameSave.TaskTargetData, out taskTarget))
            {
                TaskTarget = 0;
            }
        }
    }

    /// <summary>
    /// CurrentTask 0 matches no case in the event handlers, so progress stops until CollectReward
    /// runs.
    /// </summary>
    public void TaskCompleted()
    {
        GameSave.CurrentTask = 0;
        Debug.Log("TaksController: Task Completed");
    }

    /// <summary>
    /// Pays out only when a task is completed, then starts the next task and counts completions.
    /// From the third completion on, every collection calls PopupManager.ShowLikeFacebookPage.
    /// </summary>
    public void CollectReward()
    {
        if (GameSave.CurrentTask == 0)
        {
            BonusEffectController.ExecuteBonusEffect(GameSave.Reward, false);
            GenerateTask();

            int numberOfTask = GameSave.CompletedTask + 1;
            GameSave.CompletedTask = numberOfTask;
            if (numberOfTask >= 3)
            {
                CalviNor.PopupManager.Instance.ShowLikeFacebookPage();
            }
        }
        else
        {
            Debug.Log("No Task Reward");
        }
    }

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// These subscriptions mirror OnDisable, so a disabled controller receives no events.
    /// </summary>
    private void OnEnable()
    {
        ActionController.MainCurrencyChange += OnMainCurrencyChange;
        ActionController.PremiumCurrencyChange += OnPremiumCurrencyChange;
        ActionController.InvestmentBought += OnInvestmentBought;
        ActionController.MinerBought += OnMinerBought;
    }

    private void OnDisable()
    {
        ActionController.MainCurrencyChange -= OnMainCurrencyChange;
        ActionController.PremiumCurrencyChange -= OnPremiumCurrencyChange;
        ActionController.InvestmentBought -= OnInvestmentBought;
        ActionController.MinerBought -= OnMinerBought;
    }

    /// <summary>
    /// Only gains count. The tap and UFO cases add 1 per event whatever the amount, while case 4
    /// adds the amount itself.
    /// </summary>
    public void OnMainCurrencyChange(double amount, ActionSource source)
    {
        if (amount <= 0)
        {
            return;
        }
        switch (GameSave.CurrentTask)
        {
            case 3:
                if (source == ActionSource.Tap)
                {
                    TaskProgress += 1;
                    if (TaskProgress >= TaskTarget)
                    {
                        TaskCompleted();
                    }
                }
                break;
            case 4:
                TaskProgress += amount;
                if (TaskProgress >= TaskTarget)
                {
                    TaskCompleted();
                }
                break;
            case 5:
                if (source == ActionSource.UFO)
                {
                    TaskProgress += 1;
                    if (TaskProgress >= TaskTarget)
                    {
                        TaskCompleted();
                    }
                }
                break;
            case 7:
                // Counts a tap only while TapWithBeat reports a combo above zero.
                if (source == ActionSource.Tap && DalriTra.TapWithBeat.instance.Combo > 0)
                {
                    TaskProgress += 1;
                    if (TaskProgress >= TaskTarget)
                    {
                        TaskCompleted();
                    }
                }
                break;
        }
    }

    public void OnPremiumCurrencyChange(int amount, ActionSource source)
    {
        if (amount <= 0)
        {
            return;
        }
        switch (GameSave.CurrentTask)
        {
            // UFO rewards paid in premium currency also count toward task 5.
            case 5:
                if (source == ActionSource.UFO)
                {
                    TaskProgress += 1;
                    if (TaskProgress >= TaskTarget)
                    {
                        TaskCompleted();
                    }
                }
                break;
            // Adds the gem amount, not 1, for UFO sources.
            case 6:
                if (source == ActionSource.UFO)
                {
                    TaskProgress += amount;
                    if (TaskProgress >= TaskTarget)
                    {
                        TaskCompleted();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Counts only buys of the investment id that was fixed when the task was generated.
    /// </summary>
    public void OnInvestmentBought(int id)
    {
        if (GameSave.CurrentTask == 1 && GameSave.TaskTargetID == id)
        {
            TaskProgress += 1;
            if (TaskProgress >= TaskTarget)
            {
                TaskCompleted();
            }
        }
    }

    public void OnMinerBought(int level)
    {
        if (GameSave.CurrentTask == 2)
        {
            TaskProgress += 1;
            if (TaskProgress >= TaskTarget)
            {
                TaskCompleted();
            }
        }
    }

    /// <summary>
    /// Inclusive range: RandomRange(1, 3) yields 1, 2 or 3, because Unity's integer Random.Range
    /// excludes the upper bound.
    /// </summary>
    private int RandomRange(int from, int to)
    {
        return UnityEngine.Random.Range(from, to + 1);
    }
}
