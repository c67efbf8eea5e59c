// Replacement of UnityScript's runtime (UnityScript.Lang), written from its callers in src/: the
// late-bound calls that compiled scripts make, handed on to Boo.Lang's RuntimeServices.
using System;
using System.Collections;
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		// scriptBaseType names the scripts' base class; the call itself is Boo's.
		public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
		{
			return RuntimeServices.Invoke(target, name, args);
		}

		public static IEnumerator GetEnumerator(object value)
		{
			return RuntimeServices.GetEnumerable(value).GetEnumerator();
		}
	}
}
