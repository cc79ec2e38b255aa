using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService.Enums;
using torneTec.Common.VariableFramework.VariableDescriptionModel;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableDescriptionInfoService
{
    /// <summary>
    /// FlexRay channel that exposes the channel's short name from the bus model as its name, read
    /// on first access.
    /// </summary>
    public class FxFlexRayChannel : FxChannel, IFxFlexRayChannel
    {
        /// <summary>
        /// Contains the name of the channel.
        /// </summary>
        private readonly Lazy<string> channelName;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FxFlexRayChannel"/> class.
        /// </summary>
        /// <param name="clusterType">The type of the cluster.</param>
        /// <param name="parent">The parent interface.</param>
        /// <param name="blockGroup">The block group.</param>
        /// <param name="flexRayChannel">The flexray channel.</param>
        public FxFlexRayChannel(FxBusClusterTypeConstants clusterType, IFxObject parent, IGroup blockGroup, IBusFlexRayChannel flexRayChannel)
            : base(clusterType, parent, blockGroup, flexRayChannel)
        {
            // Remarks: Short name of channel does not match variable name pattern:
            //          $"{IsChannelA}{ShortName}"
            //          Because of this use ShortName.
            this.channelName = new Lazy<string>(() => flexRayChannel.ShortName);
        }

        #endregion

        #region IFxFlexRayChannel

        /// <inheritdoc />
        public string ChannelName => this.channelName.Value;

        #endregion
    }
}
