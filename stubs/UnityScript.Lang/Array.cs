// Replacement of UnityScript's runtime (UnityScript.Lang), written from its callers in src/:
// the script language's growable Array, with the members that the scripts call.
using System.Collections;

namespace UnityScript.Lang
{
	public class Array : IEnumerable
	{
		private readonly ArrayList items;

		public Array(params object[] values)
		{
			items = new ArrayList(values);
		}

		public int length
		{
			get { return items.Count; }
		}

		// Boo.Lang's GetSlice reaches this as the default member (Item).
		public object this[int index]
		{
			get { return items[index]; }
		}

		public void Add(object value)
		{
			items.Add(value);
		}

		public void RemoveAt(int index)
		{
			items.RemoveAt(index);
		}

		public object Shift()
		{
			object first = items[0];
			items.RemoveAt(0);
			return first;
		}

		public void Clear()
		{
			items.Clear();
		}

		public void Sort()
		{
			items.Sort();
		}

		public void Reverse()
		{
			items.Reverse();
		}

		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}
	}
}
