using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Natural order: runs of digits compare by numeric value, so "item2" sorts before "item10".
/// </summary>
public class AlphanumComparatorFast : IComparer
{
	public int Compare (object x, object y)
	{
		string s1 = x as string;
		if (s1 == null)
		{
			// A non-string on either side compares as equal.
			return 0;
		}
		string s2 = y as string;
		if (s2 == null)
		{
			return 0;
		}

		int len1 = s1.Length;
		int len2 = s2.Length;
		int marker1 = 0;
		int marker2 = 0;
    
		// Walk through two the strings with two markers.
		while (marker1 < len1 && marker2 < len2)
		{
			char ch1 = s1 [marker1];
			char ch2 = s2 [marker2];
      
			// Some buffers we can build up characters in for each chunk.
			char[] space1 = new char[len1];
			int loc1 = 0;
			char[] space2 = new char[len2];
			int loc2 = 0;
      
			// Walk through all following characters that are digits or
			// characters in BOTH strings starting at the appropriate marker.
			// Collect char arrays.
			do
			{
				// Gathers one run of all digits or all non-digits, judged by the chunk's first
				// character.
				space1 [loc1++] = ch1;
				marker1++;
        
				if (marker1 < len1)
				{
					ch1 = s1 [marker1];
				} else
				{
					break;
				}
			} while (Char.IsDigit (ch1) == Char.IsDigit (space1 [0]));
      
			do
			{
				space2 [loc2++] = ch2;
				marker2++;
        
				if (marker2 < len2)
				{
					ch2 = s2 [marker2];
				} else
				{
					break;
				}
			} while (Char.IsDigit (ch2) == Char.IsDigit (space2 [0]));
      
			// If we have collected numbers, compare them numerically.
			// Otherwise, if we have strings, compare them alphabetically.
			string str1 = new string (space1);
			string str2 = new string (space2);
      
			int result;
      
			if (Char.IsDigit (space1 [0]) && Char.IsDigit (space2 [0]))
			{
				// BigInteger holds a digit run of any length, such as a long ID or a timestamp.
				System.Numerics.BigInteger thisNumericChunk = System.Numerics.BigInteger.Parse (str1);
				System.Numerics.BigInteger thatNumericChunk = System.Numerics.BigInteger.Parse (str2);
				result = thisNumericChunk.CompareTo (thatNumericChunk);
			} else
			{
				result = str1.CompareTo (str2);
			}
      
			if (result != 0)
			{
				return result;
			}
		}
		// When every compared chunk is equal, the shorter string sorts first.
		return len1 - len2;
	}
}
