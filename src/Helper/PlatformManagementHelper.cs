/*
 * Answers questions about the platforms of the active experiment: which platform owns a variable
 * description, which family a platform belongs to, whether it is online, measuring or grouped, and
 * which connection details and monitoring task ids apply. Most methods resolve their platform
 * afresh through ServiceProviderHelper, so nothing is cached between calls. Name-based checks look
 * the platform up and fall back to false, 0, Unsupported, Undefined or an empty string when it is
 * missing. Otherwise they delegate to IPlatformObject overloads that test ProvidedPlatformType or
 * read state and information values. GetSystemTypeByPlatformName and IsPlatformOnline combine
 * these family tests.
 */
using System;
using System.Linq;
using torneTec.BusNavigator.Business.Enums;
using torneTec.BusNavigator.Data.Model.Extensions;
using torneTec.BusNavigator.Data.Model.Features.Interfaces;
using torneTec.BusNavigator.Internal;
using torneTec.Common.BasicVarDesc;
using torneTec.Common.PlatformServices;
using torneTec.ControlDesk.VariablesManagementInterfaces;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformObjects.Common;
using MeasurementState = torneTec.PlatformManagement.Automation.MeasurementState;
using PlatformCalibrationState = torneTec.PlatformManagement.Automation.PlatformCalibrationState;
using SystemType = torneTec.BusNavigator.Business.Enums.SystemType;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;

internal static class PlatformManagementHelper
{
    public static string? GetDeviceName(string variableDescriptionName)
    {
        // Flattens every platform's variable descriptions into (platform, description) pairs and
        // returns the Id of the platform whose description name matches exactly, with ordinal and
        // case-sensitive comparison. It returns null when nothing matches, and SingleOrDefault
        // throws InvalidOperationException if more than one pair matches.
        return ServiceProviderHelper.GetService<IVariablesManagement>().ActiveExperiment.Platforms
            .Values
            .SelectMany(platform => platform.VariableDescriptions.Values,
                (platform, variableDescription) => new { platform, variableDescription })
            .Where(a => a.variableDescription.Name.Equals(variableDescriptionName))
            .Select(a => a.platform.Id)
            .SingleOrDefault();
    }

    public static string GetPlatformDisplayName(this string platformName)
    {
        // Extension on the raw platform name; the display text comes entirely from the registered
        // IPlatformNameProvider.
        return ServiceProviderHelper.GetService<IPlatformNameProvider>().GetPlatformDisplayName(platformName);
    }

    /// <summary>
    /// Delegates to VariableDescriptionHelper, unlike the string overload, which searches the
    /// platforms of the active experiment.
    /// </summary>
    public static string? GetDeviceName(IVDVariableDescription variableDescription) =>
        VariableDescriptionHelper.GetDeviceName(variableDescription);

    public static bool IsBusNavigatorCompatibleDevice(string platformName)
    {
        var platformObject = GetPlatformByName(platformName);
        // A name with no platform is reported as not compatible.
        return platformObject != null && IsBusNavigatorCompatibleDevice(platformObject);
    }

    public static bool IsPartOfPlatformGroup(string platformUniqueId)
    {
        // get the dependencies from dependency injection 
        var platformAccessService = ServiceProviderHelper.GetService<IExperimentPlatformAccess>();

        // get all available, supported platforms
        var availableSupportedPlatforms =
            platformAccessService?.GetPlatforms(ExperimentPlatformAccessScope.AvailableSupported);

        // loop through all available object and check if the platform is element of a platform group
        foreach (var platform in availableSupportedPlatforms ?? Enumerable.Empty<IPlatformObject>())
        {
            // in case there is a platform called PlatformId there is no platform group containing that platform
            if (platform.PoExperimentName.Equals(platformUniqueId, StringComparison.CurrentCultureIgnoreCase))
            {
                // The first platform whose own name matches decides the answer. A group matching
                // by its own name counts as part of a group and a plain platform does not, and no
                // later group is inspected even if it lists the id as a child.
                return platform is IPlatformGroup;
            }

            // Non-group platforms whose name differs cannot contain the id, so only groups have
            // their children searched, again with current-culture case-insensitive comparison.
            if (platform is not IPlatformGroup platformGroup) continue;
            // in case one of the children has the unique id
            if (platformGroup.GetChildren()!.Any(child =>
                    child.PoExperimentName.Equals(
                        platformUniqueId, StringComparison.CurrentCultureIgnoreCase)))
            {
                return true;
            }
        }

        return false;
    }

    public static bool IsScalexioPlatform(IPlatformObject platformObject)
    {
        // Only the exact Scalexio type qualifies here; the simulator, virtual ECU and cockpit
        // variants are accepted by IsScalexioBasedPlatform instead.
        return platformObject.ProvidedPlatformType == PfmPlatformType.Scalexio;
    }

