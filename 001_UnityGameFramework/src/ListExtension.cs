using System.Collections.Generic;

public static class ListExtension
{
	/// <summary>
	/// 是否包含了<seealso cref="u" />.
	/// </summary>
	/// <typeparam name="T">可以转换成 <seealso cref="U" /> 的任意类型.</typeparam>
	/// <typeparam name="U">任意类型.</typeparam>
	/// <param name="ts">可以转换成 <seealso cref="U" /> 的任意类型列表.</param>
	/// <param name="u">类型实例.</param>
	/// <returns>如果包含 <seealso cref="u" /> 则返回 true，否则返回 false.</returns>
	public static bool Contains<T, U>(this List<T> ts, U u)
	{
		// A null list counts as not containing the value.
		if (ts == null)
		{
			return false;
		}

		for (int i = 0; i < ts.Count; i++)
		{
			// Each element must be non-null, since Equals is called on it.
			if (ts[i].Equals(u))
			{
				return true;
			}
		}
		return false;
	}
}
