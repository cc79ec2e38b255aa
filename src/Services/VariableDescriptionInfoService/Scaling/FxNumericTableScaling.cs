/*
 * Exposes a numeric table scaling as a list of in/out entries that is built on first access to
 * Table and then cached, with each entry parented to this scaling.
 */
using System;
using System.Collections.Generic;

using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;
using torneTec.Common.VariableFramework.VariableDescriptionModel;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableDescriptionInfoService.Scaling
{
    /// <summary>
    /// Information class for <see cref="IFxNumericTableScaling"/>
    /// </summary>
    public class FxNumericTableScaling : FxScaling, IFxNumericTableScaling
    {
        private readonly Lazy<List<IFxNumericTableEntry>> table;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parent"><inheritdoc /></param>
        /// <param name="scaling">Numeric table scaling information.</param>
        public FxNumericTableScaling(IFxObject parent, IScaling scaling) : base(parent, scaling)
        {
            table = new Lazy<List<IFxNumericTableEntry>>(GetTable);
        }

        /// <inheritdoc />
        public List<IFxNumericTableEntry> Table => table.Value;

        private List<IFxNumericTableEntry> GetTable()
        {
            var veriableDescriptionTable = new List<IFxNumericTableEntry>();
            // The test is against the concrete NumericTableScaling class, not an interface; any
            // other IScaling passed in yields an empty table, as does an empty source table.
            if (Scaling is NumericTableScaling scaling)
            {
                foreach (var numericTableEntry in scaling.Table)
                {
                    // Entries keep the source table's order and copy its values, so changes to the
                    // source after the first read are not seen.
                    var entry = new FxNumericTableEntry(this, numericTableEntry);
                    veriableDescriptionTable.Add(entry);
                }
            }

            return veriableDescriptionTable;
        }
    }
}