    public static bool IsScalexioBasedPlatform(IPlatformObject? platformObject)
    {
        var status = false;

        var platformType = platformObject?.ProvidedPlatformType;

        // A null platform leaves platformType null, so the switch is skipped and the result stays
        // false.
        if (platformType != null)
        {
            switch (platformType)
            {
                // All five Scalexio variants count, e.g. ScalexioVirtualECUOnPC yields true while
                // SimulatorPro falls through the switch and stays false.
                case PfmPlatformType.Scalexio:
                case PfmPlatformType.ScalexioSimulator:
                case PfmPlatformType.ScalexioVirtualECU:
                case PfmPlatformType.ScalexioVirtualECUOnPC:
                case PfmPlatformType.ScalexioVirtualCockpit:
                    status = true;
                    break;
            }
        }

        return status;
    }

    public static bool IsScalexioBasedPlatform(string platformName)
    {
        var status = false;

        var platformObject = GetPlatformByName(platformName);
        if (platformObject != null)
        {
            status = IsScalexioBasedPlatform(platformObject);
        }

        return status;
    }

    public static bool IsSPBasedPlatform(string platformName)
    {
        var status = false;

        var platformObject = GetPlatformByName(platformName);
        // Only SimulatorPro counts; an unknown name gives false.
        if (platformObject != null && platformObject.ProvidedPlatformType == PfmPlatformType.SimulatorPro)
        {
            status = true;
        }

        return status;
    }

    /// <summary>
    /// The private object overloads of the LIN, DBC and Ethernet checks each match exactly one bus
    /// tools platform type; the public string overloads look the platform up first.
    /// </summary>
    private static bool IsLINBasedPlatform(IPlatformObject platformObject)
    {
        if (platformObject.ProvidedPlatformType == PfmPlatformType.BusTools4fiberopticLinEsy)
        {
            return true;
        }

        return false;
    }

    public static bool IsLINBasedPlatform(string platformName)
    {
        var platformObject = GetPlatformByName(platformName);
        return platformObject != null && IsLINBasedPlatform(platformObject);
    }

    private static bool IsDBCBasedPlatform(IPlatformObject platformObject)
    {
        return platformObject.ProvidedPlatformType == PfmPlatformType.BusTools4dbcEsy;
    }

    public static bool IsDBCBasedPlatform(string platformName)
    {
        var platformObject = GetPlatformByName(platformName);
        return platformObject != null && IsDBCBasedPlatform(platformObject);
    }

    private static bool IsEthernetBasedPlatform(IPlatformObject platformObject)
    {
        return platformObject.ProvidedPlatformType == PfmPlatformType.BusTools4ethernetEthEsy;
    }

    public static bool IsEthernetBasedPlatform(string platformName)
    {
        var platformObject = GetPlatformByName(platformName);
        return platformObject != null && IsEthernetBasedPlatform(platformObject);
    }

    /// <summary>
    /// Accepts the union of the families recognized elsewhere: the five Scalexio-based types,
    /// SimulatorPro, and the LIN, DBC and Ethernet bus tools types, nine in all. Null or any other
    /// type gives false.
    /// </summary>
    public static bool IsBusNavigatorCompatibleDevice(IPlatformObject? platformObject)
    {
        var status = false;

        if (platformObject?.ProvidedPlatformType != null)
        {
            switch (platformObject.ProvidedPlatformType)
            {
                case PfmPlatformType.SimulatorPro:
                case PfmPlatformType.BusTools4dbcEsy:
                case PfmPlatformType.BusTools4fiberopticLinEsy:
                case PfmPlatformType.Scalexio:
                case PfmPlatformType.ScalexioSimulator:
                case PfmPlatformType.ScalexioVirtualECU:
                case PfmPlatformType.ScalexioVirtualECUOnPC:
                case PfmPlatformType.ScalexioVirtualCockpit:
                case PfmPlatformType.BusTools4ethernetEthEsy:
                    status = true;
                    break;
            }
        }

        return status;
    }

    public static PfmPlatformType GetPlatformTypeByName(this string deviceName)
    {
        // get the provided platform type
        var platformObject = ServiceProviderHelper.GetService<IExperimentPlatformAccess>().GetPlatform(deviceName);
        // A missing platform maps to PfmPlatformType.Unsupported instead of null, so callers can
        // switch on the result directly.
        return platformObject?.ProvidedPlatformType ?? PfmPlatformType.Unsupported;
    }

    public static IPlatformObject? GetPlatformByName(string deviceName)
    {
        // Name-to-platform resolution used by most name-based checks; it returns null when the
        // experiment has no platform of that name.
        return ServiceProviderHelper.GetService<IExperimentPlatformAccess>().GetPlatform(deviceName);
    }

    public static bool IsPlatformOnline(string platformName)
    {
        var platformObject = GetPlatformByName(platformName);
        return platformObject != null && IsPlatformOnline(platformObject);
    }

