using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService.Enums;
using torneTec.Common.VariableFramework.VariableDescriptionModel;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableDescriptionInfoService;

/// <summary>
/// Fx-variable description cluster.
/// </summary>
public class FxCluster : FxObject, IFxCluster
{
    #region Fields

    /// <summary>
    /// Every value is lazy, so reading a property runs its factory on first access only.
    /// </summary>
    private readonly Lazy<bool> isHighLowBitOrder;
    private readonly Lazy<FxEBitCountingPolicy> bitCountingPolicy;
    private readonly Lazy<FxBusClusterTypeConstants> clusterType;
    private readonly Lazy<long> maxFrameLength;
    private readonly Lazy<Dictionary<string, IFxNetworkNode>> networkNodes;
    private readonly Lazy<string> protocolVersion;
    private readonly Lazy<FxEProtocol> protocol;
    private readonly Lazy<long> speed;
    private readonly Lazy<long> canFdBaudRate;

    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="FxCluster"/> class.
    /// </summary>
    /// <param name="parent">Parent object; null for the root cluster.</param>
    /// <param name="blockGroup">Block group of the cluster.</param>
    /// <param name="busCluster">Bus cluster. <see cref="IBusCluster"/></param>
    public FxCluster(IFxObject parent, IGroup blockGroup, IBusCluster busCluster)
        : base(parent, blockGroup.Name, busCluster.UniqueIdentifier)
    {
        this.clusterType = new Lazy<FxBusClusterTypeConstants>(() => GetClusterType(busCluster));
        // Every sub-group holding an ECU reference is a network node, keyed by group name.
        this.networkNodes = new Lazy<Dictionary<string, IFxNetworkNode>>(() => blockGroup.SubGroups
            .Where(group => FxHelper.GetBusModelReferenceByType<IBusECU>(group) is not null)
            .ToDictionary(group => group.Name, group => (IFxNetworkNode)new FxNetworkNode(this.ClusterType, this, group, FxHelper.GetBusModelReferenceByType<IBusECU>(group))));
        this.protocolVersion = new Lazy<string>(() => busCluster.ProtocolVersion);
        this.speed = new Lazy<long>(() => busCluster.Baudrate ?? 0);
        if (busCluster is IBusCANCluster canCluster)
        {
            this.canFdBaudRate = new Lazy<long>(() => canCluster.CanFdBaudrate ?? 0);
        }

        // See BitCountingPolicy: MSBOneBased for CAN, LSBZeroBased for LIN and FlexRay, null otherwise.
        if (busCluster is IBusCANCluster)
        {
            this.bitCountingPolicy = new Lazy<FxEBitCountingPolicy>(() => FxEBitCountingPolicy.MSBOneBased);
        }
        else if (busCluster is IBusLINCluster || busCluster is IBusFlexRayCluster)
        {
            this.bitCountingPolicy = new Lazy<FxEBitCountingPolicy>(() => FxEBitCountingPolicy.LSBZeroBased);
        }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets all network nodes. Network nodes are Ecus connecting buses. They may have more than one bus controller.
    /// </summary>
    public Dictionary<string, IFxNetworkNode> NetworkNodes => this.networkNodes.Value;

    /// <summary>
    /// Protocol Version of bus cluster.
    /// </summary>
    public string? ProtocolVersion => this.protocolVersion?.Value;

    /// <summary>
    /// Maximum frame length in bytes. (Can be null!)
    /// </summary>
    public long? MaxFrameLength => this.maxFrameLength?.Value;

    /// <summary>
    /// Shows if bit order of bus message is high-low (can be null!).
    /// </summary>
    public bool? IsHighLowBitOrder => this.isHighLowBitOrder?.Value;

    /// <summary>
    /// A bus cluster might have a message bit layout, which defines how to access the signals and certain paddings inside a frame.
    /// Since TargetLink Version 2.0, there is only one supported Bitlayout specifier inside the TLBusAccess. It is <see cref="FxEBitCountingPolicy.LSBZeroBased"/> for LIN and Flexray clusters and <see cref="FxEBitCountingPolicy.MSBOneBased"/> for CAN cluster. It will be ignored for other bus cluster types an can be null.
    /// </summary>
    public FxEBitCountingPolicy? BitCountingPolicy => this.bitCountingPolicy?.Value;

    /// <summary>
    /// Gets <see cref="FxBusClusterTypeConstants"/> of bus-cluster.
    /// </summary>
    public FxBusClusterTypeConstants ClusterType => this.clusterType.Value;

    /// <summary>
    /// Gets the PDUs specific Protocol of uses FlexRay or Ethernet cluster. It can be null!
    /// </summary>
    public FxEProtocol? Protocol => this.protocol?.Value;

    /// <summary>
    /// Gets the speed of the bus cluster. In bit per second. For example, Flexray 10MBit/s = 10000000, CAN/LIN 125Kbit/s
    /// </summary>
    public long? Speed => this.speed?.Value;

    /// <summary>
    /// Gets the CanFd baud rate. (Can be null!)
    /// </summary>
    public long? CanFdBaudrate => this.canFdBaudRate?.Value;

    #endregion

    private static FxBusClusterTypeConstants GetClusterType(IBusCluster busCluster)
    {
        switch (busCluster)
        {
            case IBusCANCluster _:
                return FxBusClusterTypeConstants.CAN;
            case IBusLINCluster _:
                return FxBusClusterTypeConstants.LIN;
            case IBusFlexRayCluster _:
                return FxBusClusterTypeConstants.Flexray;
            case IBusEthernetCluster _:
                return FxBusClusterTypeConstants.Ethernet;
            default:
                throw new ArgumentOutOfRangeException(nameof(busCluster));
        }
    }
}
