using System;
using System.Collections.Generic;

public static class ListExtension
{
	/// <summary>
	/// Returns the first item for which match(item, index) is true, or the default when none is.
	/// </summary>
	public static T Find<T>(List<T> list, Func<T, int, bool> match)
	{
		if (list != null && match != null)
		{
			for (int i = 0; i < list.Count; ++i)
			{
				if (match(list[i], i))
				{
					return list[i];
				}
			}
		}
		return default(T);
	}
}
