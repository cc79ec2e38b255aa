/*
 * Read-only list of accessors, filled once from the constructor's sequence and then exposed by
 * count, by index and by enumeration; the list is private, so no member adds or removes entries
 * afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using torneTec.BusNavigator.Accessor;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Accessor
{
  /// <summary>
  /// Abstract base class for accessors (List of <I>).
  /// </summary>
  /// <typeparam name="I"></typeparam>
  public abstract class AccessorsBase<I> : IItemAccessors<I>
  {
    private readonly List<I> accessors = new List<I>();

    /// <summary>
    /// The items are copied here, so later changes to the source sequence are not seen; a null
    /// sequence makes AddRange throw.
    /// </summary>
    protected AccessorsBase(IEnumerable<I> acs)
    {
      accessors.AddRange(acs);
    }

    #region IItemAccessors

    public int Count
    {
      get { return accessors.Count; }
    }

    public I this[int index]
    {
      get { return accessors[index]; }
    }

    #endregion

    #region IEnumerable

    public IEnumerator<I> GetEnumerator()
    {
      return accessors.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return accessors.GetEnumerator();
    }

    #endregion
  }
}
