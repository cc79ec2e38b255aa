/*
 * Answers platform questions about a variable path that includes its platform. It resolves the
 * platform's unique id through VariableDescriptionHelper and then queries PlatformManagementHelper
 * with that id.
 */
using torneTec.ControlDesk.VariablesManagementInterfaces.Model;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.BusNavigator.Internal;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers;
public class PlatformHelper : IMultiPlatformHelper
{
    /// <summary>
    /// Returns the board assigned to the path's platform and, through the out parameter, the path
    /// as normalized by VariableDescriptionHelper.
    /// </summary>
    public string GetBoardName(string variablePathWithPlatform, out string variablePathNorm)
    {
        var platformUniqueId = VariableDescriptionHelper.GetPlatformUniqueIdByPath(variablePathWithPlatform);
        variablePathNorm = VariableDescriptionHelper.GetNormalizedVariablePath(variablePathWithPlatform);

        return PlatformManagementHelper.GetAssignedBoardName(platformUniqueId);
    }

    /// <summary>
    /// Always returns true. The sample time comes from the path itself. The group flag, the
    /// SCALEXIO flag and the address are looked up only for a non-empty platform id.
    /// </summary>
    public bool GetPlatformInformation(string variablePathWithPlatform, out double sampleTime, out bool isMpSystem, out string scalexioIpAddress, out bool isScalexio)
    {
        isMpSystem = false;
        isScalexio = false;

        scalexioIpAddress = string.Empty;

        sampleTime = -1;
        sampleTime = VariableDescriptionHelper.GetSampleTime(variablePathWithPlatform);

        var platformUniqueId = VariableDescriptionHelper.GetPlatformUniqueIdByPath(variablePathWithPlatform);

        // With an empty platform id, both flags stay false and the IP address stays empty.
        if (platformUniqueId != string.Empty)
        {
            isMpSystem = PlatformManagementHelper.IsPartOfPlatformGroup(platformUniqueId);
            isScalexio = PlatformManagementHelper.IsPartOfScalexioBasedPlatform(platformUniqueId);

            // The IP address is fetched only for SCALEXIO-based platforms; otherwise it stays
            // empty.
            if (isScalexio)
            {
                scalexioIpAddress = PlatformManagementHelper.GetScalexioIpAddress(platformUniqueId);
            }
        }

        return true;
    }

    public string GetMemberApplicationName(string variablePathWithPlatform)
    {
        return VariableDescriptionHelper.GetMemberApplicationName(variablePathWithPlatform);
    }
}
