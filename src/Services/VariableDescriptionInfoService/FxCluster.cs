using System;
using System.Collections.Generic;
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
}
