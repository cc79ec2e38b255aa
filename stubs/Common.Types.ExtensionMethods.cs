// Stand-in for the host application's library torneTec.Common.Types.ExtensionMethods: list helpers.

namespace torneTec.Common.Types.ExtensionMethods.ListExtension
{
    using System;
    using System.Collections.Generic;

    public static partial class ListExtensions
    {
        public static void RemoveItems<T>(this List<T> list, Predicate<T> match)
        {
            list.RemoveAll(match);
        }
    }
}
