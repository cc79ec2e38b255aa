/*
 * Represents one communication controller and lazily turns each sub-group of its block group into
 * a channel object the first time Channels is read. The cluster type handed in picks the channel
 * class for every sub-group: Ethernet and FlexRay get their own channel types, while CAN and LIN
 * share the generic channel and differ only in the bus channel reference looked up from the group.
 * Each channel receives this controller as parent and the same cluster type, which it uses in turn
 * to build its frames or IPDUs.
 */
using System;
using System.Collections.Generic;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService.Enums;
using torneTec.Common.VariableFramework.VariableDescriptionModel;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableDescriptionInfoService;

/// <summary>
/// Fx-variable description controller.
/// </summary>
public class FxController : FxObject, IFxController
{
    #region Fields

    private readonly FxBusClusterTypeConstants clusterType;
    private readonly IGroup blockGroup;
    /// <summary>
    /// Built on first access by PopulateChannels; a Lazy&lt;T&gt; with a factory caches the result,
    /// or any exception thrown while building, for later reads.
    /// </summary>
    private readonly Lazy<Dictionary<string, IFxChannel>> channels;

    #endregion
    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="FxController"/> class.
    /// </summary>
    /// <param name="clusterType">Cluster type. <see cref="FxBusClusterTypeConstants"/></param>
    /// <param name="parent">Parent object. <see cref="FxObject"/></param>
    /// <param name="blockGroup">Blockset group object. <see cref="IGroup"/></param>
    /// <param name="communicationController">Communications controller. <see cref="IBusCommunicationController"/></param>
    internal FxController(FxBusClusterTypeConstants clusterType, IFxObject parent, IGroup blockGroup, IBusCommunicationController communicationController)
        : base(parent, blockGroup.Name, communicationController.UniqueIdentifier)
    {
        this.clusterType = clusterType;
        this.blockGroup = blockGroup;
        this.channels = new Lazy<Dictionary<string, IFxChannel>>(PopulateChannels);
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the Channels of the communication controller.
    /// </summary>
    /// <returns>List of all channels<see cref="IFxChannel"/>.</returns>
    public Dictionary<string, IFxChannel> Channels => this.channels.Value;

    #endregion
    #region Methods

    private Dictionary<string, IFxChannel> PopulateChannels()
    {
        var fxChannels = new Dictionary<string, IFxChannel>();
        // Channels are keyed by sub-group name, so two sub-groups with the same name make Add
        // throw ArgumentException.
        foreach (var group in this.blockGroup.SubGroups)
        {
            // The switch has no default: for a cluster type outside these four, every sub-group is
            // skipped and Channels is an empty dictionary.
            switch (this.clusterType)
            {
                case FxBusClusterTypeConstants.Ethernet:
                    fxChannels.Add(group.Name, new FxEthernetChannel(this.clusterType, this, group, FxHelper.GetBusModelReferenceByType<IBusEthernetChannel>(group)));
                    break;
                case FxBusClusterTypeConstants.CAN:
                    fxChannels.Add(group.Name, new FxChannel(this.clusterType, this, group, FxHelper.GetBusModelReferenceByType<IBusCANChannel>(group)));
                    break;
                case FxBusClusterTypeConstants.LIN:
                    fxChannels.Add(group.Name, new FxChannel(this.clusterType, this, group, FxHelper.GetBusModelReferenceByType<IBusLINChannel>(group)));
                    break;
                case FxBusClusterTypeConstants.Flexray:
                    fxChannels.Add(group.Name, new FxFlexRayChannel(this.clusterType, this, group, FxHelper.GetBusModelReferenceByType<IBusFlexRayChannel>(group)));
                    break;
            }
        }

        return fxChannels;
    }

    #endregion
}
