using CalviNor;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// structure for storing data
public struct ProbabilitySet
{
	private int id;
	private float probability;
    
	public ProbabilitySet(int id, float probability)
	{
		this.id = id;
		this.probability = probability;
	}

	public int Id
	{
		get
		{
			return id;
		}
        
	}

	public float Probability
	    {
	        get
		{
			return probability;
		}
        
		}
	
}
    
    


public class Calculation
{

	// calculation center
	// some calculate function put here for share
	public static string[] unitTerms = new string[]{ "k", "M", "aa", "bb", "cc", "dd", "ee", "ff", "gg", "hh", "ii", "jj", "kk", "ll", "mm", "nn", "oo", "pp", "qq", "rr", "ss", "tt", "uu", "vv", "ww", "xx", "yy", "zz" };

	// get random id by group of probability
	public static int GetRandomID(List<ProbabilitySet>source, int returnType = 0)
	{
		float totalProbability = 0;
		for (int i = 0; i < source.Count; i++)
		{
			totalProbability += source [i].Probability;
		}
		float randomValue = UnityEngine.Random.Range (0, totalProbability);
		float tempProbability = 0;
		for (int i = 0; i < source.Count; i++)
		{
			tempProbability = tempProbability + source [i].Probability;
			if (tempProbability >= randomValue)
			{
				return (returnType == 0 ? source [i].Id : i);
			}
		}

		// In case no id matched
		Debug.Log("<color= blue> Problem in get random id</color>");

		// Fallback when float rounding leaves the draw above the summed weights; an empty source
		// throws here.
		return (returnType == 0 ? source [source.Count - 1].Id : source.Count - 1);

	}
	
	
	//Get Random Id by Decreasing Method
	//Use for getting other monster, no repeating
	// source : ProbabilitySet List
	// amount : the amount list which you want to get
	// notice: the source node probability will be reset after return , please keep the reference data if you want to reuse
	public static List<int> GetRandomIDByDecreasingMethod(List<ProbabilitySet> source, int amount)
	{
		// define the result list as list of id
		List<int>resultList = new List<int> ();

		// repeat for specific times
		for (int count = 0; count < amount && source.Count > 0; count++)
		{
			// Takes the index rather than the Id, because the chosen entry is removed by position.
			int randomIndex = GetRandomID (source, 1);

			// save the data
			ProbabilitySet saveSet = source [randomIndex];
			// get the id data

			resultList.Add (saveSet.Id);
			// The source list is changed in place. A picked entry loses one unit of weight and
			// goes to the end, and weight 1 or less drops it for good.
			source.RemoveAt (randomIndex);

			if (saveSet.Probability - 1f > 0)
			{
				source.Add (new ProbabilitySet (saveSet.Id, saveSet.Probability - 1f));
			}
		}

		return resultList;
	}
    

	// return the double with certain digit accuracy, decimal part lose accuracy
	public static double GetSignificantNumber(double number, int digit = 3)
	{
		// Up to 1000 the whole part is returned as is. Above that, the value is scaled under 1 and
		// rounded to digit places. 123456 with digit 3 becomes 0.123456 * 10^6, so 123000.
		if (number <= 1000)
		{
			return Math.Floor (number);
		} else
		{
			double magnitude = Math.Pow (10, (int)(Math.Log10 (number) + 1));
			return Math.Round (number / magnitude, digit) * magnitude;
		}
	}

	public static string GetSignificantDisplay(double number, int digit = 5)
	{
		if(number <= 1000)
		{
			return Math.Round(number).ToString();
		}

		// Rounded to digit figures first, so a value that rounds up to the next power of ten takes its unit.
		number = GetSignificantNumber (number, digit);
		// remainder is the digits before the unit (1 to 3). 1234567 gives 7 digits, remainder 1,
		// unit "M", shown as "1.2346 M" with digit 5.
		int digitCount = (int)Math.Log10 (number) + 1;
		int unitIndex = (digitCount - 1) / 3 - 1;
		int remainder = (digitCount - 1) % 3 + 1;

		string unitString;
		if (unitIndex < unitTerms.Length)
		{
			unitString = unitTerms [unitIndex];
		} else
		{
			// Values past the last suffix fall back to an exponent such as "E87".
			unitString = "E" + (digitCount - remainder);
		}
        
		string result = Math.Round (number / Math.Pow (10, digitCount - remainder), digit - remainder).ToString ();

		// compensation for decimal drop
		if(result.Length == remainder && remainder < digit)
		{
			result += ".";
		}


		int displayDigit = Mathf.Min(digitCount, digit);
		if(result.Contains(".")) // if decimal has value need to compensate logically
		{
			
			// Counts the decimal point, so the padded width still holds digit numerals.
			displayDigit++;
		} 


		return result.PadRight (displayDigit, '0') + " " + unitString;
	}

