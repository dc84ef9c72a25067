/*
 * Stores a fixed number of bits packed into 32-bit ints, where bit i is bit i % 32 of IntValues[i
 * / 32]; for example, index 37 lives in IntValues[1] at bit 5.
 */
using System;
using UnityEngine;

public class PGBitArray { 

	public const int IntSize = 32;
	public const int DefaultArraySize = 2;
	
	public int[] IntValues;
	
	/// <summary>
	/// A single int argument selects the size constructor below, not this one, because C# prefers
	/// the non-params form.
	/// </summary>
	public PGBitArray(params int[] values)
	{
		// An array passed in is stored as is, so writes through the indexer change the caller's
		// array.
		IntValues = values;
		count = IntSize * values.Length;
	}
	
	public PGBitArray()
	{
		IntValues = new int[DefaultArraySize];
		count = IntSize * DefaultArraySize;
	}
	
	public PGBitArray(int size)
	{
		// Rounds up to whole ints: size 40 gives ceil(1.25) = 2 ints, while Count stays 40.
		int intCount = Mathf.CeilToInt(size / (float)IntSize);
		
		IntValues = new int[intCount];
		count = size;
	}
	
	public bool this[int index]
    {
		get
		{
			if (index >= count)
			{
				throw new IndexOutOfRangeException("Array index is out of range. Input index " + index + ".");
			}
			
			return (IntValues[index / IntSize] >> (index % IntSize) & one) == 1;
		}
        set
        {
            if (index >= count)
			{
				throw new IndexOutOfRangeException("Array index is out of range. Input index " + index + ".");
			}
			
            int intIndex = index / IntSize;
			int bitPosition = index % IntSize;
			
			if (value == true)
			{
				IntValues[intIndex] |= one << bitPosition;
			}
			else
			{
				IntValues[intIndex] &= ~(one << bitPosition);
			}
		}
	}
	
	public void Inverse()
	{
		for (int i = 0; i < IntValues.Length; i++)
		{
			// Flips every bit of every int, including any bits past Count in the last int.
			IntValues[i] = ~(IntValues[i]);
		}
	}
	
	public void SetAllTrue()
	{
		for (int i = 0; i < IntValues.Length; i++)
		{
			IntValues[i] = ~zero;
		}
	}
	
	public int Count
	{
		get
		{
			return count;
		}
	}
	
	protected int zero = 0;
	protected int count = IntSize;
	
	protected int one = 1;
}
