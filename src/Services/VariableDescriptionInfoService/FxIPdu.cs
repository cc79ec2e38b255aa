/*
 * Exposes an I-PDU's properties through Lazy fields, so each value is computed on first read and
 * then served from cache. The private methods derive values from BlockGroup: its group semantic
 * gives a direction, its bus entity type gives a multiplex kind, and its scalar variables become
 * FxSignal objects keyed by name with this PDU as their parent. Endianness instead comes from the
 * layout of an IBusIPDUInstance. BlockGroup must be assigned before those BlockGroup-based methods
 * run, since each of them dereferences it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService.Enums;
using torneTec.BusNavigator.Data.Model.Bus.Enums;
using torneTec.Common.VariableFramework.VariableDescriptionModel;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableDescriptionInfoService
{
    internal partial class FxIPdu : FxObject, IFxIPdu
    {
        #region Fields
        /// <summary>
        /// Each Lazy field caches one property's value: the first read of the matching property
        /// computes it, and later reads reuse the cached result.
        /// </summary>
        private readonly Lazy<Direction> direction;

        private readonly Lazy<long> payloadLength;

        private readonly Lazy<int> startBitPosition;

        private readonly Lazy<torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService.Enums.FxEEndianness> endianness;

        private readonly Lazy<FxBusMultiplexTypeConstants> multiplexType;

        private readonly Lazy<uint> updateBitPosition;

        /// <summary>
        /// Because this is a Lazy, the dictionary is built once, and every caller of Signals gets
        /// that same instance.
        /// </summary>
        private readonly Lazy<Dictionary<string, IFxSignal>> signals;

        private readonly Lazy<string> uniquePath;
        #endregion

        #region Properties
        /// <summary>
        /// The variable-framework group that supplies the semantic, entity type and variables read
        /// below; it is settable, so it has to be in place before those values are first requested.
        /// </summary>
        internal IGroup BlockGroup { get; set; }
        #endregion

        #region torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService.IFxIPdu

        public string UniquePath
        {
            get { return this.uniquePath.Value; }
        }

        public Direction Direction
        {
            get { return this.direction.Value; }
        }

        public long PayloadLength
        {
            get { return this.payloadLength.Value; }
        }

        public int StartBitPosition
        {
            get { return this.startBitPosition.Value; }
        }

        public torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService.Enums.FxEEndianness Endianness
        {
            get { return this.endianness.Value; }
        }

        public FxBusMultiplexTypeConstants MultiplexType
        {
            get { return this.multiplexType.Value; }
        }

        public uint UpdateBitPosition
        {
            get { return this.updateBitPosition.Value; }
        }

        public Dictionary<string, IFxSignal> Signals
        {
            get { return this.signals.Value; }
        }
        #endregion

        #region Private methods
        private Direction GetDirection()
        {
            // SenderFrame maps to Transmit and ReceiverFrame maps to Receive; any other semantic
            // yields Direction.None rather than failing.
            switch (FxHelper.GetGroupSemantic(this.BlockGroup))
            {
                case GroupSemantic.SenderFrame:
                    return Direction.Transmit;
                case GroupSemantic.ReceiverFrame:
                    return Direction.Receive;
                default:
                    return Direction.None;
            }
        }

        private FxBusMultiplexTypeConstants EvaluateMultiplexType()
        {
            // Tests the bus entity type against the four I-PDU kinds in turn. For example,
            // Bus_Switched_IPDU returns fxBusMultiplexType_Switched, and any type outside the four
            // throws ArgumentOutOfRangeException.
            if (this.BlockGroup.FormatSpecificData.BusData.BusData.EntityType == EEntityType.Bus_Multiplexed_IPDU)
            {
                return FxBusMultiplexTypeConstants.fxBusMultiplexType_MultiplexedIPdu;
            }

            if (this.BlockGroup.FormatSpecificData.BusData.BusData.EntityType == EEntityType.Bus_IPDU)
            {
                return FxBusMultiplexTypeConstants.fxBusMultiplexType_Standard;
            }
            
            if (this.BlockGroup.FormatSpecificData.BusData.BusData.EntityType == EEntityType.Bus_Switched_IPDU)
            {
                return FxBusMultiplexTypeConstants.fxBusMultiplexType_Switched;
            }

            if (this.BlockGroup.FormatSpecificData.BusData.BusData.EntityType == EEntityType.Bus_Static_IPDU)
            {
                return FxBusMultiplexTypeConstants.fxBusMultiplexType_Static;
            }

            throw new ArgumentOutOfRangeException();
        }

        private torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService.Enums.FxEEndianness EvaluateEndianness(IBusIPDUInstance busIpduInstance)
        {
            // The fallback for a missing layout or for an endianness that has no mapping below,
            // taken as the enum's default value.
            const torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService.Enums.FxEEndianness defaultEndianess = default(torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService.Enums.FxEEndianness);
            
            // The null-conditional turns a null Layout into a switch on null, which matches no
            // case and ends in default instead of throwing.
            switch (busIpduInstance.Layout?.Endianness)
            {
                case EEndianness.LittleEndian:
                    return torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService.Enums.FxEEndianness.fxEndianness_Intel;
                case EEndianness.BigEndian:
                    return torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService.Enums.FxEEndianness.fxEndianness_Motorola;
                case EEndianness.OpaqueLittleEndian:
                    return torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService.Enums.FxEEndianness.fxEndianness_FullValue;
                default:
                    return defaultEndianess;
            }
        }

        private Dictionary<string, IFxSignal> PopulateSignals()
        {
            // Only IScalarVariable entries whose Kind is Scalar become signals. ToDictionary
            // throws ArgumentException if two of them share a name, and ArgumentNullException if a
            // name is null.
            return this.BlockGroup.Variables
                .OfType<IScalarVariable>()
                .Where(a => a.Kind == VariableKind.Scalar)
                .ToDictionary(scalarVariable => scalarVariable.Name,
                              scalarVariable => (IFxSignal)new FxSignal(this, scalarVariable));
        }
        #endregion
    }
}
