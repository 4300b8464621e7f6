// Stand-in for the Boo.Lang runtime (not here): the few RuntimeServices calls the game's UnityScript code makes,
// done for real (string joining, unboxing a char).
using System;

namespace Boo.Lang
{
	// Placeholder so that `using Boo.Lang;` compiles; nothing in the namespace is used.
	internal static class Placeholder
	{
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(object lhs, string rhs)
		{
			return string.Concat(lhs, rhs);
		}

		public static string op_Addition(string lhs, object rhs)
		{
			return string.Concat(lhs, rhs);
		}

		public static string op_Addition(string lhs, string rhs)
		{
			return string.Concat(lhs, rhs);
		}

		// A char, a one-char string or an integer number.
		public static char UnboxChar(object value)
		{
			if (value is char) return (char)value;
			return Convert.ToChar(value);
		}
	}
}
