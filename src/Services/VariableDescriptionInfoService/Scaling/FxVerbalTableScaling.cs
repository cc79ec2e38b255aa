/*
 * Wraps a verbal table scaling and exposes its default value and its entries as
 * IFxVerbalTableEntry objects parented to this scaling. Both are computed on first access through
 * Lazy and cached for the object's lifetime.
 */
using System;
using System.Collections.Generic;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;
using torneTec.Common.VariableFramework.VariableDescriptionModel;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableDescriptionInfoService.Scaling
{
    public class FxVerbalTableScaling : FxScaling, IFxVerbalTableScaling
    {
        private readonly Lazy<List<IFxVerbalTableEntry>> table;
        private readonly Lazy<string> defaultValue;

        public FxVerbalTableScaling(IFxObject parent, IScaling scaling) : base(parent, scaling)
        {
            // Null when the wrapped scaling is not an IVerbalTableScaling.
            defaultValue = new Lazy<string>(() => (Scaling as IVerbalTableScaling)?.DefaultValue);
            table = new Lazy<List<IFxVerbalTableEntry>>(GetTable);
        }

        public string DefaultValue => defaultValue.Value;

        public List<IFxVerbalTableEntry> Table => table.Value;
        
        private List<IFxVerbalTableEntry> GetTable()
        {
            var resultList = new List<IFxVerbalTableEntry>();
            
            // Other scaling kinds give an empty list. The foreach casts each element to
            // VerbalTableEntry and throws InvalidCastException if one is of another type.
            if (Scaling is IVerbalTableScaling vTScaling)
            {
                foreach (VerbalTableEntry item in vTScaling.Table)
                {
                    var entry = new FxVerbalTableEntry(this, item);
                    resultList.Add(entry);
                }
            }

            return resultList;
        }
    }
}
