using System.Collections.Generic;

/// <summary>
/// Random pool over a source list: GetAny takes a random element out of the remaining ones,
/// and the remaining list refills from the source when it is empty. Both lists can be edited.
/// </summary>
public class CustomRandomList<T>
{
	private List<T> source;
	private List<T> remaining;

	public CustomRandomList(List<T> list)
	{
		source = list;
		remaining = new List<T>(list);
	}

	/// <summary>
	/// Takes a random element out of the remaining ones; refills them from the source first if there are none left.
	/// Gives the default value when the source is empty.
	/// </summary>
	public T GetAny()
	{
		if(remaining.Count == 0)
		{
			Reset();
		}
		if(remaining.Count == 0)
		{
			return default(T);
		}

		int index = Mathf2.BetterRandomInt(0, remaining.Count - 1);
		T element = remaining[index];
		remaining.RemoveAt(index);
		return element;
	}

	/// <summary>
	/// Puts all the source elements back in the remaining ones.
	/// </summary>
	public void Reset()
	{
		remaining = new List<T>(source);
	}

	public List<T> GetSource()
	{
		return source;
	}

	public List<T> GetRemaining()
	{
		return remaining;
	}

	public void AddToRemaining(T element)
	{
		if(!remaining.Contains(element))
		{
			remaining.Add(element);
		}
	}

	public void RemoveFromRemaining(T element)
	{
		remaining.RemoveAll(e => EqualityComparer<T>.Default.Equals(e, element));
	}
}
