/*
 * Stands for one model item through a SerialInfo key instead of a held reference, and asks the
 * manager's SearchItem for the node again on each access. Item and DisplayString therefore show
 * the model as it is at call time, and they fall back to null or "unknown" when the search returns
 * null. Two accessors are equal when their keys are equal or when both resolve to equal items. The
 * internal setters let the key and the manager be replaced later, and OnItemChanged lets code in
 * the assembly raise ItemChanged.
 */
using torneTec.BusNavigator.Accessor;
using System;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Accessor
{
    class ItemAccessor : IItemAccessor, ISerializationInfo
    {
        private SerialInfo serializationInfo;
        private IBusAccessManagerInternal manager;

        /// <summary>
        /// Compares keys first. Two accessors with different keys still count as equal when both
        /// resolve to non-null items that are equal. If either item is missing and the keys differ,
        /// the result is false, as it is for null or a non-ItemAccessor argument.
        /// </summary>
        public override bool Equals(object obj)
        {
            ItemAccessor other = obj as ItemAccessor;

            if (other != null)
            {
                if (serializationInfo.Equals(other.serializationInfo))
                    return true;

                object first = this.Item;
                object second = other.Item;

                if (first != null && second != null)
                    return first.Equals(second);
            }

            return false;
        }

        public ItemAccessor(SerialInfo info, IBusAccessManagerInternal manager)
        {
            this.serializationInfo = info;
            this.manager = manager;
        }

        /// <summary>
        /// Equality may hold only through the resolved items, which can change at any time, so
        /// every accessor returns the same hash code to stay consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        public string SerializationString
        {
            get
            {
                return serializationInfo.SerializationString;
            }
        }

        internal SerialInfo SerializationInfo
        {
            set
            {
                serializationInfo = value;
            }
        }

        internal IBusAccessManagerInternal Manager
        {
            set
            {
                manager = value;
            }
        }


        #region IItemAccessor Members

        public object Item
        {
            get
            {
                if (ItemIternal == null)
                    return null;

                return ItemIternal.Object;
            }
        }

        /// <summary>
        /// Each read starts a new SearchItem with the current key, so a replaced key or a changed
        /// model shows up at once.
        /// </summary>
        private IBnNode ItemIternal
        {
            get
            {
                return manager.SearchItem(serializationInfo);
            }
        }

        public event EventHandler ItemChanged;
        /// <summary>
        /// Raises the event with this accessor as sender; when there are no subscribers, it does
        /// nothing.
        /// </summary>
        internal void OnItemChanged(EventArgs e)
        {
            if (ItemChanged != null)
                ItemChanged(this, e);
        }

        public string DisplayString
        {
            get
            {
                // Keeps the lookup result in a local, so the null check and GetDisplayString use
                // the same node from a single search.
                var temp = ItemIternal;
                if (temp == null)
                    return "unknown";

                return temp.GetDisplayString();
            }
        }

        #endregion
    }
}
