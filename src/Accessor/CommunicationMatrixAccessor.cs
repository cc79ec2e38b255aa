/*
 * Resolves a communication matrix by key through BusAccessManager.SearchCommunicationMatrix each
 * time it is read, so the result reflects the current bus access state and may be null; ToString
 * and DisplayString fall back to "unknown" in that case.
 */
using System;
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.ScriptEngine;
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Accessor
{
    class CommunicationMatrixAccessor : ItemAccessor<Automation.Internal.IBnCommunicationMatrix>, ICommunicationMatrixAccessor
    {
        protected override Automation.Internal.IBnCommunicationMatrix ItemInternal => BusAccessManager.SearchCommunicationMatrix(key);

        public CommunicationMatrixAccessor(string key) : base(key)
        {
        }

        public override string ToString()
        {
            var obj = ItemInternal;

            if (null != obj)
            {
                return obj.Name;
            }
            return "unknown";
        }

        public Automation.Internal.IBnCommunicationMatrix CommunicationMatrix => ItemInternal;

        public string DisplayString => this.ToString();

        /// <summary>
        /// Explicit interface event: subscriptions go straight to the base ItemChanged event, so
        /// handlers fire whenever the base class raises it.
        /// </summary>
        event EventHandler ICommunicationMatrixAccessor.CommunicationMatrixChanged
        {
            add
            {
                ItemChanged += value;
            }

            remove
            {
                ItemChanged -= value;
            }
        }
    }
}
