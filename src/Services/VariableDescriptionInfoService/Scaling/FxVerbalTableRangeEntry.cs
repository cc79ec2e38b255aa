/*
 * Holds one range of a verbal table range scaling: the input bounds as doubles and the text they
 * map to, copied once at construction, with an empty name and ID.
 */
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;
using torneTec.Common.VariableFramework.VariableDescriptionModel;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableDescriptionInfoService.Scaling
{
    /// <summary>
    /// Information class for <see cref="IFxVerbalTableRangeEntry"/>
    /// </summary>
    public class FxVerbalTableRangeEntry : FxObject, IFxVerbalTableRangeEntry
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parent"><inheritdoc /></param>
        /// <param name="verbalTableRangeEntry">Verbal table range entry information.</param>
        public FxVerbalTableRangeEntry(IFxObject parent, VerbalTableRangeEntry verbalTableRangeEntry) : base(
                                                                                                              parent, string.Empty, string.Empty)
        {
            // The bounds become MinValue and MaxValue without any ordering check; a range 1 to 3
            // mapped to On gives MinValue 1.0, MaxValue 3.0 and OutValue On.
            MinValue = (double)verbalTableRangeEntry.In.LowerBound;
            MaxValue = (double)verbalTableRangeEntry.In.UpperBound;
            OutValue = verbalTableRangeEntry.Out;
        }

        /// <inheritdoc />
        public double MaxValue { get; }

        /// <inheritdoc />
        public double MinValue { get; }

        /// <inheritdoc />
        public string OutValue { get; }
    }
}
