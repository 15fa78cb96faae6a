using System.Collections.Generic;
using System.Linq;

public static class ListExtensions
{
    /// <summary>
    /// A random element, or the default value for an empty list.
    /// </summary>
    public static T GetRandomItem<T>(this List<T> list)
    {
        return list.Count == 0 ? default(T) : list[UnityEngine.Random.Range(0, list.Count)];
    }

    public static bool IsNullOrEmpty<T>(this IEnumerable<T> source)
    {
        return source == null || !source.Any();
    }
}
