/*
 * Shows the current task on the main screen and keeps it in step with TaskController. While
 * enabled, each Timer tick runs OnTimerUpdate, which builds the localised description, appends
 * progress over target, sets the bar fill and toggles the reward image. A change in completion
 * plays a sound and either the completed or the begin animation. A click opens the task popup with
 * parameters built once in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using CalviNor;

public class TaskMainGame : MonoBehaviour, TimerCallback {

	public const int SecondPerMinute = 60;

	public Text Content;
	public Image rewardImage;
	public Sprite[] rewardSprite;
	private PopupParams taskPopupParam;
	public Image Filter;

	/// <summary>
	/// Both start false, so a task already complete on the first tick still triggers the completion
	/// sound and animation once.
	/// </summary>
	private bool wasCompleted = false;
	private bool isCompleted = false;

	public Animator animator;

	public void OnTimerUpdate()
	{
		// A negative task index skips the whole update, leaving the last text and fill in place.
		if(GameSave.CurrentTask >= 0)
		{
			Task task = TaskController.Instance.TaskInformation;
			string progressStr, targetStr;
			string taskDesctiptionTemplate = CalviNor.Localization.Get(task.Description);
			// Description is a format template: Id 1 fills in the target and the investment at
			// GameSave.TaskTargetID, Id 2 the target and the first miner, Id 3 and up the target
			// alone, and lower Ids stay unformatted; TaskPopUp.SetTaskContent repeats this
			// branching.
			if(task.Id == 1)
				taskDesctiptionTemplate = string.Format (taskDesctiptionTemplate, 
					Calculation.GetSignificantDisplay(TaskController.TaskTarget, out targetStr, 3) + targetStr, 
					CalviNor.Localization.Get(DataCenter.Instance.InvestmentList[GameSave.TaskTargetID].Name));
			else if(task.Id == 2)
				taskDesctiptionTemplate = string.Format (taskDesctiptionTemplate, 
					Calculation.GetSignificantDisplay(TaskController.TaskTarget, out targetStr, 3) + targetStr, 
					CalviNor.Localization.Get(DataCenter.Instance.MinerList[0].Name));
			else if(task.Id >= 3)
				taskDesctiptionTemplate = string.Format (taskDesctiptionTemplate, 
					Calculation.GetSignificantDisplay(TaskController.TaskTarget, out targetStr, 3) + targetStr);
			Content.text = taskDesctiptionTemplate + " [" + 
				Calculation.GetSignificantDisplay(TaskController.TaskProgress, out progressStr, 3) + progressStr + "/" + 
				Calculation.GetSignificantDisplay(TaskController.TaskTarget, out targetStr, 3) + targetStr + "]";
	

			// Image clamps fill to 0..1, so progress past the target still reads as complete.
			Filter.fillAmount = CalculateProgress();
			//Do animation for task completed

			if(Filter.fillAmount >= 1f)
			{
				isCompleted = true;
				rewardImage.gameObject.SetActive(true); // ทำให้ปุ่มมึอึ้น
			}
			else
			{
				isCompleted = false;
				rewardImage.gameObject.SetActive(false);
			}
			
			// wasCompleted holds the previous tick's state, so the sound and animation fire only on the
			// change, not on every tick while complete.
			if(wasCompleted != isCompleted)
			{
				wasCompleted = isCompleted;
				if(wasCompleted == true)
				{
					SoundManager.Instance.Play("taskCompleted2",false);
					StartAnim();
				}
				else
				{
					EndAnim();
				}
					

			}

		}

	}

	public void StartAnim()
	{
	

		animator.Play("TaskComplete_1");
	}

	public void EndAnim()
	{
		animator.Play("TaskBegin");
	}

	public void OnLowFrequencyTimerUpdate()
	{
		
	}




	// Use this for initialization
	void Start ()
	{
		taskPopupParam = new PopupParams(PopupManager.PopupPrefab.TaskPopUp);
		
	}
	
	void OnEnable () 
	{
		Timer.UpdateFunction += OnTimerUpdate;
		Timer.LowFrequencyUpdateFunction += OnLowFrequencyTimerUpdate;
	}
	void OnDisable () 
	{
		Timer.UpdateFunction -= OnTimerUpdate;
		Timer.LowFrequencyUpdateFunction -= OnLowFrequencyTimerUpdate;
	}

	public void ClickTaskPopUp()
	{
		SoundManager.Instance.Play("genericClick4",false);
		PopupManager.Instance.AddPopupToQueueAndShow(taskPopupParam);
	}

	public float CalculateProgress()
	{
		return (float)(TaskController.TaskProgress / TaskController.TaskTarget);
	}
	

}
