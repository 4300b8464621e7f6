// Stand-in for the UnityScript.Lang runtime (not here): enumerating any value as the game's UnityScript code does.
using System.Collections;

namespace UnityScript.Lang
{
	public class UnityRuntimeServices
	{
		// An IEnumerable's own enumerator; a lone object enumerates itself once; null enumerates nothing.
		public static IEnumerator GetEnumerator(object obj)
		{
			if (obj == null) return new object[0].GetEnumerator();
			IEnumerable enumerable = obj as IEnumerable;
			if (enumerable != null) return enumerable.GetEnumerator();
			return new object[] { obj }.GetEnumerator();
		}
	}
}