    public static bool IsPlatformInPfmConnected(IPlatformObject platform)
    {
        // The platform is expected to implement IBasePlatform and to report a connection state,
        // because the stored object is unboxed straight to PfmConnectionState; a missing value or
        // another interface throws rather than returning false.
        var connectionStateValue = ((IBasePlatform)platform!).GetPlatformState(PlatformStates.ConnectionState);
        var connectionState = (PfmConnectionState)connectionStateValue!;

        return connectionState == PfmConnectionState.Connected;
    }

    public static bool IsPlatformInPfmOnline(IPlatformObject platform)
    {
        // Reads the calibration state, which is the online criterion for platforms other than the
        // bus tools ones; it has the same precondition as the connection check, so the state must
        // be present.
        var calibrationStateValue = ((IBasePlatform)platform).GetPlatformState(PlatformStates.CalibrationState);
        var calibrationState = (PlatformCalibrationState)calibrationStateValue!;

        return calibrationState == PlatformCalibrationState.Online;
    }

    public static bool IsPlatformInPfmMeasuring(IPlatformObject platform)
    {
        // True only while the measurement state is Running; any other MeasurementState value gives
        // false.
        var measurementStateValue = ((IBasePlatform)platform).GetPlatformState(PlatformStates.MeasurementState);
        var measurementState = (MeasurementState)measurementStateValue!;

        return measurementState == MeasurementState.Running;
    }

    public static bool IsPlatformMeasuring(IPlatformObject platform)
    {
        // Same reading and comparison as IsPlatformInPfmMeasuring.
        var measurementStateValue = ((IBasePlatform)platform).GetPlatformState(PlatformStates.MeasurementState);
        var measurementState = (MeasurementState)measurementStateValue!;

        return measurementState == MeasurementState.Running;
    }

    public static bool IsPlatformOnline(IPlatformObject platform)
    {
        // Bus tools platforms (DBC, LIN, Ethernet) count as online once connected, while Scalexio,
        // SimulatorPro and any other type must reach the calibration state Online. For example, a
        // connected DBC platform is online and its calibration state is never consulted.
        if (IsDBCBasedPlatform(platform) || IsLINBasedPlatform(platform) || IsEthernetBasedPlatform(platform))
        {
            if (IsPlatformInPfmConnected(platform))
            {
                return true;
            }
        }
        else
        {
            if (IsPlatformInPfmOnline(platform))
            {
                return true;
            }
        }

        return false;
    }

    public static SystemType GetSystemTypeByPlatformName(string platformName)
    {
        // Each check repeats the platform lookup. The tested families are disjoint, so the order
        // only affects how many lookups run. For example, a ScalexioSimulator name fails the three
        // bus tools checks and returns Scalexio on the fourth.
        if (IsDBCBasedPlatform(platformName))
        {
            return SystemType.DBC;
        }

        if (IsLINBasedPlatform(platformName))
        {
            return SystemType.LIN;
        }

        if (IsEthernetBasedPlatform(platformName))
        {
            return SystemType.Ethernet;
        }

        if (IsScalexioBasedPlatform(platformName))
        {
            return SystemType.Scalexio;
        }

        if (IsSPBasedPlatform(platformName))
        {
            return SystemType.SimulatorPro;
        }

        // Reached for unknown names and for types outside all five families.
        return SystemType.Undefined; // Unknown type
    }

    public static bool IsPlatformPartOfSyncGroup(IPlatformObject platformObject)
    {
        var result = false;

        // Only Scalexio-based platforms are considered; others, including SimulatorPro, report
        // false without querying the model.
        if (IsScalexioBasedPlatform(platformObject))
        {
            var model = ServiceProviderHelper.GetService<IExperimentPlatformAccess>();
            // Sync groups can only be queried when the platform access service also implements
            // ISimulationTimeGroupProvider; otherwise the result stays false.
            if (model is ISimulationTimeGroupProvider hardwareTimeSyncModel)
            {
                hardwareTimeSyncModel.GetSyncGroupByContainingPlatform(platformObject.PoExperimentName,
                    out var syncGroupPlatformId);
                // The method's return value is not used; membership is decided solely by whether
                // the out id was set to a non-null value.
                result = syncGroupPlatformId != null;
            }
        }

        return result;
    }

    public static int GetServiceId(string platformName)
    {
        // Looks up the variable description belonging to the platform id and returns its processor
        // index; a platform without one yields 0.
        if (VariableDescriptionHelper.TryGetVariableDescriptionForPlatformId(platformName,
                out IVDVariableDescription? vd))
        {
            return VariableDescriptionHelper.GetProcessorIndexForVariableDescription(vd);
        }

        return 0;
    }

