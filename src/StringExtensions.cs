/*
 * A substring check with a chosen comparison; a null source gives false.
 */
using System;

public static class StringExtensions
{
    public static bool Contains(this string source, string toCheck, StringComparison comp)
    {
        return source != null && source.IndexOf(toCheck, comp) >= 0;
    }
}
