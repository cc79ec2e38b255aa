using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableDescriptionInfoService
{
    /// <summary>
    /// Information class for <see cref="IFxTiming" />
    /// </summary>
    public class FxTiming : FxObject, IFxTiming
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parent"><inheritdoc /></param>
        /// <param name="name"><inheritdoc /></param>
        /// <param name="id">The identifier of the time elements. This can be the slot number or other positional information.</param>
        public FxTiming(IFxObject parent, string name, string id) : base(
                                                                         parent, name, parent.ID + "_Timing_" + id)
        {
        }

        /// <inheritdoc />
        public int BaseCycle { get; set; }

        /// <inheritdoc />
        public int CycleRepetition { get; set; }

        /// <inheritdoc />
        public int SlotID { get; set; }

        /// <inheritdoc />
        public int CycleCounter { get; set; }
    }
}
