/*
 * Thin wrappers over the standard empty check and TryParse, plus a list-to-strings converter.
 */
using System.Collections.Generic;

public static class StringExtension
{
	public static bool IsNullOrEmpty(this string str)
	{
		return string.IsNullOrEmpty(str);
	}

	public static bool ToInt(this string str, out int result)
	{
		return int.TryParse(str, out result);
	}

	public static bool ToFloat(this string str, out float result)
	{
		// With no culture given, this parses using the current culture's decimal separator.
		return float.TryParse(str, out result);
	}

	public static List<string> ToStrings<T>(this List<T> ts)
	{
		// A null list yields null, not an empty list.
		if (ts == null)
		{
			return null;
		}

		List<string> list = new List<string>();

		for (int i = 0; i < ts.Count; i++)
		{
			list.Add(ts[i].ToString());
		}
		return list;
	}
}
