/*
 * Yields the start indices of non-overlapping occurrences of needle in haystack; for example, "ab"
 * in "abcab" yields 0, then 3, and an empty needle yields nothing.
 */
using System.Collections;
namespace TextUtils
{
	public static class StringExtenions
	{
		public static IEnumerable IndexOfAll(this string haystack, string needle)
		{
			int offset = 0;
			int pos;
			while((pos = haystack.IndexOf(needle)) >= 0 && needle.Length > 0) {
				haystack = haystack.Substring(pos + needle.Length);
				offset += pos;
				yield return offset;
				offset += needle.Length;
			}
		}
	}
}
