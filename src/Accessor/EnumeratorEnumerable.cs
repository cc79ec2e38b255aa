/*
 * Adapts a non-generic IEnumerator to typed enumeration by casting each Current to T, which throws
 * InvalidCastException on a mismatched element. The object is both the enumerable and its own
 * enumerator, so GetEnumerator resets the shared source and returns this, and two loops running
 * over it at once share a single position.
 */
using System.Collections;
using System.Collections.Generic;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Accessor
{
    public class EnumeratorEnumerable<T> : IEnumerable<T>, IEnumerator<T>
    {
        IEnumerator enumerator;

        public EnumeratorEnumerable(IEnumerator enumerator)
        {
            this.enumerator = enumerator;
        }

        public T Current => (T)enumerator.Current;

        public void Dispose()
        {
        }

        object IEnumerator.Current => enumerator.Current;

        public bool MoveNext()
        {
            return enumerator.MoveNext();
        }

        public void Reset()
        {
            enumerator.Reset();
        }

        /// <summary>
        /// If the wrapped enumerator does not support Reset, its exception surfaces here, before
        /// any enumeration starts.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            this.enumerator.Reset();
            return this;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            this.enumerator.Reset();
            return this;
        }
    }
}
