/*
 * Wraps a single value as a one-item sequence, or as an empty sequence when it is null.
 */
using System.Collections.Generic;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Accessor
{
	public static class ObjModelHelper
	{
		public static IEnumerable<T> AsEnumerable<T>(this T value) { if (value != null) yield return value; }
	}
}
