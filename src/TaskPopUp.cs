/*
 * Task popup that shows the current task's description, reward icon and text, and a progress bar.
 * Init(parameters) fills everything and sets the collect button before the base popup init runs,
 * and while enabled each Timer tick refreshes the same content. ClickCollect closes the popup and,
 * only when the bar is full, plays sound and effects and hands
 * TaskController.Instance.CollectReward to the tap effect as its callback.
 */
using UnityEngine;
using CalviNor;
using UnityEngine.UI;

public class TaskPopUp : SimplePopup, TimerCallback
	
{
	public Text TaskContent;
	public Image TaskProgress;

	//rewardIcon
	public Image RewardIcon;
	public Text RewardContent;

	//Button
	public GameObject CollectButton;
	public GameObject RewardButton;
	public GameObject RewardButtonSymbol;
	public GameObject ProgressBar;
	public GameObject Tick;



	public void OnTimerUpdate()
	{
		setProgress();
		SetTaskContent ();
		SetRewardContent ();
	}
	
	public void OnLowFrequencyTimerUpdate()
	{
		
	}
	
	void OnEnable()
	{
		Timer.UpdateFunction += OnTimerUpdate;
		Timer.LowFrequencyUpdateFunction += OnLowFrequencyTimerUpdate;
	}
	void OnDisable()
	{
		Timer.UpdateFunction -= OnTimerUpdate;
		Timer.LowFrequencyUpdateFunction -= OnLowFrequencyTimerUpdate;
	}

	public override void Init(PopupParams parameters)
	{
		Debug.Log ("init task popup");
		Init ();
		base.Init(parameters);
	}


	

	public void Init()
	{
		SetTaskContent (); //Get Current Task
		SetRewardContent (); //Get Reward //Current Task
		setProgress (); //Set Task Progress
		//Setting of the button

		Debug.Log("check if the task is completed");
		// Fill is clamped to 1 by Image, so any progress at or past the target enables collecting.
		if(TaskProgress.fillAmount < 1)
		{
			CollectButton.SetActive(false);
		}
		else
		{
			CollectButton.SetActive(true);
		}
	}

	


	public void ClickCollect()
	{
		if(TaskProgress.fillAmount >= 1)
		{
			CloseThisPopup();
			SetTaskContent (); //Get Current Task
			SetRewardContent (); //Get Reward //Current Task
			setProgress (); //Set Task Progress
			SoundManager.Instance.Play("GetReward",false);
			// CollectReward is passed as the effect's callback rather than called here.
			TapEffectController.Instance.PlayEffect(string.Empty, CollectButton.transform.position,TaskController.Instance.CollectReward, false);
			BurstEffect.Instance.Emit(CollectButton.transform.position);
		}
		else
		{
			// An incomplete task just closes the popup with no reward.
			Debug.Log ("cannot collect");
			CloseThisPopup();
		}
	}

	public void ClickCancel()
	{
		CloseThisPopup();
	}




	public void SetTaskContent()
	{
		Task task = TaskController.Instance.TaskInformation;
		string taskDescription = CalviNor.Localization.Get (task.Description);
		string targetStr;
		
		// Same branching as TaskMainGame.OnTimerUpdate; both must stay in step when a task Id is
		// added.
		if(task.Id == 1)
			taskDescription = string.Format (taskDescription, 
				Calculation.GetSignificantDisplay(TaskController.TaskTarget, out targetStr, 3) + targetStr, 
				CalviNor.Localization.Get(DataCenter.Instance.InvestmentList[GameSave.TaskTargetID].Name));
		else if(task.Id == 2)
			taskDescription = string.Format (taskDescription, 
				Calculation.GetSignificantDisplay(TaskController.TaskTarget, out targetStr, 3) + targetStr, 
				CalviNor.Localization.Get(DataCenter.Instance.MinerList[0].Name));
		else if(task.Id >= 3)
			taskDescription = string.Format (taskDescription, 
				Calculation.GetSignificantDisplay(TaskController.TaskTarget, out targetStr, 3) + targetStr);
		TaskContent.text = taskDescription;
		// enable button accordingly
		if(CalculateProgress() < 1f)
		{
            RewardButton.SetActive(false);
            Tick.SetActive(false);
            ProgressBar.SetActive(true);
        }
		else
		{
            RewardButton.SetActive(true);
            Tick.SetActive(true);
            ProgressBar.SetActive(false);
        }
	}

	public void SetRewardContent()
	{
		//Reward Title
		//Reward Icon
		//Reward Content
		BasicEffect effect;
		// An unknown reward key leaves the previous icon and text showing.
		if(DataCenter.Instance.EffectDictionary.TryGetValue(GameSave.Reward, out effect))
		{
			RewardIcon.sprite = Singleton<SpriteDicCenter>.Instance.TaskImages.GetSpriteByName(effect.IconName);
			RewardContent.text = Localization.Get(effect.Description);
		}

	}

	public void setProgress()
	{
		TaskProgress.fillAmount = CalculateProgress();

	}

	public float CalculateProgress()
	{
		 // Same ratio as TaskMainGame.CalculateProgress; for example progress 30 of target 120
		 // gives 0.25.
		 return (float)(TaskController.TaskProgress / TaskController.TaskTarget);
	}


}
