// Replacement of UnityScript's runtime (UnityScript.Lang), written from its callers in src/: the
// built-in functions and extension members that compiled scripts call.
namespace UnityScript.Lang
{
	public static class Extensions
	{
		public static int get_length(System.Array array)
		{
			return array.Length;
		}
	}

	public static class UnityBuiltins
	{
		public static int parseInt(int value)
		{
			return value;
		}
	}
}
