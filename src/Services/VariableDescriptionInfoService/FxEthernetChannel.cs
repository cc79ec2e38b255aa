/*
 * Wraps an Ethernet channel for the description info service. The constructor looks for subgroups
 * named "RX" and "TX" in the channel's block group and builds a direction group for each one it
 * finds. It also copies the channel's VLAN identifier. A missing subgroup leaves Receiving or
 * Sending null, and a channel without a VLAN leaves VlanIdentifier null.
 */
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService.Enums;
using torneTec.Common.VariableFramework.VariableDescriptionModel;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableDescriptionInfoService
{
    /// <summary>
    /// Channel specific implementation within the flexray variable description info service.
    /// </summary>
    public class FxEthernetChannel : FxChannel, IFxEthernetChannel
    {
        #region Constructor

        /// <summary>
        /// Constructor of <see cref="FxEthernetChannel"/>.
        /// </summary>
        public FxEthernetChannel(
            FxBusClusterTypeConstants clusterType,
            IFxObject parent,
            IGroup blockGroup,
            IBusEthernetChannel ethernetChannel)
            : base(clusterType, parent, blockGroup, ethernetChannel)
        {
            if (blockGroup.SubGroups.TryGetValue("RX", out var rxGroup))
            {
                // FxDirectionGroup sets its own Direction from the subgroup name, so this one gets
                // Rx; its sockets are built only on first access.
                this.Receiving = new FxDirectionGroup(clusterType, this, rxGroup);
            }

            // The match is by exact key, so a subgroup named "Tx" or "tx" would not be found here.
            if (blockGroup.SubGroups.TryGetValue("TX", out var txGroup))
            {
                this.Sending = new FxDirectionGroup(clusterType, this, txGroup);
            }

            // Copied once at construction; later changes to the channel's VLAN are not reflected
            // unless the setter is used.
            this.VlanIdentifier = ethernetChannel.Vlan?.VlanIdentifier;
        }

        #endregion

        #region IFxEthernetChannel

        /// <inheritdoc />
        public uint? VlanIdentifier { get; set; }

        /// <inheritdoc />
        public IFxDirectionGroup Receiving { get; }

        /// <inheritdoc />
        public IFxDirectionGroup Sending { get; }

        #endregion
    }
}
