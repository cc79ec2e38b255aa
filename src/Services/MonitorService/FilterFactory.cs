/*
 * Builds frame filters for CAN, CAN FD and LIN monitoring out of a monitoring configuration's
 * block and pass lists. Logging and monitor objects are cast to the configuration provider, and
 * their configuration becomes one predicate. Frames that are not CanLin, and chosen LIN status
 * frames from listed controllers, always pass; any other frame must match no block entry and at
 * least one pass entry. Each list entry is an AND of direction, controller, id range and message
 * format, and the entries are joined with OR. FilterRules carries the resulting predicate, where
 * true means the frame passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Data;
using torneTec.BusNavigator.Data.Model.Bus.Enums;
using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;
using torneTec.BusNavigator.DataFlow;
using torneTec.BusNavigator.DataFlow.Converter;
using torneTec.BusNavigator.DataFlow.Data;
using torneTec.BusNavigator.DataFlow.Data.CAN;
using torneTec.BusNavigator.DataFlow.Data.Common;
using torneTec.BusNavigator.DataFlow.Data.LIN;
using torneTec.BusNavigator.Internal;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.MonitorService
{
    /// <summary>
    /// Factory class to create <see cref="IFilterRules"/> according to given monitoring config. 
    /// </summary>
    public class FilterFactory
    {
        /// <summary>
        /// Create IFilterRules for given <paramref name="logging"/> object.
        /// </summary>
        public static IFilterRules CreateFilter(ILogging logging)
        {
            // The cast throws InvalidCastException unless the logging object also implements
            // IMonitoringConfigurationProvider. The same holds for the monitor overload.
            return CreateFilterInternal((IMonitoringConfigurationProvider)logging);
        }

        /// <summary>
        /// Create IFilterRules for given <paramref name="monitor"/> object.
        /// </summary>
        public static IFilterRules CreateFilter(IMonitor monitor)
        {
            return CreateFilterInternal((IMonitoringConfigurationProvider)monitor);
        }

        /// <summary>
        /// Create IFilterRules depending on the bus type in MonitoringConfiguration.
        /// </summary>
        private static IFilterRules CreateFilterInternal(IMonitoringConfigurationProvider provider)
        {
            // The CAN/LIN builder is used for every configuration; the bus type is not checked
            // here.
            return CreateCanlinFilter(provider.MonitoringConfig);
        }

        //Create an IFilterRules object for all non-Ethernet protocols (Can, CanFd, Lin)
        internal static IFilterRules CreateCanlinFilter(IMonitoringConfiguration monitoringConfig)
        {
            // Both lists must be non-null. Only an empty pair of lists counts as "no filter".
            if (monitoringConfig == null)
            {
                throw new ArgumentNullException(nameof(monitoringConfig));
            }
            if (monitoringConfig.MonitoringBlockInfos == null || monitoringConfig.MonitoringPassInfos == null)
            {
                throw new InvalidOperationException("MonitoringBlockInfos and MonitoringPassInfos can't be null!");
            }
            if (monitoringConfig.MonitoringBlockInfos.Count == 0 && monitoringConfig.MonitoringPassInfos.Count == 0)
            {
                // 0/0 (pass all)
                return new FilterRules(a => true);
            }
            // if at least one filter is set, LIN Status and Busload messages should always been passed.
            Predicate<DeltaTimedFrame> whitelistPredicate = deltaTimedFrame => (deltaTimedFrame.Frame.MetaFrame.FrameType != MetaFrameType.CanLin) ||
                                                                                IsLinWhitelistedFrame(deltaTimedFrame, monitoringConfig.MonitoringPassInfos);

            // The whitelist above lets through every frame whose type is not CanLin. A LIN frame
            // also passes it when IsLinWhitelistedFrame accepts it against the pass list.
            Predicate<DeltaTimedFrame> blockPredicate;
            if (monitoringConfig.MonitoringBlockInfos.Count != 0)
            {
                // A frame counts as blocked once it matches any block entry. The initial false
                // means that only real matches block a frame.
                blockPredicate = CreatePredicateForInfo(monitoringConfig.MonitoringBlockInfos, a => false);
            }
            else
            {
                blockPredicate = a => false;
            }

            Predicate<DeltaTimedFrame> passPredicate;
            if (monitoringConfig.MonitoringPassInfos.Count != 0)
            {
                // The false seed means a frame needs at least one matching pass entry. When the
                // pass list is empty but blocks exist, the branch below lets every frame that
                // isn't blocked pass.
                passPredicate = CreatePredicateForInfo(monitoringConfig.MonitoringPassInfos, a => false);
            }
            else
            {
                // 1/1 (pass all)
                passPredicate = a => true;
            }

            // Worked case: block list holds controller 3 and the pass list is empty. A CanLin
            // frame from controller 3 fails the whitelist and is blocked, so it is rejected. The
            // same frame from controller 4 is not blocked and passes the all-pass default.
            return new FilterRules(a => whitelistPredicate(a) || (blockPredicate(a) == false && passPredicate(a) == true));
        }

        /// <summary>
        /// Check if the frame is a whitelisted LIN object.
        /// </summary>
        private static bool IsLinWhitelistedFrame(DeltaTimedFrame frame, IEnumerable<IBnMonitoringInfo> monitoringInfos)
        {
            // Only LIN frames can be whitelisted; a CAN or CAN FD frame gets false here and has to
            // go through the block and pass checks.
            if (frame.Frame.MetaFrame.BusType != DataFlow.Data.Common.BusType.Lin)
            {
                return false;
            }

            // Only the controller is compared, against every pass entry. Direction, id range and
            // format of those entries are ignored for whitelisted status frames.
            Predicate<DeltaTimedFrame> uniqueIdPredicate = deltaTimedFrame =>
            {
                // UniqueId = Kernel id
                return monitoringInfos.Any(monitoringInfo => (long)monitoringInfo.UniqueId == deltaTimedFrame.Frame.MetaFrame.ControllerId);
            };

            // A missing header leaves linHeader without a value, which gives false. Controller
            // status frames with the listed event ids, and frames whose status is Busload, Error,
            // Warning or Lifecycle, pass when their controller appears in the pass list. Every
            // other LIN frame gets false.
            var linHeader = frame.Frame.MetaFrame.RawFrame.Header?.LinHeader;
            // Temporarily allow LIN Status and Busload MetaFrames to pass anyway
            return linHeader.HasValue switch
            {
                true when (linHeader.Value.LinFrameType == LinFrameType.ControllerStatus &&
                           (linHeader.Value.EventId == EventId.OverrunError || linHeader.Value.EventId == EventId.BufferState ||
                            linHeader.Value.EventId == EventId.SleepAckTimeout || linHeader.Value.EventId == EventId.WakeupAckTimeout ||
                            linHeader.Value.EventId == EventId.WakeupRequest)) => uniqueIdPredicate(frame),
                true when linHeader.Value.FrameStatus == LinFrameStatus.Busload || linHeader.Value.FrameStatus == LinFrameStatus.Error ||
                          linHeader.Value.FrameStatus == LinFrameStatus.Warning || linHeader.Value.FrameStatus == LinFrameStatus.Lifecycle => uniqueIdPredicate(frame),
                _ => false
            };
        }

        /// <summary>
        /// The predicate is built up one entry at a time, each new entry ORed onto the chain so
        /// far, starting from initPredicate. An empty list therefore returns just the initial
        /// predicate's answer.
        /// </summary>
        private static Predicate<DeltaTimedFrame> CreatePredicateForInfo(IEnumerable<IBnMonitoringInfo> monitoringInfos, Predicate<DeltaTimedFrame> initPredicate)
        {
            var predicate = initPredicate;
            foreach (var info in monitoringInfos)
            {
                var localInfo = info;
                Predicate<DeltaTimedFrame> directionPredicate;
                var messageFormatPredicate = new Predicate<DeltaTimedFrame>(a => true);
                var frameIdPredicate = new Predicate<DeltaTimedFrame>(a => true);
                // DontCare accepts only frames whose direction is Rx or Tx. A frame with any other
                // direction value fails this test.
                if (info.MsgDirection == Data.Model.Bus.Enums.Direction.DontCare)
                {
                    directionPredicate = deltaTimedFrame => deltaTimedFrame.Frame.MetaFrame.Direction == DataFlow.Data.Common.Direction.Rx || deltaTimedFrame.Frame.MetaFrame.Direction == DataFlow.Data.Common.Direction.Tx;
                }
                else
                {
                    directionPredicate = deltaTimedFrame => deltaTimedFrame.Frame.MetaFrame.Direction == localInfo.MsgDirection.ToDataFlowDirection();
                }

                // The entry's UniqueId is compared with the frame's controller id, both widened to
                // long.
                Predicate<DeltaTimedFrame> uniqueIdPredicate = deltaTimedFrame =>
                {
                    // UniqueId = Kernel id
                    return (long)deltaTimedFrame.Frame.MetaFrame.ControllerId == (long)localInfo.UniqueId;
                };

                // When both MinId and MaxId are int.MaxValue the range test is skipped and every
                // id passes. Otherwise the bounds are inclusive. For example, MinId 0x100 and
                // MaxId 0x1FF accept id 0x150 and reject 0x200.
                if (info.MaxId != int.MaxValue || info.MinId != int.MaxValue)
                {
                    frameIdPredicate = deltaTimedFrame =>
                    {
                        // CAN and CAN FD frames read their id from the CAN header, every other bus
                        // type from the LIN header.
                        var id = (deltaTimedFrame.Frame.MetaFrame.BusType == DataFlow.Data.Common.BusType.Can || deltaTimedFrame.Frame.MetaFrame.BusType == DataFlow.Data.Common.BusType.CanFd) ? 
                          deltaTimedFrame.Frame.MetaFrame.RawFrame.Header.CanHeader.Id : deltaTimedFrame.Frame.MetaFrame.RawFrame.Header.LinHeader.Id;
                        return ((long)id <= localInfo.MaxId && ((long)id >= localInfo.MinId));
                    };
                }

                // The frame's format is decoded from its CAN header flags by
                // GetMessageFormatFromFlags and must equal the entry's format exactly.
                if (info.MsgFormat != MessageFormat.DontCare)
                {
                    messageFormatPredicate = deltaTimedFrame =>
                        GetMessageFormatFromFlags(deltaTimedFrame.Frame.MetaFrame.RawFrame.Header.CanHeader.Flags) == localInfo.MsgFormat;
                }

                // The chain built so far is copied into its own local. If the new lambda captured
                // the reassigned predicate variable, it would call itself and recurse without end.
                var lockpredicate = predicate;
                predicate = a => (lockpredicate(a) == true) || (directionPredicate(a) == true && uniqueIdPredicate(a) == true && frameIdPredicate(a) == true && messageFormatPredicate(a) == true);
            }

            // Wraps the finished chain in a new delegate that returns the same result.
            return new Predicate<DeltaTimedFrame>(a =>
            {
                return predicate(a) ? true : false;
            });
        }

        /// <summary>
        /// Convert DataFlow IdFormat from <see cref="IdFormat"/> to CANoe-like <see cref="MessageFormat"/>
        /// </summary>
        /// <param name="identifierFormat">Standard or extended</param>
        /// <param name="bitRateSwitch">Can-FD header.BRS bit</param>
        /// <returns>CANoe-like message format</returns>
        private static MessageFormat GetMessageFormat(IdFormat identifierFormat, BitRateSwitch bitRateSwitch)
        {
            // Plain Standard and Extended ignore the bit rate switch. The FD formats pick their
            // BRS variant only when the switch is On. For example, ExtendedFd with BRS On gives
            // CAN_Extended_FD_BRS. Any other id format gives Unknown.
            return identifierFormat switch
            {
                // CAN 2.0
                IdFormat.Standard => MessageFormat.CAN_Standard,
                IdFormat.Extended => MessageFormat.CAN_Extended,
                // CAN-FD
                IdFormat.StandardFd when bitRateSwitch != BitRateSwitch.On => MessageFormat.CAN_Standard_FD,
                IdFormat.StandardFd when bitRateSwitch == BitRateSwitch.On => MessageFormat.CAN_Standard_FD_BRS,
                IdFormat.ExtendedFd when bitRateSwitch != BitRateSwitch.On => MessageFormat.CAN_Extended_FD,
                IdFormat.ExtendedFd when bitRateSwitch == BitRateSwitch.On => MessageFormat.CAN_Extended_FD_BRS,
                _ => MessageFormat.Unknown
            };
        }

        /// <summary>
        /// Determine the CANoe-like <see cref="MessageFormat"/> from the given CAN flags.
        /// </summary>
        internal static MessageFormat GetMessageFormatFromFlags(CanFlags canFlags)
        {
            // The id format and the bit rate switch are both decoded from the same flags by
            // CANFrameConverter and then mapped together.
            var identifierFormat = CANFrameConverter.GetIdFormatFromFlags(canFlags);
            var bitRateSwitch = CANFrameConverter.GetBrsFromFlags(canFlags);
            return GetMessageFormat(identifierFormat, bitRateSwitch);
        }

        /// <summary>
        /// Implementation of the IFilterRules interface.
        /// Contains the predicate filter.
        /// </summary>
        public class FilterRules : IFilterRules
        {
            /// <summary>
            /// The frame predicate given at construction, exposed unchanged through
            /// FilterPredicate.
            /// </summary>
            private readonly Predicate<DeltaTimedFrame> predicate;

            public FilterRules(Predicate<DeltaTimedFrame> predicate)
            {
                this.predicate = predicate;
            }

            public Predicate<DeltaTimedFrame> FilterPredicate { get { return predicate; } }
        }

        /// <summary>
        /// A counter below basecycle never matches, and a counter equal to it always matches. Above
        /// it, the counter matches when its distance from basecycle is a multiple of cycleRep. For
        /// example, basecycle 2 and cycleRep 4 match counter 10, since 8 mod 4 is 0, but not
        /// counter 11. A cycleRep of 0 on that last path makes Math.DivRem throw
        /// DivideByZeroException.
        /// </summary>
        private static bool CheckCycleMatch(byte cycleCounter6Bit, int basecycle, int cycleRep)
        {
            if (cycleCounter6Bit < basecycle)
            {
                return false;
            }
            else if (basecycle == cycleCounter6Bit)
            {
                return true;
            }
            else
            {
                var remainder = 0;
                Math.DivRem((cycleCounter6Bit - basecycle), cycleRep, out remainder);
                return remainder == 0;
            }
        }
    }
}
