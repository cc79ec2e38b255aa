/*
 * Answers two platform questions for the bus configuration code: whether CAN FD is switched on for
 * a bus configuration of the MicroAutoBox system type, and which application name belongs to a
 * platform, taken from its related "trc" file. The constructor registers the instance with the
 * service provider under IPlatformInfoService. Both queries read live platform data on each call
 * and cache nothing.
 */
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;
using torneTec.BusNavigator.Data.Model.Extensions;
using torneTec.BusNavigator.Data.Model.Features.Interfaces;
using torneTec.Common.BasicVarDesc;
using torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib;
using torneTec.InterfaceDefinitions.PlatformManagement;
using System.IO;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.PlatformInfoService
{
    public class PlatformInfoService : IPlatformInfoService
    {
        public PlatformInfoService()
        {
            BusNavigatorServiceProvider serviceProvider = new BusNavigatorServiceProvider();
            serviceProvider.TryAddService(this, typeof(IPlatformInfoService));
        }

        public bool IsCanFdEnabled(IBnObject context)
        {
            // Walks up from the given object to its owning bus configuration; a context without
            // one yields false.
            var busConfiguration = context.GetParent<IBusConfiguration>();
            if (busConfiguration != null &&
                busConfiguration.SystemType == Business.Enums.SystemType.MicroAutoBox &&
                busConfiguration.Platform is IPlatformObject platformObject &&
                platformObject.PoInternalInterfaces is IDeviceProperties networkPropertyProvider)
            {
                // The property read can return null when no value is present, so only an explicit
                // true enables CAN FD and every other case ends in false.
                bool? isCanFdEnabled = networkPropertyProvider.GetPropertyValue<bool>("CANSettings_FD__ForConnect");
                return isCanFdEnabled == true;
            }

            return false;
        }

        public string GetMemberApplicationNameByPlatformDisplayName(string platformDisplayName)
        {
            // Resolves the platform from its display name, then its experiment name to a variable
            // description; the result is used only if non-null, so a failed lookup ends in a null
            // return.
            VariableDescriptionHelper.TryGetVariableDescriptionForPlatformId(
                ServiceProviderHelper.GetService<IExperimentPlatformAccess>().GetPlatform(platformDisplayName).PoExperimentName,
                out IVDVariableDescription varDesc);

            if (varDesc != null)
            {
                foreach (var file in varDesc.RelatedFiles)
                {
                    // Case-sensitive match on the file type, and the first "trc" file wins: a file
                    // path ending in app.trc returns "app".
                    if (file.FileType.Equals("trc"))
                    {
                        return Path.GetFileNameWithoutExtension(file.FilePathName);
                    }
                }
            }

            return null;
        }
    }
}
