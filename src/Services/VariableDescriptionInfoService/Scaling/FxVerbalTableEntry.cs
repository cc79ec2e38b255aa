using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;
using torneTec.Common.VariableFramework.VariableDescriptionModel;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableDescriptionInfoService.Scaling
{
    /// <summary>
    /// Information class for <see cref="IFxVerbalTableEntry"/>
    /// </summary>
    public class FxVerbalTableEntry : FxObject, IFxVerbalTableEntry
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parent"><inheritdoc /></param>
        /// <param name="verbalTableEntry">Verbal table entry information.</param>
        public FxVerbalTableEntry(IFxObject parent, VerbalTableEntry verbalTableEntry) : base(parent, string.Empty, string.Empty)
        {
            // The input is converted to double, while the output text is kept as it is.
            InValue = (double)verbalTableEntry.In;
            OutValue = verbalTableEntry.Out;
        }

        /// <inheritdoc />
        public double InValue { get; }

        /// <inheritdoc />
        public string OutValue { get; }
    }
}
