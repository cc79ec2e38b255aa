/*
 * Wraps a bus frame triggering as a named node in the information tree and keeps the source object
 * for callers.
 */
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;
using torneTec.Common.VariableFramework.VariableDescriptionModel;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableDescriptionInfoService
{
    /// <summary>
    /// Information class for <see cref="IFxFrameTriggering" />
    /// </summary>
    public class FxTriggering : FxObject, IFxFrameTriggering
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parent"><inheritdoc /></param>
        /// <param name="frameTriggering">Information about the frame triggering.</param>
        public FxTriggering(IFxObject parent, IBusFrameTriggering frameTriggering) : base(
                                                                                          parent, frameTriggering.Frame.ShortName + "_FrameTriggering", frameTriggering.Frame.ShortName + "_FrameTriggering")
        {
            // Name and ID were both set above from the frame's short name, so frame F1 yields
            // F1_FrameTriggering for each; a null triggering or frame throws there, before this
            // line runs.
            FrameTriggering = frameTriggering;
        }

        /// <inheritdoc />
        public IBusFrameTriggering FrameTriggering { get; }
    }
}
