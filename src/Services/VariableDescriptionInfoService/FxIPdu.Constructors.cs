using System;
using System.Collections.Generic;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService.Enums;
using torneTec.BusNavigator.Data.Model.Bus.Enums;
using torneTec.Common.VariableFramework.VariableDescriptionModel;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableDescriptionInfoService
{
    /// <summary>
    /// Constructors of the IPDU: from an IPDU instance in a frame or channel, or from a bare IPDU of a socket.
    /// </summary>
    internal partial class FxIPdu
    {
        #region Constructors of the module class FxIPdu
        /// <summary>
        /// IPDU instance of a frame, channel or multiplexed IPDU; layout and update bit come from the instance.
        /// </summary>
        internal FxIPdu(IFxObject parent, IGroup group, IBusIPDUInstance busIpduInstance)
            : this(parent, group, busIpduInstance?.UniqueIdentifier)
        {
            this.payloadLength = new Lazy<long>(() => busIpduInstance?.IPDU?.Length ?? 0);
            this.startBitPosition = new Lazy<int>(() => busIpduInstance?.Layout?.StartBitPosition ?? 0);
            this.endianness = new Lazy<FxEEndianness>(() => busIpduInstance is null ? default : this.EvaluateEndianness(busIpduInstance));
            this.updateBitPosition = new Lazy<uint>(() => busIpduInstance?.UpdateIndicationBitPosition ?? 0);
        }

        /// <summary>
        /// Standard or multiplexed IPDU of a socket; a bare IPDU has no layout, so start and update bit are 0.
        /// </summary>
        internal FxIPdu(FxSocket parent, IGroup group, IBusIPDU busIpdu)
            : this(parent, group, busIpdu?.UniqueIdentifier)
        {
            this.payloadLength = new Lazy<long>(() => busIpdu?.Length ?? 0);
            this.startBitPosition = new Lazy<int>(() => 0);
            this.endianness = new Lazy<FxEEndianness>(() => default);
            this.updateBitPosition = new Lazy<uint>(() => 0);
        }

        private FxIPdu(IFxObject parent, IGroup group, string id)
            : base(parent, group.Name, id)
        {
            this.BlockGroup = group;
            this.direction = new Lazy<Direction>(this.GetDirection);
            this.multiplexType = new Lazy<FxBusMultiplexTypeConstants>(this.EvaluateMultiplexType);
            this.signals = new Lazy<Dictionary<string, IFxSignal>>(this.PopulateSignals);
            this.uniquePath = new Lazy<string>(() => this.BlockGroup.PathName());
        }
        #endregion
    }
}
