/*
 * Describes a LIN frame triggering, adding a checksum type that is mapped from the bus model's
 * nullable checksum value on the first read of ChecksumType and cached afterwards.
 */
#region using

using System;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService.Enums;
using torneTec.Common.VariableFramework.VariableDescriptionModel;

#endregion

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableDescriptionInfoService
{
    public class FxLinFrameTriggering : FxTriggering, IFxLinFrameTriggering
    {
        #region Fields
        private readonly Lazy<FxELINChecksumType> checksumType;
        #endregion

        #region Constructors of the FxLinFrameTriggering

        public FxLinFrameTriggering(IFxObject parent, IBusLINFrameTriggering frameTriggering)
            : base(parent, frameTriggering)
        {
            // This uses the default Lazy mode, so an exception thrown by GetChecksumType is cached
            // and rethrown on every later read of ChecksumType.
            this.checksumType = new Lazy<FxELINChecksumType>(() => this.GetChecksumType(frameTriggering));
        }

        #endregion

        #region torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService.IFxLinFrameTriggering

        public FxELINChecksumType ChecksumType
        {
            get { return this.checksumType.Value; }
        }

        #endregion

        #region  Private methods
        private FxELINChecksumType GetChecksumType(IBusLINFrameTriggering frameTriggering)
        {
            // A triggering with no checksum type set is treated as Classic, giving the same result
            // as an explicit Classic value.
            if (frameTriggering.ChecksumType == null)
            {
                return FxELINChecksumType.fxELINChecksumType_Classic;
            }

            // ReSharper disable once PossibleInvalidOperationException
            switch (frameTriggering.ChecksumType.Value)
            {
                case ELINChecksumType.Classic:
                    return FxELINChecksumType.fxELINChecksumType_Classic;
                case ELINChecksumType.Enhanced:
                    return FxELINChecksumType.fxELINChecksumType_Enhanced;
                case ELINChecksumType.Framework:
                    return FxELINChecksumType.fxELINChecksumType_Framework;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        #endregion
    }
}
