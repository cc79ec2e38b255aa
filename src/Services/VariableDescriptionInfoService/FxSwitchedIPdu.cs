/*
 * Wraps a switched or static IPDU instance as a switched PDU, passing parent, block group and
 * instance unchanged to the FxIPdu base and reading the switch code only on first access.
 */
using System;

using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;
using torneTec.Common.VariableFramework.VariableDescriptionModel;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableDescriptionInfoService
{
    /// <summary>
    /// Information class for <see cref="IFxSwitchedIPdu" />
    /// </summary>
    internal class FxSwitchedIPdu : FxIPdu, IFxSwitchedIPdu
    {
        private readonly Lazy<long> switchCode;

        internal FxSwitchedIPdu(IFxObject parent, IGroup blockGroup, IBusSwitchedIPDUInstance switchedIpduInstance)
            : base(parent, blockGroup, switchedIpduInstance)
        {
            // Reading is deferred to the first SwitchCode access and then cached; a null code on
            // the instance yields 0.
            switchCode = new Lazy<long>(() => switchedIpduInstance.SwitchCode ?? default);
        }

        internal FxSwitchedIPdu(FxMultiplexedIPdu parent, IGroup blockGroup, IBusStaticIPDUInstance staticIpduInstance)
            : base(parent, blockGroup, staticIpduInstance)
        {
            // A static part carries no switch code; it reads as 0 like a missing one.
            switchCode = new Lazy<long>(() => default);
        }

        /// <inheritdoc />
        public long SwitchCode => switchCode.Value;
    }
}
