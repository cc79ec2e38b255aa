/*
 * Exposes one bus channel of the variable description as name-keyed dictionaries of frames and
 * IPDUs, each built from the sub-groups of the channel's block group the first time it is read.
 * The cluster type passed in decides which collection gets content: CAN and LIN channels fill the
 * frames, Ethernet channels fill the IPDUs, and FlexRay leaves both empty. The Rx and Tx views are
 * filtered from the frame dictionary, so reading either of them builds all frames first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService.Enums;
using torneTec.BusNavigator.Data.Model.Bus.Enums;
using torneTec.Common.VariableFramework.VariableDescriptionModel;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableDescriptionInfoService;

/// <summary>
/// Fx-variable description channel.
/// </summary>
public class FxChannel : FxObject, IFxChannel
{
    #region Fields

    /// <summary>
    /// Chooses the branch in both populate methods; a value outside the four handled types makes
    /// the first read of Frames or Pdus throw, not the constructor.
    /// </summary>
    private readonly FxBusClusterTypeConstants clusterType;
    private readonly IGroup blockGroup;
    private readonly Lazy<Dictionary<string, IFxIPdu>> pdus;
    private readonly Lazy<Dictionary<string, IFxFrame>> frames;
    private readonly Lazy<Dictionary<string, IFxFrame>> framesRx;
    private readonly Lazy<Dictionary<string, IFxFrame>> framesTx;

    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="FxChannel"/> class.
    /// </summary>
    /// <param name="clusterType">Cluster type. <see cref="FxBusClusterTypeConstants"/></param>
    /// <param name="parent">Parent object. <see cref="FxObject"/></param>
    /// <param name="blockGroup">Blockset group object. <see cref="IGroup"/></param>
    /// <param name="channel">Bus channel. <see cref="IBusChannel"/></param>
    public FxChannel(FxBusClusterTypeConstants clusterType, IFxObject parent, IGroup blockGroup, IBusChannel channel)
        : base(parent, blockGroup.Name, channel.UniqueIdentifier)
    {
        this.clusterType = clusterType;
        this.blockGroup = blockGroup;
        // The factories are deferred, so nothing is built until a property is read; a Lazy<T>
        // created with a factory caches a thrown exception and rethrows it on later reads.
        this.pdus = new Lazy<Dictionary<string, IFxIPdu>>(PopulatePdus);
        this.frames = new Lazy<Dictionary<string, IFxFrame>>(PopulateFrames);
        // Filters by Direction only, so a frame whose direction is neither Rx nor Tx appears in
        // Frames but in neither of these views.
        this.framesRx = new Lazy<Dictionary<string, IFxFrame>>(() => this.Frames.Values.Where(a => a.Direction == Direction.Rx).ToDictionary(frame => frame.Name, frame => frame));
        this.framesTx = new Lazy<Dictionary<string, IFxFrame>>(() => this.Frames.Values.Where(a => a.Direction == Direction.Tx).ToDictionary(frame => frame.Name, frame => frame));
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets all IPDUs.
    /// </summary>
    public Dictionary<string, IFxIPdu> Pdus => this.pdus.Value;

    /// <summary>
    /// Gets all frames. Only available if cluster is of type LIN or CAN.
    /// </summary>
    public Dictionary<string, IFxFrame> Frames => this.frames.Value;

    /// <summary>
    /// Gets all Rx frames. Only available if cluster is of type LIN or CAN.
    /// </summary>
    public Dictionary<string, IFxFrame> FramesRx => this.framesRx.Value;

    /// <summary>
    /// Gets all Tx frames. Only available if cluster is of type LIN or CAN.
    /// </summary>
    public Dictionary<string, IFxFrame> FramesTx => this.framesTx.Value;

    #endregion

    #region Methods

    private Dictionary<string, IFxFrame> PopulateFrames()
    {
        var fxFrames = new Dictionary<string, IFxFrame>();
        switch (this.clusterType)
        {
            case FxBusClusterTypeConstants.CAN:
                // Each sub-group becomes one frame tied to its frame triggering reference;
                // ToDictionary throws ArgumentException if two frames share a name.
                fxFrames = this.blockGroup.SubGroups.Select(group => new FxFrame(this.clusterType, this, group, FxHelper.GetBusModelReferenceByType<IBusFrameTriggering>(group)))
                                                    .ToDictionary(frame => frame.Name, frame => (IFxFrame)frame);
                break;
            case FxBusClusterTypeConstants.LIN:
                // LIN uses the LIN frame type and the LIN frame triggering reference, otherwise
                // the same as CAN.
                fxFrames = this.blockGroup.SubGroups.Select(group => new FxLinFrame(this.clusterType, this, group, FxHelper.GetBusModelReferenceByType<IBusLINFrameTriggering>(group)))
                                                    .ToDictionary(frame => frame.Name, frame => (IFxFrame)frame);
                break;
            // These types carry no frames here, so the empty dictionary created at the start is
            // returned.
            case FxBusClusterTypeConstants.Ethernet:
            case FxBusClusterTypeConstants.Flexray:
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        return fxFrames;
    }

    /// <summary>
    /// Only Ethernet channels produce IPDUs; CAN, LIN and FlexRay return an empty dictionary and
    /// any other type throws.
    /// </summary>
    private Dictionary<string, IFxIPdu> PopulatePdus()
    {
        var fxPdus = new Dictionary<string, IFxIPdu>();

        switch (clusterType)
        {
            case FxBusClusterTypeConstants.CAN:
            case FxBusClusterTypeConstants.LIN:
            case FxBusClusterTypeConstants.Flexray:
                break;
            case FxBusClusterTypeConstants.Ethernet:
                // Only sub-groups marked as a single IPDU or an IPDU collection are considered;
                // other sub-groups of the channel are ignored.
                foreach (var group in this.blockGroup.SubGroups.Where(a => FxHelper.GetGroupSemantic(a) == GroupSemantic.Ipdu || FxHelper.GetGroupSemantic(a) == GroupSemantic.Ipdus))
                {
                    IFxIPdu? fxPdu = null;
                    // The bus entity type picks the wrapper: multiplexed and plain IPDUs both take
                    // the group's IPDU instance reference, and any other entity type leaves fxPdu
                    // null so the group is skipped without error.
                    switch (group.FormatSpecificData.BusData.BusData.EntityType)
                    {
                        case EEntityType.MultiplexedIpdu:
                            fxPdu = new FxMultiplexedIPdu(this, group, FxHelper.GetBusModelReferenceByType<IBusIPDUInstance>(group));
                            break;
                        case EEntityType.Ipdu:
                            fxPdu = new FxIPdu(this, group, FxHelper.GetBusModelReferenceByType<IBusIPDUInstance>(group));
                            break;
                    }

                    if (fxPdu != null)
                    {
                        // Add throws ArgumentException on a repeated IPDU name, which fails the
                        // whole lazy build.
                        fxPdus.Add(fxPdu.Name, fxPdu);
                    }
                }

                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        return fxPdus;
    }

    #endregion
}
