/*
 * Applies bonus effects looked up by id in the DataCenter effect dictionary, reached through a
 * static instance captured in Awake. A single id runs once with multiplier 1, or 2 when doubled. A
 * list is grouped by effect type, and only the strongest effect of each type runs, scaled by how
 * many shared that type. Timed tap and investment bonuses save their remaining period and modifier
 * in GameSave. One coroutine ticks both of them each second, updating the CountDownController and
 * resetting the temporary bonus to 1 on expiry. ResumeEffect restarts those timers from the saved
 * periods.
 */
using System.Collections.Generic;
using UnityEngine;
using BeautyEmpire;
using System.Collections;
using CalviNor;

public class BonusEffectController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake. Every static entry point dereferences it, so calling one before Awake runs
	/// throws NullReferenceException.
	/// </summary>
	private static BonusEffectController instance;

	private bool isTapEffectCounting;

	private bool isInvestmentEffectCounting;

	/// <summary>
	/// Keeps the running DoCountDown enumerator so the coroutine can stop itself when both timers
	/// end.
	/// </summary>
	private IEnumerator thread;

	private CountDownController countDown;

	public static bool IsTapEffectCounting
	{
		get { return instance.isTapEffectCounting; }
	}

	public CountDownController CountDown
	{
		get { return CountDownController.Instance; }
	}

	protected float investmentBonusTotalTime;

	protected float tapBonusTotalTime;

	/// <summary>
	/// Rebuilt from scratch on every list execution and keyed by the integer effect type.
	/// </summary>
	private Dictionary<int, List<BasicEffect>> effectMap;

	void Awake()
	{
		BonusEffectController.instance = this;
	}

	public static void ExecuteBonusEffect(int id, bool isDouble = false)
	{
		Debug.Log("Execute Effect ID: " + id);
		// -1 is the "no effect" id that encounters pass when none is assigned, so it is skipped
		// silently.
		if(id != -1)
		{
			instance.ExecuteEffect(id, isDouble);
		}
	}

	public static void ExecuteBonusEffect(List<int> idList)
	{
		if(idList.Count > 0)
		{
			instance.ExecuteEffectList(idList);
		}
	}
	
	private void ExecuteEffect(int id, bool isDouble = false)
	{
		// The dictionary indexer throws KeyNotFoundException for an id that is not loaded.
		BasicEffect bonus = DataCenter.Instance.EffectDictionary[id];
		int multiplier = isDouble ? 2 : 1;
        ExecuteEffect(bonus, multiplier);
	}

    private void ExecuteEffectList(List<int> idList)
    {
        Debug.Log("<color=red>Execute Effect count:</color> " + idList.Count);

        this.effectMap = new Dictionary<int, List<BasicEffect>>();

        for(int i=0; i < idList.Count; i++)
        {
            BasicEffect effect = DataCenter.Instance.EffectDictionary[idList[i]];
            if(!this.effectMap.ContainsKey(effect.EffectType))
            {
                this.effectMap.Add(effect.EffectType, new List<BasicEffect>() { effect });
            }
            else
            {
                this.effectMap[effect.EffectType].Add(effect);
            }
        }

        foreach (KeyValuePair<int, List<BasicEffect>> entry in this.effectMap)
        {
            BasicEffect bestEffect = entry.Value[0];
            float maxValue = entry.Value[0].EffectValue;
            for(int j=1; j< entry.Value.Count; j++)
            {
                if(entry.Value[j].EffectValue > maxValue)
                {
                    maxValue = entry.Value[j].EffectValue;
                    bestEffect = entry.Value[j];
                }
            }

            // Only the effect with the highest EffectValue runs, and on a tie the earliest one
            // wins. With n effects of one type the multiplier is 1.5^(n-1)·n: one effect gives 1,
            // two give 3 and three give 6.75.
            this.ExecuteEffect(bestEffect, Mathf.Pow(1.5f, entry.Value.Count - 1) * entry.Value.Count);
        }
    }

    private void ExecuteEffect(BasicEffect bonus, float multiplier)
    {
        EffectType type = (EffectType)bonus.EffectType;
        ActionSource source = (ActionSource)bonus.EffectSource;

        
        // This branch only picks the log and analytics text. Mail-sourced effects are always
        // reported as video rewards, whatever the multiplier.
        if ((ActionSource)bonus.EffectSource == ActionSource.Mail)
        {
            Debug.Log("UFO, Event: " + type.ToString() + ",  Source: " + source.ToString() + " Reward");
            PluginWrapper.Instance.LogFlurryEvent("Video, " + type.ToString() + ",  Source: " + source.ToString() + " Reward");
        }
        else if (multiplier > 1)
        {
            Debug.Log("Multiplier, Event: " + type.ToString() + ",  Source: " + source.ToString() + " Reward");
            PluginWrapper.Instance.LogFlurryEvent("Doubled_For_Free_Event: " + type.ToString() + ",  Source: " + source.ToString() + " Reward");

        }
        else
        {
            Debug.Log("The lone red rover, Event: " + type.ToString() + ",  Source: " + source.ToString() + " Reward");
        }

        Debug.Log("<color=red>Bonus</color>: " + bonus.EffectType.ToString() + "; id: " + bonus.Id + "; x " + multiplier);
        // The multiplier scales only main-currency gains and the two timed modifiers. The timed
        // modifiers are truncated to int, so a value of 3 at multiplier 1.5 becomes 4. Premium
        // currency, losses and the daily premium cap use the raw EffectValue, AutoTap does
        // nothing, and unlisted types are ignored.
        switch ((EffectType)bonus.EffectType)
		{
			case EffectType.GainMainCurrency:
				GainMainCurrencyWithModifier(bonus.EffectValue * multiplier, (ActionSource)bonus.EffectSource);
				break;
			case EffectType.GainPremiumCurrency:
				GainPremiumCurrency((int)bonus.EffectValue , (ActionSource)bonus.EffectSource);
				break;
			case EffectType.TapEffectPeriod:
				IncreaseTemporaryTapBonusForPeriod(bonus.EffectPeriod, (int)(bonus.EffectValue * multiplier) );
				break;
			case EffectType.InvestmentEffectPeroid:
				IncreaseTemporaryInvestmentBonusForPeriod(bonus.EffectPeriod, (int)(bonus.EffectValue * multiplier));
				break;
			case EffectType.LoseInvestment:
				LoseInvestment();
				break;
			case EffectType.LoseMainCurrency:
				LoseMainCurrencyWithModifier(bonus.EffectValue, (ActionSource)bonus.EffectSource);
				break;
			case EffectType.AutoTap:

				break;
			case EffectType.DoubleDailyPremium:
				GameSave.MaxDailyGemReward = (int)bonus.EffectValue;
				break;
			case EffectType.DoubleWeight:
				// The saved flag makes DoubleCurrencyPurchased run only the first time this effect
				// is applied.
				if(!GameSave.IsDoubleCurrency)
				{
					GameSave.IsDoubleCurrency = true;
					DataCenter.Instance.DoubleCurrencyPurchased();
				}
				break;
		}
	}

	public void GainMainCurrencyWithModifier(float modifier , ActionSource source)
	{
		ActionController.Instance.GainMainCurrencyWithModifier(modifier, source);
	}

	public void GainPremiumCurrency(int amount , ActionSource source)
	{
		ActionController.Instance.GainPremiumCurrency(amount, source);
	}

	/// <summary>
	/// A new investment bonus overwrites the remaining period and modifier instead of adding to
	/// them. The total time set here becomes the denominator of the progress fraction shown each
	/// tick.
	/// </summary>
	public void IncreaseTemporaryInvestmentBonusForPeriod(int period, int modifier)
	{
		this.investmentBonusTotalTime = period;
		GameSave.InvestmentEffectPeriod = period;
		GameSave.InvestmentEffectModifier = modifier;
		DataCenter.Instance.TemporaryInvestmentBonus = modifier;
		this.CountDown.SetInvestmentCountDown(period, modifier, 1f);
		this.CountDown.InvestmentCountDownStart();
		this.StartThread(out this.isInvestmentEffectCounting);

	}

	private void OnInvestmentEffectPeriodEnd()
	{
		DataCenter.Instance.TemporaryInvestmentBonus = 1;
	}
	
	public void IncreaseTemporaryTapBonusForPeriod(int period, int modifier)
	{
		GameSave.TapEffectPeriod = period;
		GameSave.TapEffectModifier = modifier;
		BonusStatTextsController.Instance.ToggleTextComponents(true);
		this.tapBonusTotalTime = period;
		// The main UI stays hidden for the whole tap bonus and is shown again only by
		// SetTapEffectEnd.
		GameStartController.Instance.HideMainUI();
		this.CountDown.SetTapCountDown(period, modifier, 1f);
		this.CountDown.TapCountDownStart();
		DataCenter.Instance.TemporaryTapBonus = modifier;
		this.StartThread(out this.isTapEffectCounting);
	}

	private void OnTapEffectPeriodEnd()
	{
		this.StartCoroutine(SetTapEffectEnd());
	}

	/// <summary>
	/// UI teardown waits 2 s for the end animation, so the tap multiplier stays active during that
	/// time; a tap bonus granted meanwhile keeps its multiplier and UI.
	/// </summary>
	IEnumerator SetTapEffectEnd()
	{
		BonusStatTextsController.Instance.Parent.GetComponent<Animation>().Play("Animation_TapBonusEffect_End");
		yield return new WaitForSeconds(2f);
		if (this.isTapEffectCounting)
			yield break;
		BonusStatTextsController.Instance.ToggleTextComponents(false);
		GeneralEffectWithParticle.Instance.Play();
		GameStartController.Instance.ShowMainUI();
		DataCenter.Instance.TemporaryTapBonus = 1;
	}

    /// <summary>
    /// Both fields are read before flag is written. Since flag aliases one of them, the first timer
    /// to start finds both false and launches the coroutine. Later calls only raise their own flag,
    /// and the running loop picks it up on its next pass.
    /// </summary>
    private void StartThread(out bool flag)
    {
        if (!isTapEffectCounting && !isInvestmentEffectCounting)
        {
            this.thread = this.DoCountDown();
            Debug.Log("BonusEffectController: Start Thread");
            flag = true;
            this.StartCoroutine(thread);
        }
        else
        {
            flag = true;
        }
    }

    private IEnumerator DoCountDown()
    {
        // A half-second delay passes before the one-second ticks begin.
        yield return new WaitForSeconds(0.5f);

        while (this.isInvestmentEffectCounting || this.isTapEffectCounting)
        {
            yield return new WaitForSeconds(1f);
            if (this.isInvestmentEffectCounting)
            {
                // The period drops by one each second. The fraction passed on is remaining over
                // total, so 15 seconds left of 30 gives 0.5.
                GameSave.InvestmentEffectPeriod -= 1;
                this.CountDown.SetInvestmentCountDown(GameSave.InvestmentEffectPeriod, GameSave.InvestmentEffectModifier, GameSave.InvestmentEffectPeriod / this.investmentBonusTotalTime);

                Debug.Log("InvestmentEffectPeriod: " + GameSave.InvestmentEffectPeriod);
                if (GameSave.InvestmentEffectPeriod <= 0)
                {
                    isInvestmentEffectCounting = false;
                    this.CountDown.InvestmentCountDownStop();
                    this.OnInvestmentEffectPeriodEnd();
                }
            }

            if (this.isTapEffectCounting)
            {
                GameSave.TapEffectPeriod -= 1;
                this.CountDown.SetTapCountDown(GameSave.TapEffectPeriod, GameSave.TapEffectModifier, GameSave.TapEffectPeriod / this.tapBonusTotalTime);

                Debug.Log("TapEffectPeriod: " + GameSave.TapEffectPeriod);
                // SetTapEffectEnd runs as its own coroutine, so this loop may end while the end
                // animation is still waiting.
                if (GameSave.TapEffectPeriod <= 0)
                {
                    isTapEffectCounting = false;
                    this.CountDown.TapCountDownStop();
                    this.OnTapEffectPeriodEnd();
                }
            }
        }

        Debug.Log("BonusEffectController: Stop Thread");
        // Runs once neither flag is set. A new timer started after this point launches a fresh
        // coroutine through StartThread.
        this.StopCoroutine(this.thread);
    }

    public static void ResumeEffect()
    {
        instance.ResumeCountDown();
    }

    /// <summary>
    /// Each timer is re-applied with its saved remaining period as the new total, so its progress
    /// bar restarts from full.
    /// </summary>
    void ResumeCountDown()
	{
		if(GameSave.InvestmentEffectPeriod > 0)
		{
			IncreaseTemporaryInvestmentBonusForPeriod(GameSave.InvestmentEffectPeriod, GameSave.InvestmentEffectModifier);
		}
		if(GameSave.TapEffectPeriod > 0)
		{
			IncreaseTemporaryTapBonusForPeriod(GameSave.TapEffectPeriod, GameSave.TapEffectModifier);
		}
	}

	/// <summary>
	/// Thin wrappers that forward to ActionController without changing the values.
	/// </summary>
	public void LoseMainCurrencyWithModifier(double modifier, ActionSource source)
	{
		ActionController.Instance.LoseMainCurrencyWithModifier(modifier, source);
	}

	public void LoseInvestment()
	{
		ActionController.Instance.LoseInvestment();
	}
}
