/*
 * Drives two independent on-screen countdowns, one for investment and one for taps, inside a
 * shared container, reached through the static Instance set in Awake. Each Start and Stop pair
 * flips its own flag. The container is shown when the first countdown starts and hidden only once
 * both have stopped. The Set methods turn remaining seconds into minutes and seconds text, a
 * multiplier label and a fill fraction for each panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountDownController : MonoBehaviour
{
	public static CountDownController Instance;

	void Awake()
	{
		Instance = this;
	}

	[SerializeField] GameObject investmentCountDown;
	[SerializeField] Image investmentPercentage;
	[SerializeField] Text investmentText;
	[SerializeField] Text investmentCountText;

	[SerializeField] GameObject tapCountDown;
	[SerializeField] Image tapPercentage;
	[SerializeField] Text tapDescText;
	[SerializeField] Text tapCountText;

	[SerializeField] GameObject countdownContainer;

	protected bool isInvestmentCounting;
	protected bool isTapCounting;

	protected bool isCounting {
		get {
			return isInvestmentCounting || isTapCounting;
		}
	}
		
	public void InvestmentCountDownStart()
	{
		if(!isCounting)
		{
			countdownContainer.SetActive(true);
		}

		isInvestmentCounting = true;
		investmentCountDown.SetActive(true);
	}

	public void TapCountDownStart()
	{
		if(!isCounting)
		{
			countdownContainer.SetActive(true);
		}

		isTapCounting = true;
		tapCountDown.SetActive(true);
	}

	public void InvestmentCountDownStop()
	{
		// The flag is cleared before the check so that isCounting reflects only the other
		// countdown, and the container stays up while that one still runs.
		isInvestmentCounting = false;

		if(!isCounting)
		{
			countdownContainer.SetActive(false);
		}

		investmentCountDown.SetActive(false);
	}

	public void TapCountDownStop()
	{
		isTapCounting = false;

		if(!isCounting)
		{
			countdownContainer.SetActive(false);
		}

		tapCountDown.SetActive(false);
	}

	public void SetTapCountDown(int time, int modifier, float percentage)
	{
		// If SecondPerMinute is 60, a time of 125 gives 2:05, with the seconds padded to two
		// digits.
		int minute = time / TaskMainGame.SecondPerMinute;
		int second = time % TaskMainGame.SecondPerMinute;

		tapDescText.text = modifier.ToString() + "X";

		tapCountText.text = minute.ToString() + ":" + second.ToString("00");
		tapPercentage.fillAmount = percentage;
	}

	public void SetInvestmentCountDown(int time, int modifier, float percentage)
	{
		int minute = time / TaskMainGame.SecondPerMinute;
		int second = time % TaskMainGame.SecondPerMinute;

		investmentText.text = modifier + "X";
		investmentCountText.text = minute.ToString() + ":" + second.ToString("00");
		investmentPercentage.fillAmount = percentage;
	}
}
