using System.Collections.Generic;
public static class Sorting  {

	/// <summary>
	/// Sorts in place and returns the same array, largest first. An item moves ahead only past
	/// smaller ones, so {1,3,2} becomes {3,2,1}, and equal items keep their order.
	/// </summary>
	public static T[] InsertionSort<T>(this T[] array, Comparer<T> comparer=null)
	{
		Comparer<T> usedComparer = comparer==null ? Comparer<T>.Default : comparer;
		for (int i = 1; i < array.Length; i++)
		{
			T item = array[i];
			
			int ins;
			for (ins = i - 1; ins >= 0; ins--)
			{
				if (usedComparer.Compare(item, array[ins]) >0)
				{
					//move the existing element upfront
					array[ins + 1] = array[ins];
				}
				else
				{
					//if you found an element that is smaller than the current element, stop further comparison
					break;
				}
			}
			array[ins + 1] = item; //insert the value at the right place
		}
		
		return array;
	}
}
