// Replacement of UnityScript's runtime (UnityScript.Lang), written from its callers in src/: the
// late-bound calls that compiled scripts make, handed on to Boo.Lang's RuntimeServices.
using System;
using System.Collections;
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		public abstract class ValueTypeChange
		{
			public readonly object Target;
			public readonly object Value;

			protected ValueTypeChange(object target, object value)
			{
				Target = target;
				Value = value;
			}

			internal abstract RuntimeServices.ValueTypeChange ToBoo();
		}

		public class MemberValueTypeChange : ValueTypeChange
		{
			public readonly string Member;

			public MemberValueTypeChange(object target, string member, object value) : base(target, value)
			{
				Member = member;
			}

			internal override RuntimeServices.ValueTypeChange ToBoo()
			{
				return new RuntimeServices.ValueTypeChange(Target, Member, Value);
			}
		}

		// scriptBaseType names the scripts' base class; the call itself is Boo's.
		public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
		{
			return RuntimeServices.Invoke(target, name, args);
		}

		public static IEnumerator GetEnumerator(object value)
		{
			IList list = value as IList;
			if (list != null)
				return new ListUpdateableEnumerator(list);
			return RuntimeServices.GetEnumerable(value).GetEnumerator();
		}

		// Writes a changed value-type value back to the member it was read from, as Boo does.
		public static void PropagateValueTypeChanges(ValueTypeChange[] changes)
		{
			RuntimeServices.ValueTypeChange[] booChanges = new RuntimeServices.ValueTypeChange[changes.Length];
			for (int i = 0; i < changes.Length; i++)
				booChanges[i] = changes[i].ToBoo();
			RuntimeServices.PropagateValueTypeChanges(booChanges);
		}

		// Puts a loop variable that was changed in the loop back into the list being walked.
		public static void Update(IEnumerator enumerator, object newValue)
		{
			ListUpdateableEnumerator listEnumerator = enumerator as ListUpdateableEnumerator;
			if (listEnumerator != null)
				listEnumerator.Update(newValue);
		}

		private class ListUpdateableEnumerator : IEnumerator
		{
			private readonly IList list;
			private int index = -1;

			public ListUpdateableEnumerator(IList list)
			{
				this.list = list;
			}

			public object Current
			{
				get { return list[index]; }
			}

			public bool MoveNext()
			{
				return ++index < list.Count;
			}

			public void Reset()
			{
				index = -1;
			}

			public void Update(object newValue)
			{
				list[index] = newValue;
			}
		}
	}
}
