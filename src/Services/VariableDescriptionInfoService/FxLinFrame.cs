/*
 * Describes a LIN frame, adding to the FxFrame base a frame type that is worked out from the frame
 * triggering only when FrameType is first read, and then cached.
 */
#region using

using System;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService.Enums;
using torneTec.Common.VariableFramework.VariableDescriptionModel;

#endregion

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableDescriptionInfoService
{
    public class FxLinFrame : FxFrame, IFxLinFrame
    {
        #region Fields
        private readonly Lazy<FxELINFrameType> frameType;
        #endregion

        #region Constructors of the module class FxLinFrame

        public FxLinFrame(FxBusClusterTypeConstants clusterType, IFxObject parent, IGroup group, IBusLINFrameTriggering frameTriggering)
        : base(clusterType, parent, @group, frameTriggering)
        {
            // The Lazy captures frameTriggering and defers the classification, so the inherited
            // Identifier is read only after base construction has finished.
            this.frameType = new Lazy<FxELINFrameType>(() => this.GetFrameType(frameTriggering));
        }

        #endregion

        #region torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService.IFxLinFrame

        public FxELINFrameType FrameType
        {
            get { return this.frameType.Value; }
        }

        #endregion

        #region Private methods
        private FxELINFrameType GetFrameType(IBusLINFrameTriggering linFrameTriggering)
        {
            // Type patterns are tried first, so an unconditional, event-triggered or sporadic
            // frame keeps that type even if its identifier is 60 or 61. A null Frame matches no
            // pattern and falls to default.
            switch (linFrameTriggering.Frame)
            {
                case IBusUnconditionalFrame busUnconditionalFrame:
                    return FxELINFrameType.fxELINFrameType_Unconditional;
                case IBusEventTriggeredFrame busEventTriggeredFrame:
                    return FxELINFrameType.fxELINFrameType_EventTriggered;
                case IBusSporadicFrame busSporadicFrame:
                    return FxELINFrameType.fxELINFrameType_Sporadic;
                // Example: a triggering whose Frame is of some other type and whose Identifier is
                // 61 yields Diagnostic, while an Identifier of 12 yields Unconditional.
                default:
                    // default path if no specific frame type/class is defined
                    // special diagnostic IDs (master request, slave response) are defined, so use them preferred
                    if (Identifier == 60L ||
                        Identifier == 61L)
                    {
                        return FxELINFrameType.fxELINFrameType_Diagnostic;
                    }
                    
                    // all others -> fxELINFrameType_Unconditional
                    return FxELINFrameType.fxELINFrameType_Unconditional;
            }
        }
        #endregion

    }
}
