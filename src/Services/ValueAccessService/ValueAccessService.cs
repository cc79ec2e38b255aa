/*
 * Reads, writes and watches bus variables addressed by a path string. Each operation wraps the
 * path in a VariableWrapper, whose Init resolves a read-write accessor through
 * IVaVariableAccessManager. One-off reads and writes build a wrapper, use it and drop it. Watchers
 * keep their wrapper in a dictionary keyed by receiver, subscribed to the accessor's value-changed
 * event until removal. The service registers itself as IValueAccess on construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.BusNavigator.BusConfigurationManager.Helper;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services.VariableDescriptionInfoService;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.BusNavigator.Internal;
using torneTec.Common.VariableAccessLib;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ValueAccessService
{
    public class ValueAccessService : IValueAccess
    {
        /// <summary>
        /// Holds one wrapper per receiver, so a receiver can watch only one path at a time.
        /// </summary>
        private Dictionary<IValueChangedReceiver, VariableWrapper> receivers;

        public ValueAccessService()
        {
            var busNavigatorServiceProvider = new BusNavigatorServiceProvider();
            busNavigatorServiceProvider.TryAddService(this, typeof(IValueAccess));      

            receivers = new Dictionary<IValueChangedReceiver, VariableWrapper>();
        }

        public void AddVariableWatcher(IValueChangedReceiver valueChangedReceiver, string variablePath)
        {
            VariableWrapper varWrap = new VariableWrapper(valueChangedReceiver, variablePath);
            varWrap.Init();
            varWrap.Connect();
            // Dictionary.Add throws ArgumentException if this receiver is already registered.
            receivers.Add(valueChangedReceiver, varWrap);
        }

        public void RemoveVariableWatcher(IValueChangedReceiver valueChangedReceiver, string variablePath)
        {
            // Lookup is by receiver alone, and a receiver with no entry is ignored. Disconnect
            // runs before Deinit because Disconnect needs the accessor that Deinit clears.
            if (receivers.TryGetValue(valueChangedReceiver, out var wrap))
            {
                wrap.Disconnect();
                wrap.Deinit();
                receivers.Remove(valueChangedReceiver);
            }
        }

        public bool ReadValue(out object value, string variablePath)
        {
            bool success = false;
            // The wrapper is built without a receiver and never connected, so no event handler is
            // attached. The call returns false when Init could not resolve an accessor.
            VariableWrapper varWrap = new VariableWrapper(variablePath);
            varWrap.Init();
            success = varWrap.ReadValue(out value);
            varWrap.Deinit();
            return success;
        }

        public bool WriteValue(object value, string variablePath)
        {
            bool success = false;
            VariableWrapper varWrap = new VariableWrapper(variablePath);
            varWrap.Init();
            success = varWrap.WriteValue(value);
            varWrap.Deinit();
            return success;
        }

        class VariableWrapper
        {
            private readonly IValueChangedReceiver valueChangedReceiver;
            private readonly string variablePath;

            private IVaVariableAccessor variableAccessor;

            public VariableWrapper(IValueChangedReceiver valueChangedReceiver, string variablePath)
            {
                this.valueChangedReceiver = valueChangedReceiver;
                this.variablePath = variablePath;
            }

            public VariableWrapper(string variablePath)
            {
                this.variablePath = variablePath;
            }

            public void Init()
            {
                var variableAccessManager = torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper.ServiceProviderHelper.GetService<IVaVariableAccessManager>();
                if (variableAccessManager != null)
                {
                    // The variable name is the text after the last "//" and the pool name is the
                    // text before the first "()". For "Pool()//Group//Sig" that gives "Sig" and
                    // "Pool". A path without "//" is taken whole as the variable name. Split
                    // always yields at least one element, so the Any checks never choose the empty
                    // string.
                    var splitPaths = variablePath.Split(new string[] {"//"}, StringSplitOptions.None);
                    var variableName = splitPaths.Any() ? splitPaths.LastOrDefault() : string.Empty;
                    var splitPool = variablePath.Split(new [] { "()" }, StringSplitOptions.None);
                    var poolName = splitPool.Any() ? splitPool.FirstOrDefault() : string.Empty;

                    // The explicit cast throws InvalidCastException if the manager does not
                    // implement IVaDeviceVariableInfoCreation. This lookup runs before the
                    // empty-name check below.
                    var varInfo = ((IVaDeviceVariableInfoCreation) variableAccessManager).GetVariableInfoForDeviceName(poolName, variableName, string.Empty, string.Empty);
                    if (string.IsNullOrEmpty(variableName))
                    {
                        // An empty name leaves variableAccessor null, so later reads and writes
                        // return false and Connect attaches nothing.
                        return;
                    }

                    if (varInfo != null)
                    {
                        var getVarAccessor = variableAccessManager.GetVariableAccessor(varInfo, VaVariableAccessType.VA_READ_WRITE_ACCESS);
                        if (getVarAccessor != null)
                        {
                            variableAccessor = getVarAccessor;
                        }
                    }
                }
            }

            public void Connect()
            {
                if (variableAccessor != null)
                {
                    // Only accessors that also expose IVaVariableAccessorEvents can be watched;
                    // other accessors raise nothing.
                    if (variableAccessor is IVaVariableAccessorEvents varEvents)
                    {
                        varEvents.OnValueChanged += OnValueChanged;
                    }
                }
            }

            public void Disconnect()
            {
                if (variableAccessor != null)
                {
                    if (variableAccessor is IVaVariableAccessorEvents varEvents)
                    {
                        varEvents.OnValueChanged -= OnValueChanged;
                    }
                }
            }

            public void Deinit()
            {
                variableAccessor = null;
            }

            private void OnValueChanged(VaPageIDConstants pageID)
            {
                // Only current-page changes are forwarded, passing the converted value together
                // with the watched path.
                if (pageID == VaPageIDConstants.VA_CURRPAGE)
                {
                    var convertedValue = variableAccessor.VariableConvertedValue.CurrentValue;
                    if (valueChangedReceiver != null)
                    {
                        valueChangedReceiver.OnValueChanged(convertedValue, variablePath);
                    }
                }
            }

            public bool ReadValue(out object value)
            {
                if (variableAccessor == null)
                {
                    value = null;
                    return false;
                }

                value = variableAccessor.VariableConvertedValue.CurrentValue;
                return true;
            }

            public bool WriteValue(object value)
            {
                if (variableAccessor == null)
                {
                    return false;
                }

                variableAccessor.VariableConvertedValue.CurrentValue = Convert.ToDouble(value);
                return true;
            }
        }
    }
}
