using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Gives the elements of a list in random order: every element once before any repeats,
/// and never the same element twice in a row when the pool refills (if the list holds different elements).
/// </summary>
public class RandomList<T>
{
	private List<T> source;
	private List<T> pool = new List<T>();
	private bool hasLast;
	private T last;

	public RandomList(List<T> list)
	{
		source = new List<T>(list);
	}

	public T GetAny()
	{
		if(source.Count == 0)
		{
			return default(T);
		}

		bool refilled = false;
		if(pool.Count == 0)
		{
			pool.AddRange(source);
			refilled = true;
		}

		int index = Mathf2.BetterRandomInt(0, pool.Count - 1);
		if(refilled && hasLast && EqualityComparer<T>.Default.Equals(pool[index], last))
		{
			List<int> others = new List<int>();
			for(int i = 0; i < pool.Count; i++)
			{
				if(!EqualityComparer<T>.Default.Equals(pool[i], last))
				{
					others.Add(i);
				}
			}
			if(others.Count > 0)
			{
				index = others[Mathf2.BetterRandomInt(0, others.Count - 1)];
			}
		}

		last = pool[index];
		hasLast = true;
		pool.RemoveAt(index);
		return last;
	}
}
