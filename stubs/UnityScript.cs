// Stand-in for UnityScript's runtime library (UnityScript.Lang), with the members that the
// game's scripts call: Array (an indexer that grows when a new index is set, sort() ascending)
// and UnityBuiltins.parseInt.
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array
	{
		readonly List<object> items = new List<object>();

		public object this[int index]
		{
			get => items[index];
			set
			{
				while (items.Count <= index) items.Add(null);
				items[index] = value;
			}
		}

		public void sort() => items.Sort(Comparer.Default.Compare);
	}

	public static class UnityBuiltins
	{
		public static int parseInt(string value) => int.Parse(value);
	}
}
