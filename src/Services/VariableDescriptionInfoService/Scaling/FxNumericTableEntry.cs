/*
 * Holds one input/output pair of a numeric table scaling as doubles, copied once at construction;
 * the entry has an empty name and ID.
 */
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;
using torneTec.Common.VariableFramework.VariableDescriptionModel;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableDescriptionInfoService.Scaling
{
    /// <summary>
    /// Information class for <see cref="IFxNumericTableEntry"/>
    /// </summary>
    public class FxNumericTableEntry : FxObject, IFxNumericTableEntry
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parent"><inheritdoc /></param>
        /// <param name="numericTableEntry">Numeric table entry information.</param>
        public FxNumericTableEntry(IFxObject parent, NumericTableEntry numericTableEntry) : base(
                                                                                                 parent, string.Empty, string.Empty)
        {
            // Both values are cast explicitly, so an entry In 3, Out 7.5 reads back as InValue 3.0
            // and OutValue 7.5.
            InValue = (double)numericTableEntry.In;
            OutValue = (double)numericTableEntry.Out;
        }

        /// <inheritdoc />
        public double InValue { get; }

        /// <inheritdoc />
        public double OutValue { get; }
    }
}
