/*
 * Runs action on each item in array order.
 */
using System;

public static class EnumExt
{
    public static void ForEach<T>(T[] items, Action<T> action)
    {
        foreach (T item in items)
        {
            action(item);
        }
    }
}
