/*
 * Resolves icons for bus objects by name. GetMessageIconName and GetSignalIconName build a name
 * from bus type, message or signal flags, direction and frame status. GetIconByName then maps
 * names that have no icon of their own onto a shared icon and looks the result up in the common
 * managed resources, falling back to this assembly's resources. GetMessageIcon and GetSignalIcon
 * chain these two steps, and the constructor registers the instance under IResourceService.
 */
using System;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Properties;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services.ResourceService;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ResourceService
{
    using Data = torneTec.BusNavigator.BusNavigatorCommonTypes.Data;

    /// <summary>
    /// The ResourceService gives access to Resource files of the Framework.
    /// </summary>
    public class ResourceService : IResourceService
    {
        /// <summary>
        /// Registers the service <see cref="IResourceService"/> 
        /// </summary>
        public ResourceService()
        {
            var serviceProvider = new BusNavigatorServiceProvider();
            serviceProvider.TryAddService(this, typeof(IResourceService));
        }

        /// <summary>
        /// Gets the ResourceManager of the ResourceService
        /// </summary>
        private System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The shared resource manager is read on each access, not stored.
                return torneTec.Common.ManagedResources.Resource.ResourceManager;
            }
        }

        /// <summary>
        /// Returns an image by name.
        /// </summary>
        /// <param name="resourceName">Resource name.</param>
        public System.Drawing.Image GetIconByName(string resourceName)
        {
            // resourceName must be non-null. At most one alias is applied, never a chain:
            // "CANTXPduInstance" becomes "CANStaticTXFrameInstance", which is then looked up as
            // is. Names without an entry here pass through unchanged.
            if (resourceName.Equals("LINSecuredTXPduInstance"))
            {
                resourceName = "CANSecuredTXPduInstance";
            }
            else if (resourceName.Equals("LINSecuredRXPduInstance"))
            {
                resourceName = "CANSecuredRXPduInstance";
            }
            // CAN
            else if (resourceName.Equals("CANRXTXFrameInstance"))
            {
                // Names built for CAN frames without a static flag, such as "CANRXFrameInstance"
                // from direction RX alone, are redirected to their static counterparts.
                resourceName = "CANStaticRXTXFrameInstance";
            }
            else if (resourceName.Equals("CANTXFrameInstance") || resourceName.Equals("CANTXPduInstance"))
            {
                resourceName = "CANStaticTXFrameInstance";
            }
            else if (resourceName.Equals("CANRXFrameInstance") || resourceName.Equals("CANRXPduInstance"))
            {
                resourceName = "CANStaticRXFrameInstance";
            }
            // FlexRay
            else if (resourceName.Equals("FlexRayStaticTXFrameInstance"))
            {
                // FlexRay static frames share the CAN static frame icons.
                resourceName = "CANStaticTXFrameInstance";
            }
            else if (resourceName.Equals("FlexRayStaticRXFrameInstance"))
            {
                resourceName = "CANStaticRXFrameInstance";
            }
            else if (resourceName.Equals("FlexRayStaticRXTXFrameInstance"))
            {
                resourceName = "CANStaticRXTXFrameInstance";
            }
            // Error Frame
            else if (resourceName.Equals("CANStaticTXErrorFrameInstance"))
            {
                // Both error-frame names end up on the RX error-frame icon, whatever their
                // direction.
                resourceName = "CANStaticRXErrorFrameInstance";
            }
            else if (resourceName.Equals("CANRXErrorFrameInstance"))
            {
                resourceName = "CANStaticRXErrorFrameInstance";
            }
            // Status Frame
            else if (resourceName.Equals("CANRXStatusFrameInstance"))
            {
                resourceName = "CANStaticRXStatusFrameInstance";
            }
            // PDU Instance
            else if (resourceName.Equals("FlexRayStaticSubStartupTXPduInstance"))
            {
                // The FlexRay startup sub-PDU and the CAN sub-PDUs reuse the FlexRay sub-PDU
                // icons.
                resourceName = "FlexRayStaticSubTXPduInstance";
            }
            else if (resourceName.Equals("CANStaticSubTXPduInstance"))
            {
                resourceName = "FlexRayStaticSubTXPduInstance";
            }
            else if (resourceName.Equals("CANStaticSubRXPduInstance"))
            {
                resourceName = "FlexRayStaticSubRXPduInstance";
            }
            else if (resourceName.Equals("CANDynamicSubTXPduInstance"))
            {
                resourceName = "FlexRayDynamicSubTXPduInstance";
            }
            else if (resourceName.Equals("CANDynamicSubRXPduInstance"))
            {
                resourceName = "FlexRayDynamicSubRXPduInstance";
            }
            else if (resourceName.Equals("CANStaticRXPduInstance") || resourceName.Equals("LINStaticRXPduInstance"))
            {
                // Static LIN and CAN PDUs share the FlexRay static PDU icons.
                resourceName = "FlexRayStaticRXPduInstance";
            }
            else if (resourceName.Equals("CANStaticTXPduInstance") || resourceName.Equals("LINStaticTXPduInstance"))
            {
                resourceName = "FlexRayStaticTXPduInstance";
            }

            // The common resources are tried first; a null result falls back to this assembly's
            // Resources.
            object resourceObject = this.ResourceManager.GetObject(resourceName);
            if (resourceObject == null)
            {
                resourceObject = Resources.ResourceManager.GetObject(resourceName);
            }

            // A missing resource, or one that is not an Image, gives null.
            return resourceObject as System.Drawing.Image;
        }

        public System.Drawing.Image GetMessageIcon(MessageIconParams messageIconParams)
        {
            // The built name goes through GetIconByName, so its alias mapping applies here too.
            string messageTypeName = GetMessageIconName(messageIconParams);

            return this.GetIconByName(messageTypeName);
        }

        public System.Drawing.Image GetSignalIcon(SignalIconParams signalIconParams)
        {
            // Same path as message icons: build the signal name, then resolve it with alias
            // mapping.
            string messageTypeName = GetSignalIconName(signalIconParams);

            return this.GetIconByName(messageTypeName);
        }

        public string GetMessageIconName(torneTec.BusNavigator.BusNavigatorCommonTypes.Services.ResourceService.MessageIconParams messageIconParams)
        {
            string resultName = string.Empty;
            // Only CAN, LIN and Ethernet are handled; any other bus type throws
            // ArgumentOutOfRangeException.
            switch (messageIconParams.BusType)
            {
                case Data.BusType.CAN:
                    return GetCANMessageIconName(messageIconParams.CANMessageIconParams);
                case Data.BusType.LIN:
                    return GetLINMessageIconName(messageIconParams.LINMessageIconParams);
                case Data.BusType.Ethernet:
                    return GetETHMessageIconName(messageIconParams.ETHMessageIconParams);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private string GetCANMessageIconName(torneTec.BusNavigator.BusNavigatorCommonTypes.Services.ResourceService.CANMessageIconParams canMessageIconParams)
        {
            String resultName = "CAN";
            // Flags are appended in a fixed order, and Simple, MultiplexedInstances and
            // MultiplexedStatic each add "Static", so combining them repeats the word. Example:
            // Simple with direction TX and a plain frame type gives "CANStaticTXFrameInstance",
            // while Normal with RX and ErrorFrame gives
            // "CANExperimentalActiveRXErrorFrameInstance".
            if (canMessageIconParams.MessageType.HasFlag(MessageType.Multiplexed))
            {
                resultName += "Multiplexed";
            }

            if (canMessageIconParams.MessageType.HasFlag(MessageType.Normal))
            {
                resultName += "ExperimentalActive";
            }

            if (canMessageIconParams.MessageType.HasFlag(MessageType.Simple))
            {
                resultName += "Static";
            }

            if (canMessageIconParams.MessageType.HasFlag(MessageType.MultiplexedInstances))
            {
                resultName += "Static";
            }

            if (canMessageIconParams.MessageType.HasFlag(MessageType.MultiplexedStatic))
            {
                resultName += "Static";
            }

            // Direction values other than RX, TX and RXTX add nothing to the name.
            switch (canMessageIconParams.Direction)
            {
                case Data.Direction.RX:
                    resultName += "RX";
                    break;
                case Data.Direction.TX:
                    resultName += "TX";
                    break;
                case Data.Direction.RXTX:
                    resultName += "RXTX";
                    break;
            }


            // Only status and error frames get a marker; other frame types go straight to the
            // suffix.
            switch (canMessageIconParams.FrameType)
            {
                case Data.CANFrameType.StatusFrame:
                    resultName += "Status";
                    break;
                case Data.CANFrameType.ErrorFrame:
                    resultName += "Error";
                    break;
            }

            resultName += "FrameInstance";

            return resultName;
        }

        private string GetLINMessageIconName(torneTec.BusNavigator.BusNavigatorCommonTypes.Services.ResourceService.LINMessageIconParams linMessageIconParams)
        {
            String resultName = "LIN";

            // LIN frame types other than Frame and StatusPdu return just "LIN".
            switch (linMessageIconParams.LinFrameType)
            {
                case torneTec.BusNavigator.BusNavigatorCommonTypes.Data.LINFrameType.Frame:
                    // Unknown LIN types are named as unconditional, and unknown directions as RX.
                    switch (linMessageIconParams.LinType)
                    {
                        case Data.LINType.TYPE_UNCONDITIONAL:
                            resultName += "Unconditional";
                            break;
                        case Data.LINType.TYPE_EVENTTRIGGERED:
                            resultName += "EventTriggered";
                            break;
                        case Data.LINType.TYPE_SPORADIC:
                            resultName += "Sporadic";
                            break;
                        case Data.LINType.TYPE_DIAGNOSTIC:
                            resultName += "Diagnostic";
                            break;
                        default:
                            resultName += "Unconditional";
                            break;
                    }

                    switch (linMessageIconParams.Direction)
                    {
                        case Data.Direction.RX:
                            resultName += "RX";
                            break;
                        case Data.Direction.TX:
                            resultName += "TX";
                            break;
                        case Data.Direction.RXTX:
                            resultName += "RXTX";
                            break;
                        default:
                            resultName += "RX";
                            break;
                    }

                    // Unconditional frames end in "FrameInstance" and the other types in "Frame":
                    // sporadic TX gives "LINSporadicTXFrame", unconditional RX gives
                    // "LINUnconditionalRXFrameInstance".
                    switch (linMessageIconParams.LinType)
                    {
                        case Data.LINType.TYPE_UNCONDITIONAL:
                            resultName += "FrameInstance";
                            break;
                        case Data.LINType.TYPE_EVENTTRIGGERED:
                            resultName += "Frame";
                            break;
                        case Data.LINType.TYPE_SPORADIC:
                            resultName += "Frame";
                            break;
                        case Data.LINType.TYPE_DIAGNOSTIC:
                            resultName += "Frame";
                            break;
                        default:
                            resultName += "FrameInstance";
                            break;
                    }

                    // Any of the four error statuses discards the name built so far and yields
                    // "LINError"; OK and other statuses keep the name.
                    switch (linMessageIconParams.FrameStatus)
                    {
                        case Data.FrameStatus.OK:
                            break;
                        case Data.FrameStatus.ERR1:
                            resultName = "LINError";
                            break;
                        case Data.FrameStatus.ERR2:
                            resultName = "LINError";
                            break;
                        case Data.FrameStatus.ERR3:
                            resultName = "LINError";
                            break;
                        case Data.FrameStatus.ERR4:
                            resultName = "LINError";
                            break;
                    }

                    break;
                case torneTec.BusNavigator.BusNavigatorCommonTypes.Data.LINFrameType.StatusPdu:
                    {
                        // Completion and abort events give "LINStatus"; checksum, timing and
                        // not-OK events give "LINError"; any other event leaves "LIN".
                        switch (linMessageIconParams.EventId)
                        {
                            case Data.EventID.EventID_TransmissionCompleted:
                                resultName += "Status";
                                break;
                            case Data.EventID.EventID_ReceptionCompleted:
                                resultName += "Status";
                                break;
                            case Data.EventID.EventID_Aborted:
                                resultName += "Status";
                                break;
                            case Data.EventID.EventID_ChecksumError:
                                resultName += "Error";
                                break;
                            case Data.EventID.EventID_TimingError:
                                resultName += "Error";
                                break;
                            case Data.EventID.EventID_NotOk:
                                resultName += "Error";
                                break;
                        }
                    }
                    break;
            }

            return resultName;
        }

        private string GetETHMessageIconName(torneTec.BusNavigator.BusNavigatorCommonTypes.Services.ResourceService.ETHMessageIconParams ethMessageIconParams)
        {
            // Every Ethernet message gets the same icon name; the parameters are not read.
            return "Ethernet";
        }

        public string GetSignalIconName(torneTec.BusNavigator.BusNavigatorCommonTypes.Services.ResourceService.SignalIconParams signalIconParams)
        {
            string resultName = string.Empty;
            // Mode prefixes come first in a fixed order, then the direction and the
            // "SignalInstance" suffix. IsModeDependent with TX gives
            // "ModeDependentTXSignalInstance", while RXALONE or TXALONE with no mode flags gives
            // just "SignalInstance".
            if (signalIconParams.IsModeManager)
            {
                resultName += "ModeManager";
            }

            if (signalIconParams.IsModeDependent)
            {
                resultName += "ModeDependent";
            }

            switch (signalIconParams.Direction)
            {
                case Data.Direction.RX:
                    resultName += "RX";
                    break;
                case Data.Direction.TX:
                    resultName += "TX";
                    break;
                case Data.Direction.RXTX:
                    resultName += "RXTX";
                    break;
                case Data.Direction.RXALONE:
                    break;
                case Data.Direction.TXALONE:
                    break;
            }

            resultName += "SignalInstance";

            return resultName;
        }
    }
}
