/*
 * Wraps a verbal table range scaling and exposes its entries as IFxVerbalTableRangeEntry objects
 * whose parent is this scaling. GetTable builds the list on the first read of Table, and the same
 * list instance is returned afterwards.
 */
using System;
using System.Collections.Generic;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;
using torneTec.Common.VariableFramework.VariableDescriptionModel;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableDescriptionInfoService.Scaling
{
    public class FxVerbalTableRangeScaling : FxScaling, IFxVerbalTableRangeScaling
    {
        private readonly Lazy<List<IFxVerbalTableRangeEntry>> table;

        public FxVerbalTableRangeScaling(IFxObject parent, IScaling scaling)
            : base(parent, scaling)
        {
            table = new Lazy<List<IFxVerbalTableRangeEntry>>(GetTable);
        }
        
        public List<IFxVerbalTableRangeEntry> Table => table.Value;
        
        private List<IFxVerbalTableRangeEntry> GetTable()
        {
            var resultList = new List<IFxVerbalTableRangeEntry>();
            
            // A scaling of any other kind yields an empty list. The foreach casts each element to
            // VerbalTableRangeEntry and throws InvalidCastException for any other implementation.
            if (Scaling is IVerbalTableRangeScaling vTScaling)
            {
                foreach (VerbalTableRangeEntry item in vTScaling.Table)
                {
                    var entry = new FxVerbalTableRangeEntry(this, item);
                    resultList.Add(entry);
                }
            }

            return resultList;
        }
    }
}