    public static IPlatformObject? GetPlatformForVariableDescription(IVDVariableDescription variableDescription)
    {
        // Resolves the device name through VariableDescriptionHelper and then the platform by that
        // name.
        return GetPlatformByName(GetDeviceName(variableDescription));
    }

    public static bool NewSyncByPlatformSupported(IPlatformObject platform)
    {
        // Only SimulatorPro reports support; Scalexio-based and bus tools platforms return false.
        return platform.ProvidedPlatformType == PfmPlatformType.SimulatorPro;
    }

    public static bool IsNetConnection(string platformUniqueIdentifier)
    {
        var platformObject = GetPlatformByName(platformUniqueIdentifier);
        if (platformObject != null)
        {
            // Connection details are only readable from platforms implementing
            // IPlatformInformation; others and unknown names give false. The stored value is
            // unboxed directly to PfmInterfaceConnectionType.
            if (platformObject is IPlatformInformation platformInformation)
            {
                return (PfmInterfaceConnectionType)platformInformation.GetPlatformInformation(
                           PlatformInformation.InterfaceConnectionType)! == PfmInterfaceConnectionType.NetConnection;
            }
        }

        return false;
    }

    public static string GetAssignedBoardName(string platformUniqueIdentifier)
    {
        var platformObject = GetPlatformByName(platformUniqueIdentifier);
        if (platformObject != null)
        {
            if (platformObject is IPlatformInformation platformInformation)
            {
                // Returns the stored board name cast to string; unknown names and platforms
                // without IPlatformInformation give an empty string.
                return (string)platformInformation.GetPlatformInformation(PlatformInformation.AssignedBoardName)!;
            }
        }

        return string.Empty;
    }

    public static bool IsPartOfScalexioBasedPlatform(string platformUniqueId)
    {
        // Same answer as IsScalexioBasedPlatform: true for any of the five Scalexio variants and
        // false for unknown ids.
        return IsScalexioBasedPlatform(platformUniqueId);
    }

    public static string GetScalexioIpAddress(string platformUniqueId)
    {
        var platformObject = GetPlatformByName(platformUniqueId);
        if (platformObject != null)
        {
            if (platformObject is IPlatformInformation platformInformation)
            {
                // Reads PlatformInformation.NetworkAddress; no platform type is checked here, only
                // the IPlatformInformation interface.
                return (string)platformInformation.GetPlatformInformation(PlatformInformation.NetworkAddress)!;
            }
        }

        return string.Empty;
    }

    public static uint GetMonitoringTaskId(IPlatformObject platform, Data.Model.Bus.Enums.BusType busType)
    {
        // The id depends on the bus type and on whether the platform type is exactly Scalexio. CAN
        // gives 63 or 31, FlexRay gives 62 or 30, and LIN, Ethernet or any other bus gives 0. A
        // ScalexioSimulator on CAN therefore gets 31, because only PfmPlatformType.Scalexio
        // selects the higher value.
        switch (busType)
        {
            case Data.Model.Bus.Enums.BusType.Can:
                if (platform.ProvidedPlatformType == PfmPlatformType.Scalexio)
                {
                    return 63;
                }

                return 31;
            case Data.Model.Bus.Enums.BusType.FlexRay:
                if (platform.ProvidedPlatformType == PfmPlatformType.Scalexio)
                {
                    return 62;
                }

                return 30;
            case Data.Model.Bus.Enums.BusType.Lin:
            case Data.Model.Bus.Enums.BusType.Ethernet:
            default:
                return 0;
        }
    }

    public static bool IsHardwareTimeAvailable(IMonitoringConfigurationProvider info)
    {
        var isHardwareTimeAvailable = false;
        // Walks from the monitored bus object up to its bus configuration; without one the result
        // stays false.
        var busConfiguration = info.GetBusObject().GetParent<IBusConfiguration>();

        if (busConfiguration != null)
        {
            // Hardware time is available if either module reports a high enough version. The CAN
            // check needs at least 4.3, comparing major and then minor, so 4.2 fails while 4.3 and
            // 5.0 pass. A failed call leaves the flag untouched.
            bool result1 = busConfiguration.GetRTICANMMVersion(out var major1, out var minor1, out _,
                out _);
            var resultVersion1 = new Version(major1, minor1);
            if (result1 && resultVersion1 >= new Version(4, 3))
            {
                isHardwareTimeAvailable = true;
            }

            // The LIN version is checked independently and can set the flag even when the CAN
            // check failed, e.g. CAN 4.2 with LIN 2.6 still yields true.
            bool result2 = busConfiguration.GetRTILINMMVersion(out var major2, out var minor2, out _,
                out _);
            var resultVersion2 = new Version(major2, minor2);
            if (result2 && resultVersion2 >= new Version(2, 6))
            {
                isHardwareTimeAvailable = true;
            }
        }

        return isHardwareTimeAvailable;
    }
}
