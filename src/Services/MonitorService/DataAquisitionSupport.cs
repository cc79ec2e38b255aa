/*
 * Builds the connection description a bus monitor uses to reach one platform's data. It picks a
 * CAN, LIN or Ethernet API identifier, or a DTA identifier, from the platform type and bus type.
 * The constructor stores the platform, the monitoring configuration provider, the platform type
 * and the bus type, and also takes a reference clock from the platform's internal interfaces.
 * Reading ConnectionIdentifer dispatches to static factories. Simulator-local platforms use device
 * connect properties, FormiloRemote platforms use the bus object and assigned processing units,
 * and HardwareIO platforms use capture variables built from the monitoring configs. The
 * measurement-start times come from the stored clock.
 */
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.MonitorService
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
    using torneTec.BusNavigator.DataFlow.BusInterface;
    using torneTec.BusNavigator.DataFlow.Data.Common;
    using torneTec.BusNavigator.DataFlow.PlatformManagement;
    using torneTec.BusNavigator.DataFlow.Synchronization;
    using torneTec.BusNavigator.Data.Model;
    using torneTec.BusNavigator.Data.Model.Extensions;
    using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;
    using torneTec.BusNavigator.Internal;
    using torneTec.Common.BasicVarDesc;
    using torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib;
    using torneTec.InterfaceDefinitions.PlatformManagement;

    /// <summary>
    /// Class provides data aquisition support.
    /// </summary>
    public class DataAquisitionSupport : IDataAquisitionSupport
    {
        /// <summary>
        /// The platform.
        /// </summary>
        private readonly IPlatformObject platform;

        /// <summary>
        /// BusType of data.
        /// </summary>
        private BusType bustype;

        /// <summary>
        /// ConnectionIdentifier CAN or LIN or DTA(Dynamic Traffic Analyzer).
        /// </summary>
        private ConnectionIdentifier connectionIdentifier;

        /// <summary>
        /// Monitoring data.
        /// </summary>
        private IMonitoringConfigurationProvider monitoringConfigurationProvider;

        /// <summary>
        /// DeviceInterfacesLib reference clock.
        /// </summary>
        private IReferenceClock referenceClock;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataAquisitionSupport" /> class.
        /// </summary>
        /// <param name="platform"> The ECU Platform. </param>
        /// <param name="info">The monitoring data.</param>
        /// <param name="platformType">The platform type.</param>
        /// <param name="busType">The bus type.</param>
        public DataAquisitionSupport(IPlatformObject platform, IMonitoringConfigurationProvider info, PlatformType platformType, BusType busType)
        {
            this.platform = platform;
            this.PlatformType = platformType;
            this.monitoringConfigurationProvider = info;
            this.bustype = busType;

            // The as-cast yields null when the internal interfaces do not implement
            // IReferenceClock. MeasurementStartHostTime and MeasurementStartTargetTime dereference
            // this field without a check, so they need a platform whose internal interfaces
            // implement it.
            this.referenceClock = platform.PoInternalInterfaces as IReferenceClock;
        }

        /// <summary>
        /// Gets the connection identifier CAN or LIN or DTA(Dynamic Traffic Analyzer).
        /// </summary>
        public ConnectionIdentifier ConnectionIdentifer
        {
            get
            {
                // The update rate is wrapped in a delegate rather than read here, so whoever calls
                // it later gets the provider's rate at that moment, not the rate when the
                // identifier was built.
                var parameters = new ConnectionIdentifierParams(() => this.monitoringConfigurationProvider.MonitoringConfig.UpdateRate);

                // The identifier is rebuilt on every read that hits a case. A platform or bus
                // combination with no case leaves the field untouched, so the getter returns the
                // identifier from an earlier read, or null on the first read.
                switch (this.PlatformType)
                {
                    case PlatformType.SimulatorLocal:

                        // There is no default branch, so a bus type other than CAN, LIN or ETH
                        // falls through without assigning anything.
                        switch (this.bustype)
                        {
                            case BusType.CAN:
                                this.connectionIdentifier = new ConnectionIdentifier(CreateCanApiMonitoringConnectionIdentifier(this.platform), parameters);
                                break;

                            case BusType.LIN:
                                this.connectionIdentifier = new ConnectionIdentifier(CreateLinApiMonitoringConnectionIdentifier(this.platform), parameters);
                                break;

                            case BusType.ETH:
                                this.connectionIdentifier = new ConnectionIdentifier(CreateEthApiMonitoringConnectionIdentifier(this.platform), parameters);
                                break;
                        }

                        break;

                    case PlatformType.FormiloRemote:
                        switch (this.bustype)
                        {
                            // Ethernet on FormiloRemote builds nothing, so the previously stored
                            // identifier, if any, is what the getter returns.
                            case BusType.ETH:
                                break;

                            case BusType.CAN:
                                this.connectionIdentifier = new ConnectionIdentifier(CreateCanApiMonitoringConnectionIdentifierForBusManager(this.platform, this.monitoringConfigurationProvider), parameters);
                                break;

                            case BusType.LIN:
                                this.connectionIdentifier = new ConnectionIdentifier(CreateLinApiMonitoringConnectionIdentifierForBusManager(this.platform, this.monitoringConfigurationProvider), parameters);
                                break;
                        }

                        break;

                    case PlatformType.HardwareIO:
                        // The bus type is passed on here so the DTA builder can decide whether to
                        // collect capture variables. That builder returns null for a platform
                        // without IPlatformInformation, and the wrapper then receives null.
                        this.connectionIdentifier = new ConnectionIdentifier(CreateDtaConnectionIdentifier(this.platform, this.monitoringConfigurationProvider, this.bustype), parameters);
                        break;
                }

                // Returns the field rather than a local, so the last built value stays in the
                // instance between reads.
                return this.connectionIdentifier;
            }
        }

        /// <summary>
        /// Gets the MeasurementStart HostTime.
        /// </summary>
        public long MeasurementStartHostTime
        {
            // This is the host-side PC time at measurement start, taken from the reference clock
            // cached in the constructor.
            get { return this.referenceClock.MeasurementOffsetPCTime; }
        }

        /// <summary>
        /// Gets the MeasurementStart Hardware Time.
        /// </summary>
        public long MeasurementStartTargetTime
        {
            // This is the target-side counterpart of MeasurementStartHostTime, from the same
            // cached clock.
            get { return this.referenceClock.MeasurementOffsetTargetTime; }
        }

        /// <summary>
        /// Gets the platform display name.
        /// </summary>
        public string PlatformDisplayName
        {
            get
            {
                return this.platform.PoExperimentName;
            }
        }

        /// <summary>
        ///Gets the PlatformType.
        /// </summary>
        public PlatformType PlatformType { get; private set; }

        /// <summary>
        /// Gets synchronization support.
        /// </summary>
        public ISynchronizationSupport SyncSupport
        {
            // A new SynchronizationSupport is created on every read, so callers that need one
            // instance must keep their own reference.
            get { return new SynchronizationSupport(this.platform, this.monitoringConfigurationProvider); }
        }

        /// <summary>
        /// Creates the can API connection identifier.
        /// </summary>
        /// <param name="platform">The platform.</param>
        /// <returns>The connection identifier.</returns>
        private static IConnectionIdentifier CreateCanApiMonitoringConnectionIdentifier(IPlatformObject platform)
        {
            // The connect settings are read by fixed property keys from the platform's internal
            // interfaces, not from the monitoring configuration.
            var device = platform.PoInternalInterfaces as IDeviceProperties;
            if (device != null)
            {
                var vendorName = device.GetPropertyValue<string>("CANInterface_VendorName__ForConnect");
                var interfaceName = device.GetPropertyValue<string>("CANInterface_InterfaceName__ForConnect");
                var channelIdentifier = device.GetPropertyValue<string>("CANInterface_ChannelIdentifier__ForConnect");
                // For the interface named Virtual, the serial number property is not read at all
                // and an empty string is passed on instead.
                var interfaceSerialNumber = interfaceName.Equals("Virtual") ? string.Empty : device.GetPropertyValue<string>("CANInterface_InterfaceSerialNumber__ForConnect");
                var isCanFd = device.GetPropertyValue<bool>("CANSettings_FD__ForConnect");

                return new CANAPIConnectionIdentifier(vendorName, interfaceName, channelIdentifier, interfaceSerialNumber, isCanFd);
            }
            else
            {
                // Thrown whenever the internal interfaces do not provide IDeviceProperties, even
                // if the platform argument itself is not null.
                throw new ArgumentNullException(nameof(platform));
            }
        }

        /// <summary>
        /// Gets the device information.
        /// </summary>
        /// <param name="platform">The platform.</param>
        /// <param name="configurationProvider">The configuration provider.</param>
        /// <returns>Tuple of Device information.</returns>
        private static(string serialNo, string vendorName, string interfaceName, string channelId, string ipAddress) GetDeviceInformation(IPlatformObject platform, IMonitoringConfigurationProvider configurationProvider)
        {
            // The bus object is the anchor for both the processor lookup and the controller lookup
            // below, so nothing can be derived without it.
            var busObject = configurationProvider.GetBusObject();

            if (busObject is null)
            {
                // The exception message is the parameter name, not a description.
                throw new ArgumentException(nameof(configurationProvider));
            }

            // The defaults stay in the tuple when the lookups below find nothing. Only the vendor
            // name starts with a fixed value.
            var serialNo = string.Empty;
            var vendorName = "torneTec";
            var interfaceName = string.Empty;
            var channelId = string.Empty;
            var ip = string.Empty;

            var info = platform as IPlatformInformation;
            // The serial number is filled in only when the platform offers it; otherwise it stays
            // empty.
            if (info != null && info.HasPlatformInformation(PlatformInformation.SerialNumber))
            {
                serialNo = Convert.ToString(info.GetPlatformInformation(PlatformInformation.SerialNumber));
            }

            // The processor that owns the bus object supplies the platform display name. That
            // platform's member application name, appName, is used to match processing units and
            // to prefix the channel id.
            var platformObject = PlatformManagementHelper.GetPlatformByName(busObject.GetParent<torneTec.BusNavigator.Data.Model.Configuration.Interfaces.IProcessor>().PlatformDisplayName);

            var appName = VariableDescriptionHelper.GetMemberApplicationNameForPlatform(platformObject);

            var platformAssignment = platform as torneTec.InterfaceDefinitions.PlatformManagement.Assignment.IPlatformAssignment2;
            // Interface name and IP address are filled in only when the platform is assigned to
            // one that owns processing units.
            if (platformAssignment?.AssignedPlatform is IProcessingUnitOwningPlatform processingUnitOwningPlatform)
            {
                // Takes the first processing unit with an application part whose name starts with
                // appName, ignoring case under the current culture. With no match, interface name
                // and IP stay empty.
                var processingUnit = processingUnitOwningPlatform.ProcessingUnits.FirstOrDefault(c => c.ApplicationParts.Any(a => a.Name.StartsWith(appName, StringComparison.CurrentCultureIgnoreCase)));
                if (processingUnit is not null)
                {
                    ip = processingUnit.IPAddress;
                    var platformType = processingUnit.RegisterInfo.PlatformType;
                    // Only the two listed register types are turned into display names; any other
                    // type string is used unchanged.
                    switch (platformType)
                    {
                        case "DS1403":
                            platformType = "MABX III";
                            break;
                        case "DS1203":
                            platformType = "MLBX II";
                            break;
                        default:
                            break;
                    }

                    // For example, a DS1403 unit yields the MABX III label followed by the unit's
                    // IP address in parentheses.
                    interfaceName = $"{platformType} (IP:{processingUnit.IPAddress})";
                }
            }

            // Without a controller above the bus object, the channel id stays empty.
            var controller = busObject.GetParent<torneTec.BusNavigator.Data.Model.Bus.Interfaces.IController>();
            if (controller is not null)
            {
                // On VEOS LE platforms, a BmController that was not updated from a mapping file
                // takes its channel from the communication matrices instead of the controller
                // name.
                if (platform.ProvidedPlatformType == PfmPlatformType.TORNETEC_PLATFORMTYPE_VEOS_LE && controller is torneTec.BusNavigator.BusConfigurationDocument.BusManager.Common.BmController BmController && !BmController.WasUpdatedFromMappingFile)
                {
                    // Flattens the channels of all network nodes across all communication
                    // matrices, groups them by name and takes the first name. First throws
                    // InvalidOperationException when there are no channels.
                    channelId = $"{appName}.{controller.CommunicationMatrices.SelectMany(r => r.NetworkNodes, (r, t) => new { r, t }).SelectMany(a => a.t.Channels, (a, x) => x).GroupBy(c => c.Name).Select(c => c.Key).First()}";
                }
                else
                {
                    // For example, appName App1 and controller CAN1 give App1.CAN1.
                    channelId = $"{appName}.{controller.Name}";
                }
            }

            return (serialNo, vendorName, interfaceName, channelId, ip);
        }

        /// <summary>
        /// Creates the connectionIdentifier for CanApi from IECU.
        /// </summary>
        /// <param name="platform">The platform object.</param>
        /// <param name="configurationProvider">The configuration provider.</param>
        /// <returns>Connection IDentifier.</returns>
        private static IConnectionIdentifier CreateCanApiMonitoringConnectionIdentifierForBusManager(IPlatformObject platform, IMonitoringConfigurationProvider configurationProvider)
        {
            // All identity fields come from the shared device lookup, which throws
            // ArgumentException when the provider has no bus object.
            var data = GetDeviceInformation(platform, configurationProvider);

            // The CAN FD flag is always false on this path, because bool's default is false.
            bool isCanFd = default;
            return new CANAPIConnectionIdentifier(data.vendorName, data.interfaceName, data.channelId, data.serialNo, isCanFd)
            {
                IpAddress = data.ipAddress,
            };
        }

        /// <summary>
        /// Creates the connectionIdentifier for LinApi from IECU.
        /// </summary>
        /// <param name="platform">The ecu platform object.</param>
        /// <param name="configurationProvider">The configuration provider.</param>
        /// <returns>Connection IDentifier.</returns>
        private static LINAPIConnectionIdentifier CreateLinApiMonitoringConnectionIdentifierForBusManager(IPlatformObject platform, IMonitoringConfigurationProvider configurationProvider)
        {
            var data = GetDeviceInformation(platform, configurationProvider);

            // The LIN constructor takes serial number, channel, vendor and interface, which is a
            // different argument order from the CAN identifier.
            return new LINAPIConnectionIdentifier(data.serialNo, data.channelId, data.vendorName, data.interfaceName)
            {
                IpAddress = data.ipAddress,
            };
        }

        /// <summary>
        /// Create EthApi ConnectionIdentifier.
        /// </summary>
        /// <param name="platformObject"> Platform object to get device properties.</param>
        /// <returns>Eth api connection identifier.</returns>
        private static ETHAPIConnectionIdentifier CreateEthApiMonitoringConnectionIdentifier(IPlatformObject platformObject)
        {
            // Ethernet identity comes from the platform's selected hardware interfaces rather than
            // from device properties.
            if (platformObject is torneTec.InterfaceDefinitions.CDNGPlatformManagement.HardwareInterface.IHardwareInterfaceProvider platformProvider)
            {
                var hardwareInterfaces = platformProvider.SelectedInterfaces;
                // Exactly one selected interface is required. Zero, several or a null list all
                // reach the exception below.
                if (hardwareInterfaces != null && hardwareInterfaces.Count == 1)
                {
                    var selectedInterface = hardwareInterfaces[0];
                    // A null entry in the one-element list returns null instead of throwing.
                    return selectedInterface is null ? null : new ETHAPIConnectionIdentifier(selectedInterface.SerialNumber, selectedInterface.Identifier, selectedInterface.VendorName, selectedInterface.InterfaceName);
                }
            }

            // Thrown for a platform that is not a hardware interface provider, or that does not
            // have exactly one selected interface.
            throw new ArgumentNullException(nameof(platformObject));
        }

        /// <summary>
        /// Create raw capture variable from variable path.
        /// </summary>
        /// <param name="path">The variable path.</param>
        /// <returns>New DTA capture variable object.</returns>
        private static DTAConnectionIdentifier.CaptureVariable CreateCaptureVariable(string path)
        {
            // Address, offset and address mode are each resolved separately for the same path.
            var address = VariableDescriptionHelper.GetAddressForVariable(path);
            var offset = VariableDescriptionHelper.GetAddressOffsetForVariable(path);
            var addressMode = VariableDescriptionHelper.GetAddressModeForVariable(path);
            // The address mode is needed to map the variable's data type to the capture data type.
            var dataType = VariableDescriptionHelper.GetDataTypeForVariable(path).ToVariableDataType(addressMode);

            var capture = new DTAConnectionIdentifier.CaptureVariable(address, offset, dataType, path);

            return capture;
        }

        /// <summary>
        /// Creates the capture variable unit.
        /// </summary>
        /// <param name="monitoringConfig">The monitoring configig.</param>
        /// <returns>Returns capture variable unit.</returns>
        private static List<DTAConnectionIdentifier.CaptureVariablesUnit> CreateCaptureVariablesUnit(IMonitoringConfiguration monitoringConfig)
        {
            // Produces one unit per monitoring config, in the same order as the configs.
            var monitoringVariableList = new List<DTAConnectionIdentifier.CaptureVariablesUnit>();

            foreach (var config in monitoringConfig.MonitoringConfigs)
            {
                var idCapture = CreateCaptureVariable(config.IdDescriptor);
                var serviceCapture = CreateCaptureVariable(config.ServiceDescriptor);
                // Select is deferred, so the payload capture variables are created only when the
                // unit's consumer enumerates them, and again on each enumeration.
                var dataCaptures = config.PayloadDescriptors.Select(CreateCaptureVariable);
                // The timestamp capture is optional and is null when the config has no timestamp
                // descriptor.
                var timeStampCapture = config.TimeStampDescriptor != null ? CreateCaptureVariable(config.TimeStampDescriptor) : null;
                // Current-time and reset-time captures are found relative to the ID descriptor and
                // may be null when those root variables do not exist.
                var currentTimeCapture = CreateCurrentTimeCaptureVariable(config.IdDescriptor);
                var sumOfResetTimeCapture = CreateSumOfResetTimeCaptureVariable(config.IdDescriptor);

                var applicationName = VariableDescriptionHelper.GetMemberApplicationName(config.IdDescriptor);
                var processorIndex = VariableDescriptionHelper.GetProcessorIndexForDta(config.IdDescriptor);

                // This is also deferred: each controller's timestamp capture is built from its
                // enable path when the sequence is enumerated.
                var controllerInfos = config.ControllerInfos.Select(a =>
                {
                    var ecuCapture = CreateMonitoringTimeCapture(a.ControllerEnablePath);
                    return new ControllerInfo(a.ControllerId, a.ControllerEnablePath, ecuCapture);
                });

                // The time scaling factor is derived from the platform that owns the ID
                // descriptor's variable.
                var factor = CalculateFactor(config.IdDescriptor);
                var info = new ProcessorInfo(processorIndex, applicationName, controllerInfos, currentTimeCapture, sumOfResetTimeCapture, false, factor);

                var unit = new DTAConnectionIdentifier.CaptureVariablesUnit(idCapture, serviceCapture, dataCaptures, info, timeStampCapture);
                monitoringVariableList.Add(unit);
            }

            return monitoringVariableList;
        }

        /// <summary>
        /// Calculates time factor to scale of time variables.
        /// </summary>
        /// <param name="descriptorId">Descriptor identifier.</param>
        /// <returns>Factor to be applied for time variable.</returns>
        private static double CalculateFactor(string descriptorId)
        {
            // The descriptor is resolved to its variable description and then to the platform that
            // owns it.
            var variableDescription = VariableDescriptionHelper.GetVariableDescription(descriptorId);
            var platform = PlatformManagementHelper.GetPlatformForVariableDescription(variableDescription);

            var syncGroupMember = platform as IPlatformSyncGroupMember;
            var referenceClock = platform as IReferenceClock;
            // Scaling applies only to a platform that has a reference clock and is a non-master
            // member of a sync group. All other platforms get 1.
            if (referenceClock != null && syncGroupMember != null && syncGroupMember.SyncGroupMember && !syncGroupMember.SyncGroupMaster)
            {
                // The sync group's reference clock supplies the master tick meaning; if it is not
                // an IReferenceClock, the factor is 1.
                var syncReferenceClock = syncGroupMember.getReferenceClock() as IReferenceClock;
                if (syncReferenceClock is not null)
                {
                    var syncMaster = syncReferenceClock.MicroTickMeaning;
                    var current = referenceClock.MicroTickMeaning;

                    // Tick meanings that are equal within double.Epsilon give exactly 1.0, so
                    // floating-point noise cannot make the factor deviate from 1.
                    if (Math.Abs(syncMaster - current) < double.Epsilon)
                    {
                        return 1.0;
                    }

                    // For example, a current tick meaning of 2.0 against a master tick meaning of
                    // 1.0 gives a factor of 2.0.
                    return (current / syncMaster);
                }
            }

            return 1;
        }

        /// <summary>
        /// Creates the capture variable.
        /// </summary>
        /// <param name="descriptorId">The additional parameters for monitoring.</param>
        /// <returns>The Capture variable for current time.</returns>
        private static DTAConnectionIdentifier.CaptureVariable CreateCurrentTimeCaptureVariable(string descriptorId)
        {
            // Looks up the root variable named currentTime for the descriptor. A missing variable
            // gives a null path and a null capture, not an exception.
            var path = VariableDescriptionHelper.GetRootVariable("currentTime", descriptorId);

            return path != null ? CreateCaptureVariable(path) : null;
        }

        /// <summary>
        /// Creates the capture variable.
        /// </summary>
        /// <param name="descriptorId">The additional parameters for monitoring.</param>
        /// <returns>The Capture variable for current reset time.</returns>
        private static DTAConnectionIdentifier.CaptureVariable CreateSumOfResetTimeCaptureVariable(string descriptorId)
        {
            // The same lookup as for current time, using the root variable named sumOfResetTime.
            var path = VariableDescriptionHelper.GetRootVariable("sumOfResetTime", descriptorId);
            return path != null ? CreateCaptureVariable(path) : null;
        }

        /// <summary>
        /// Creates the DTA connection identifier.
        /// </summary>
        /// <param name="platform">The platform.</param>
        /// <param name="info">The monitoring configuration provider.</param>
        /// <param name="busType">Protocol type CAN/LIN.</param>
        /// <returns>The connection identifier.</returns>
        private static DTAConnectionIdentifier CreateDtaConnectionIdentifier(IPlatformObject platform, IMonitoringConfigurationProvider info, BusType busType)
        {
            // The defaults remain for Ethernet and unknown bus types: task id 0 and an empty
            // capture list.
            var taskId = 0;
            var monitoringList = new List<DTAConnectionIdentifier.CaptureVariablesUnit>();
            if (platform is IPlatformInformation)
            {
                var platformInfo = GetPlatformInfo(platform, info);

                // These are direct casts, so the internal interfaces must be a _Device whose
                // variable description is an IVDVariableDescription; otherwise an
                // InvalidCastException is thrown.
                var storageFolder = ProjectExperimentHelper.GetStoragedFile((IVDVariableDescription)((_Device)platform.PoInternalInterfaces).VariableDescription);

                switch (busType)
                {
                    case BusType.CAN:
                    case BusType.LIN:
                        // The task id comes from the first monitoring config only. First throws
                        // InvalidOperationException when there are no configs.
                        taskId = info.MonitoringConfig.MonitoringConfigs.First().TaskId;
                        monitoringList = CreateCaptureVariablesUnit(info.MonitoringConfig);
                        break;
                    // Ethernet gets a DTA identifier with no capture variables and task id 0.
                    case BusType.ETH:
                        break;
                    default:
                        break;
                }

                // The time-sync flag is passed as a delegate, so it is read from the adapter's
                // provider whenever the identifier asks for it.
                return new DTAConnectionIdentifier(platformInfo, storageFolder, taskId, 0.0, monitoringList, busType, () => Systems.Adapter.Instance.TimeSynchronizationProvider.EnableTimeSyncMonitoring);
            }

            // Only platforms that implement IPlatformInformation get a DTA identifier.
            return null;
        }

        /// <summary>
        /// Creates the connectionIdentifier for LIN from IECU.
        /// </summary>
        /// <param name="platform">Platfrom object.</param>
        /// <returns>The connection identifier.</returns>
        private static LINAPIConnectionIdentifier CreateLinApiMonitoringConnectionIdentifier(IPlatformObject platform)
        {
            // This mirrors the CAN factory but reads properties under LIN-prefixed keys.
            var device = platform.PoInternalInterfaces as IDeviceProperties;
            if (device != null)
            {
                var vendorName = device.GetPropertyValue<string>("LINInterface_VendorName__ForConnect");
                var interfaceName = device.GetPropertyValue<string>("LINInterface_InterfaceName__ForConnect");
                var channelIdentifier = device.GetPropertyValue<string>("LINInterface_ChannelIdentifier__ForConnect");
                // For the interface named Virtual, the serial number is the string 0 rather than
                // the empty string used for CAN. The != comparison also tolerates a null interface
                // name.
                var interfaceSerialNumber = interfaceName != "Virtual" ? device.GetPropertyValue<string>("LINInterface_InterfaceSerialNumber__ForConnect") : "0";

                return new LINAPIConnectionIdentifier(interfaceSerialNumber, channelIdentifier, vendorName, interfaceName);
            }
            else
            {
                throw new ArgumentNullException(nameof(platform));
            }
        }

        /// <summary>
        /// Create capture variable based on controller's enable path.
        /// </summary>
        /// <param name="controllerEnablePath">Path to IECU monitoring get path</param>
        /// <returns>The Capture variable for monitoring time.</returns>
        private static DTAConnectionIdentifier.CaptureVariable CreateMonitoringTimeCapture(string controllerEnablePath)
        {
            // Every occurrence of Monitoring_Enable in the path is replaced, so the timestamp
            // variable must sit beside the enable variable under the same path.
            return CreateCaptureVariable(controllerEnablePath.Replace("Monitoring_Enable", "Monitoring_TimeStamp"));
        }

        /// <summary>
        /// Gets first ecu information.
        /// </summary>
        /// <param name="platform">The platform.</param>
        /// <param name="info">The monitoring configuration provider.</param>
        /// <returns>The platform information.</returns>
        private static DTAConnectionIdentifier.PlatformInfo GetPlatformInfo(IPlatformObject platform, IMonitoringConfigurationProvider info)
        {
            DTAConnectionIdentifier.PlatformInfo platformInfo = null;
            var platformInfoObject = platform as IPlatformInformation;
            if (platformInfoObject != null)
            {
                // The direct cast to string throws InvalidCastException if the platform returns a
                // non-string ECU id.
                var ecuId = (string)platformInfoObject.GetPlatformInformation(PlatformInformation.ECUID);
                // Platforms recognised as SCALEXIO-based are typed SCALEXIO; every other platform
                // is typed VEOS.
                var platformTypeValue = PlatformManagementHelper.IsScalexioBasedPlatform(platform) ? DTAConnectionIdentifier.PlatformType.SCALEXIO : DTAConnectionIdentifier.PlatformType.VEOS;
                // Hardware time is claimed only when the platform passes the SCALEXIO platform
                // check and the monitoring configuration reports hardware time available.
                var hardwareTimeAvail = PlatformManagementHelper.IsScalexioPlatform(platform) && PlatformManagementHelper.IsHardwareTimeAvailable(info);
                var isEcuSyncGroupMember = PlatformManagementHelper.IsPlatformPartOfSyncGroup(platform);

                platformInfo = new DTAConnectionIdentifier.PlatformInfo(platformTypeValue, isEcuSyncGroupMember, ecuId, hardwareTimeAvail);
            }

            // Null when the platform lacks IPlatformInformation. The DTA builder checks that
            // interface before calling, so it always receives a value here.
            return platformInfo;
        }
    }
}