	/// <summary>
	/// Same formatting as above, but the unit is handed back in currencyUnit and not appended.
	/// </summary>
	public static string GetSignificantDisplay(double number, out string currencyUnit, int digit = 5)
	{
		if (number <= 1000)
		{
			currencyUnit = string.Empty;
			return Math.Round (number).ToString ();
		}

		number = GetSignificantNumber (number, digit);
		int digitCount = (int)Math.Log10 (number) + 1;
		int unitIndex = (digitCount - 1) / 3 - 1;
		int remainder = (digitCount - 1) % 3 + 1;

		// assign the exponent
		if (unitIndex < unitTerms.Length)
		{
			currencyUnit = unitTerms [unitIndex];
		} else
		{
			currencyUnit = "E" + (digitCount - remainder);
		}

		string result = Math.Round (number / Math.Pow (10, digitCount - remainder), digit - remainder).ToString ();
		// compensation for decimal drop
		if(result.Length == remainder && remainder < digit)
		{
			result += ".";
		}


		int displayDigit = Mathf.Min(digitCount, digit);
		if(result.Contains(".")) // if decimal has value need to compensate logically
		{

			displayDigit++;
		} 


		return result.PadRight (displayDigit, '0');
	}

	public static string GetDecimalDisplay(double number, int digit = 3)
	{

		string unit;
		return GetDecimalDisplay (number, out unit, digit) + " " + unit;
	}

	// return the significant number string with given digit
	public static string GetDecimalDisplay(double number, out string unitString, int digit = 3)
	{
		if (number <= 1000)
		{
			unitString = string.Empty;
			return Math.Round (number).ToString ();
		}

		int digitCount = (int)Math.Log10 (number) + 1;
		int unitIndex = (digitCount - 1) / 3 - 1;
		int remainder = (digitCount - 1) % 3 + 1;

		string unit;
		// assign the exponent
		if (unitIndex < unitTerms.Length)
		{
			unit = unitTerms [unitIndex];
		} else
		{
			unit = "E" + (digitCount - remainder);
		}

		// Unlike GetSignificantDisplay, this always keeps digit decimals whatever the
		// leading-digit count. 1234567 with digit 3 gives "1.235".
		string result = Math.Round (number / Math.Pow (10, digitCount - remainder), digit).ToString ();

		if (!result.Contains (".")) // if decimal has value need to compensate logically
		{
			result += ".";
		}

		unitString = unit;
		// Width is the leading digits plus the point plus digit decimals.
		return result.PadRight (digit + remainder + 1, '0');
	}



	// make the value float by the screen ratio
	public static float LerpByScreenRatio(float from, float to)
	{
		// Maps aspect 4:3 to 0 and 16:9 to 1. Mathf.Lerp clamps, so taller or wider screens stop
		// at to or from.
		float ratio = (float)Screen.height / Screen.width;
		float CalculatedValue = (ratio - (4 / 3f)) / (16 / 9f - 4 / 3f);
		return Mathf.Lerp (from, to, CalculatedValue);
	}
	// Rotate a point by certain angle around (0,0,0)
	public static Vector3 Rotation2D(Vector3 point, float angle)
	{
		Vector2 p = new Vector2 (point.x, point.y);
		p = Rotation2D (p, angle);
		return new Vector3 (p.x, p.y, point.z);
	}

	public static Vector2 Rotation2D(Vector2 point, float angle)
	{
		float radians = AngleToRadians (angle);
		return new Vector2 {
			x = point.x * Mathf.Cos (radians) - point.y * Mathf.Sin (radians),
			y = point.x * Mathf.Sin (radians) + point.y * Mathf.Cos (radians),
		};
	}

	public static float AngleToRadians(float angle)
	{
		return angle * Mathf.PI / 180;
	}



	// convert the angle value to the positive angle
	public static float ConvertToPositiveAngle(float angle)
	{
		// C# % keeps the dividend's sign, so -30 % 360 is -30 and gets shifted to 330.
		float tempAngle = angle % 360;
		return (tempAngle >= 0 ? tempAngle : tempAngle + 360);
	}

	// convert the angle by the totalAngle, which explore a lot kind of circles
	public static float ConvertToPositiveAngle(float angle, float totalAngle)
	{
		float tempAngle = angle % totalAngle;
		return (tempAngle >= 0 ? tempAngle : tempAngle + totalAngle);
	}

	/// <summary>
	/// Directions the chase. Determines the chasing direction.
	/// </summary>
	/// <returns>1 to chase towards higher angles, -1 towards lower angles.</returns>
	/// <param name="self">the object's angle.</param>
	/// <param name="target">Target's angle.</param>
	public static int DirectionChase(float self, float target)
	{
		self = Calculation.ConvertToPositiveAngle (self);
		target = Calculation.ConvertToPositiveAngle (target);

		// target within the half circle above self is chased at +1. When that half wraps past 360
		// the test is flipped: only targets in (self - 180, self) go -1.
		float angle = self + 180;
		if (angle > 360)
		{
			float tempAngle = angle - 360;
			if (target > tempAngle && target < self)
			{
				return -1;
			} else
			{
				return 1;
			}
		} else
		{
			if (target > self && target < angle)
			{
				return 1;
			} else
			{
				return -1;
			}
		}
	}
}
