using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService.Enums;
using torneTec.BusNavigator.Data.Model.Bus.Enums;
using torneTec.Common.VariableFramework.VariableDescriptionModel;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableDescriptionInfoService
{
    /// <summary>
    /// Sub block group implementation within the flexray variable description info service.
    /// </summary>
    public class FxDirectionGroup : FxObject, IFxDirectionGroup
    {
        /// <summary>
        /// Contains the cluster type used for initialization.
        /// </summary>
        private readonly FxBusClusterTypeConstants clusterType;

        /// <summary>
        /// Contains the variable block group to construct from.
        /// </summary>
        private readonly IGroup blockGroup;

        /// <summary>
        /// Contains sockets of the sub block group. Key is the sockets ID.
        /// </summary>
        private readonly Lazy<Dictionary<string, IFxSocket>> sockets;

        /// <summary>
        /// Constructor of <see cref="FxDirectionGroup"/>.
        /// </summary>
        /// <param name="clusterType">Cluster type associated with the group.</param>
        /// <param name="parent">Parent group information service object.</param>
        /// <param name="blockGroup">Variable block group to construct from.</param>
        public FxDirectionGroup(
            FxBusClusterTypeConstants clusterType,
            IFxObject parent,
            IGroup blockGroup)
            : base(parent, blockGroup.Name, blockGroup.Name)
        {
            // The group name alone decides the direction: exactly "TX" gives Tx, and every other
            // name, including "RX", "tx" or an unexpected name, gives Rx.
            this.clusterType = clusterType;
            this.blockGroup = blockGroup;
            this.Direction = blockGroup.Name == "TX" ? Direction.Tx : Direction.Rx;

            // Initialize.
            this.sockets = new Lazy<Dictionary<string, IFxSocket>>(
                () => this.blockGroup.SubGroups.Where(a => FxHelper.GetGroupSemantic(a) == GroupSemantic.Socket || FxHelper.GetGroupSemantic(a) == GroupSemantic.SocketConfigurations)
                    .Select(group => new FxSocket(this, group))
                    .ToDictionary(socket => socket.ID, socket => socket as IFxSocket));
        }

        #region IFxDirectionGroup

        /// <inheritdoc />
        public Dictionary<string, IFxSocket> Sockets => this.sockets.Value;

        /// <inheritdoc />
        public Direction Direction { get; }

        #endregion
    }
}
