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
    /// Frame implementation within the flexray variable description info service.
    /// </summary>
    public class FxFrame : FxObject, IFxFrame
    {
        /// <summary>
        /// Containing group information of the symbol container.
        /// </summary>
        private readonly IGroup group;

        /// <summary>
        /// Contains the cluster type used for initialization.
        /// </summary>
        private readonly FxBusClusterTypeConstants clusterType;

        /// <summary>
        /// Contains the frame triggering containing the timing informations of this frame.
        /// </summary>
        private readonly Lazy<IFxFrameTriggering> triggering;

        /// <summary>
        /// Contains frames identifier.
        /// </summary>
        private readonly Lazy<long> identifier;

        /// <summary>
        /// Contains frames payload length.
        /// </summary>
        private readonly Lazy<long> payloadLength;

        /// <summary>
        /// Contains the frames direction. Supported directions: Rx or Tx or RxTx.
        /// </summary>
        private readonly Lazy<Direction> direction;

        /// <summary>
        /// Contains the frames ipdus.
        /// </summary>
        private readonly Lazy<Dictionary<string, IFxIPdu>> ipdus;

        /// <summary>
        /// Contains a value indicating whether the generic access to raw or encoded data is generally available for this frame.
        /// </summary>
        private readonly Lazy<bool> genericRawByteAccessAvailable;

        /// <summary>
        /// Initializes a new instance of the <see cref="FxFrame"/> class.
        /// </summary>
        /// <param name="clusterType">Type of the cluster.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="group">The group.</param>
        /// <param name="frameTriggering">The frame triggering.</param>
        public FxFrame(
            FxBusClusterTypeConstants clusterType,
            IFxObject parent,
            IGroup group,
            IBusFrameTriggering frameTriggering)
            : base(parent, group.Name, frameTriggering.UniqueIdentifier)
        {
            this.clusterType = clusterType;
            this.group = group;
            // A missing identifier or payload length reads as 0.
            this.identifier = new Lazy<long>(() => frameTriggering.Identifier ?? 0);
            this.payloadLength = new Lazy<long>(() => frameTriggering.Frame.PayloadLength ?? 0);

            // Remarks: Do not initialize here.
            //          There might be more than one symbol for 1 FT (interface tables).
            this.triggering = new Lazy<IFxFrameTriggering>(() => this.GetFrameTriggering(frameTriggering));
            // Raw byte access counts as available only when the frame group has a sub group named
            // exactly "TX".
            this.genericRawByteAccessAvailable = new Lazy<bool>(() => this.group.SubGroups.Any(a => a.Name.Equals("TX")));
            // Direction, PDUs and triggering are all deferred until first read, so errors in the
            // bus data appear at first access rather than at construction.
            this.direction = new Lazy<Direction>(this.GetDirection);
            this.ipdus = new Lazy<Dictionary<string, IFxIPdu>>(this.PopulateIPdus);
        }

        #region IFxFrame

        /// <inheritdoc />
        public bool GenericRawByteAccessAvailable => this.genericRawByteAccessAvailable.Value;

        /// <inheritdoc />
        public Direction Direction => this.direction.Value;

        /// <inheritdoc />
        public FrameSchedule FrameSchedule => FrameSchedule.TimeTriggered;

        /// <inheritdoc />
        public long PayloadLength => this.payloadLength.Value;

        /// <inheritdoc />
        public long Identifier => this.identifier.Value;

        /// <inheritdoc />
        public IFxFrameTriggering Triggering => this.triggering.Value;

        /// <inheritdoc />
        public Dictionary<string, IFxIPdu> IPdus => this.ipdus.Value;

        #endregion

        #region Private helper

        /// <summary>
        /// Populates the ipdus with all available ipdus of this frame.
        /// </summary>
        /// <returns>Dictionary with all available ipdus. Key is the name of an ipdu.</returns>
        private Dictionary<string, IFxIPdu> PopulateIPdus()
        {
            var populatedIPdus = new Dictionary<string, IFxIPdu>();

            // Only PDU and e-signal configuration groups are considered here. The entity type then
            // filters them further.
            foreach (var subGroup in this.group.SubGroups.Where(a => FxHelper.GetGroupSemantic(a) == GroupSemantic.PduConfiguration || FxHelper.GetGroupSemantic(a) == GroupSemantic.ESigConfiguration))
            {
                IFxIPdu pdu = null;

                // Entity types other than the two PDU kinds are skipped silently and leave pdu
                // null.
                switch (subGroup.FormatSpecificData.BusData.BusData.EntityType)
                {
                    case EEntityType.ELEM_TYPE_IPDU_MUX:
                        // The reference may be null when the group has no IPDU instance reference.
                        // The lookup throws when there is more than one.
                        pdu = new FxMultiplexedIPdu(this, subGroup, subGroup.GetBusModelReferenceByType<IBusIPDUInstance>());
                        break;
                    case EEntityType.ELEM_TYPE_IPDU:
                        pdu = new FxIPdu(this, subGroup, subGroup.GetBusModelReferenceByType<IBusIPDUInstance>());
                        break;
                }

                if (pdu is not null)
                {
                    // The dictionary is keyed by PDU name, so two PDUs with the same name make Add
                    // throw at first access.
                    populatedIPdus.Add(pdu.Name, pdu);
                }
            }

            return populatedIPdus;
        }

        /// <summary>
        /// Gets the frame triggering.
        /// Used for lazy instantiation.
        /// </summary>
        /// <param name="busFrameTriggering">The frame triggering object.</param>
        /// <returns>Frame triggering depending on cluster type.</returns>
        private IFxFrameTriggering GetFrameTriggering(IBusFrameTriggering busFrameTriggering)
        {
            IFxFrameTriggering triggering = null;

            // The cluster type picks the concrete triggering, and the cast throws when the bus
            // model triggering is of another kind.
            switch (this.clusterType)
            {
                case FxBusClusterTypeConstants.advCan:
                    triggering = new FxCanFrameTriggering(this, (IBusCANFrameTriggering)busFrameTriggering);
                    break;
                case FxBusClusterTypeConstants.advLin:
                    triggering = new FxLinFrameTriggering(this, (IBusLINFrameTriggering)busFrameTriggering);
                    break;
                case FxBusClusterTypeConstants.advFlexRay:
                    triggering = new FxFlexRayFrameTriggering(this, (IBusFlexRayFrameTriggering)busFrameTriggering);
                    break;
                default:
                    // Any cluster type other than CAN, LIN and FlexRay is rejected here, but only
                    // at first access of Triggering.
                    throw new ArgumentOutOfRangeException();
            }

            return triggering;
        }

        /// <summary>
        /// Gets the direction of this frame.
        /// </summary>
        /// <returns>The frame's accessable direction.</returns>
        private Direction GetDirection()
        {
            var groupSemantic = FxHelper.GetGroupSemantic(this.group);

            // A missing semantic and any semantic other than RxFrame or TxFrame both fall through
            // to RxTx.
            if (groupSemantic.HasValue)
            {
                switch (groupSemantic.Value)
                {
                    case GroupSemantic.RxFrame:
                        return Direction.Rx;

                    case GroupSemantic.TxFrame:
                        return Direction.Tx;
                }
            }

            // Keep the old behaviour of declaring a frame as RT in case of an unknown group semantic.
            return Direction.RxTx;
        }

        #endregion
    }
}
