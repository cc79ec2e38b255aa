/*
 * Binds one named value to the variable found at the root path plus "/TX/" plus the name, and
 * keeps a cached copy of its value. The accessor is resolved lazily through the variable access
 * manager from the service provider, so nothing is looked up until Connect, ReWrite or Disconnect
 * first needs it. Connect subscribes to the accessor's change events and writes the cached value.
 * A change on the use page updates the cache and raises ValueChanged with the name and new value.
 * ReWrite writes the cache again, and Disconnect unsubscribes and drops the accessor.
 */
using System;
using torneTec.Common.VariableAccessLib;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ExperimentalMessagesService
{
    public class WrappedVariable
    {
        public event OnValueChanged ValueChanged;

        public void InvokeValueChanged(ValueChangedArgs args)
        {
            // Copying the delegate first means that a handler removed between the null check and
            // the call can't turn the invocation into a call on null.
            var valueChangedEvent = ValueChanged;

            if (valueChangedEvent != null)
            {
                valueChangedEvent(this, args);
            }
        }

        private string _name;
        private string _trcRootPath;
        private object _value;
        private IVaVariableAccessor _variableAccessor;

        public WrappedVariable(string name, string trcRootPath,object value)
        {
            _name = name;
            _trcRootPath = trcRootPath;
            _value = value;
        }

        public bool Connect()
        {
            // If the variable can't be resolved, nothing is subscribed or written, yet true is
            // still returned.
            if (VariableAccessor != null)
            {
                var variableAccessorEvents = VariableAccessor as IVaVariableAccessorEvents;
                if (variableAccessorEvents != null)
                {
                    variableAccessorEvents.OnValueChanged += OnValueChanged;
                }
                if (VariableAccessor.VariableConvertedValue != null && VariableAccessor.VariableConvertedValue.CurrentValue != null)
                {
                    VariableAccessor.VariableConvertedValue.CurrentValue = System.Convert.ToDouble(_value);
                }
            }
            return true;
        }

        public bool Disconnect()
        {
            if (VariableAccessor != null)
            {
                var variableAccessorEvents = VariableAccessor as IVaVariableAccessorEvents;
                if (variableAccessorEvents != null)
                {
                    variableAccessorEvents.OnValueChanged -= OnValueChanged;
                }
                VariableAccessor = null;
            }
            return true;
        }

        private string TrcPath
        {
            // For example, root "R" and name "VP_ID" give "R/TX/VP_ID".
            get { return _trcRootPath + "/TX/" + _name; }
        }

        private IVaVariableAccessor VariableAccessor
        {
            get
            {
                // Resolution is retried on each access while the field is null, so after
                // Disconnect clears it, the next ReWrite or Connect looks the variable up again.
                if (_variableAccessor == null)
                {
                    var variableAccessManager = ServiceProviderHelper.GetService<IVaVariableAccessManager>();
                    if (variableAccessManager != null)
                    {
                        var variableInfo = variableAccessManager.GetVariableInfo(TrcPath);
                        if (variableInfo != null)
                        {
                            _variableAccessor = variableAccessManager.GetVariableAccessor(variableInfo, VaVariableAccessType.VaBufferedReadWriteAccess);
                        }
                    }
                }
                return _variableAccessor;
            }
            set
            {
                _variableAccessor = value;
            }
        }

        private void OnValueChanged(VaPageIDConstants pageID)
        {
            // Changes on any other page are ignored; updating the cache here lets a later ReWrite
            // restore the latest value.
            if (pageID == VaPageIDConstants.VA_PAGEID_USE)
            {
                _value = VariableAccessor.VariableConvertedValue.CurrentValue;
                InvokeValueChanged(new ValueChangedArgs(_name, System.Convert.ToDouble(VariableAccessor.VariableConvertedValue.CurrentValue)));
            }
        }

        public void ReWrite()
        {
            if (VariableAccessor != null && VariableAccessor.VariableConvertedValue != null && VariableAccessor.VariableConvertedValue.CurrentValue != null)
            {
                VariableAccessor.VariableConvertedValue.CurrentValue = System.Convert.ToDouble(_value);
            }
        }
    }
}
