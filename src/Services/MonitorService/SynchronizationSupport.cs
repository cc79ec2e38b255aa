/*
 * Provides time synchronization for one platform. It creates clock facades named with a
 * file-system-safe folder name, forwards early-synchronization advice to the platform's time-stamp
 * converter, and reports whether synchronization is supported. The converter is taken once from
 * the platform's internal interfaces at construction and is handed to every facade created.
 * GetSynchronizationClock keeps only the newest facade, and that is the one Unadvise releases.
 */
using torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib;
using torneTec.BusNavigator.DataFlow.BusInterface;
using torneTec.BusNavigator.DataFlow.Synchronization;
using torneTec.BusNavigator.DataFlow.PlatformManagement;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.BusNavigator.Internal;
using torneTec.BusNavigator.Data.Model.Extensions;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using torneTec.BusNavigator.BusConfigurationDocument;
using torneTec.Common.OsUtilities.FileSystem;
using System.Runtime.InteropServices;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.MonitorService
{
    [ComVisible(true), ComSourceInterfaces(typeof(ITimeStampConverterConfiguration))]
    public class SynchronizationSupport : ISynchronizationSupport
    {
        private readonly IBnObject objectModelEntrance;
        /// <summary>
        /// Null when the platform's internal interfaces do not implement ITimeStampConverter.
        /// </summary>
        private readonly ITimeStampConverter timeStampConverter;
        private readonly IPlatformObject platform;
        private ExternalSynchronizationFacade externalSyncFacade;

        public SynchronizationSupport(IPlatformObject platform, IMonitoringConfigurationProvider objectModelEntrance)
        {
            this.platform = platform;
            this.objectModelEntrance = objectModelEntrance.GetBusObject();
            timeStampConverter = platform.PoInternalInterfaces as ITimeStampConverter;
        }
        
        /// <summary>
        /// Looks up the processor for serviceId, then that processor's platform by name. This local
        /// platform, not the field, supplies the display name used in the fallback.
        /// </summary>
        public IExternalSynchronizationFacade GetSynchronizationClock(int serviceId, string controllerPath, IInterface myInterface)
        {
            var processor = ConfigurationHelper.GetProcessorByServiceId(serviceId, objectModelEntrance);
            var platform = PlatformManagementHelper.GetPlatformByName(processor.PlatformName);

            // Replaces every invalid file-name character in controllerPath with an underscore.
            var validCharsForFolderName = PathUtility.GetInvalidFileNameChars().Aggregate(controllerPath,
                (current, c) => current.Replace(c, '_'));
            // Falls back to display name plus service id when the sanitised name is empty, longer
            // than 200 characters, or when the raw path does not match the pattern.
            if (validCharsForFolderName.Equals(string.Empty) || validCharsForFolderName.Length > 200 ||
                !Regex.IsMatch(controllerPath,@"^(?!^(PRN|AUX|CLOCK\$|NUL|CON|COM\d|LPT\d|\..*)(\..+)?$)[^\x00-\x1f\\?*:\"";|/]+$", RegexOptions.CultureInvariant))
            {
                // The pattern rejects reserved device names such as CON, NUL, COM1 or LPT1, with
                // or without an extension. It also rejects names starting with a dot, control
                // characters, and the characters \ ? * : " ; | /. For example, with serviceId 5, a
                // raw path containing "/" fails the pattern, so the name becomes the display name
                // followed by "_5". This happens even though the sanitised text might be usable.
                validCharsForFolderName = $"{platform.PoDisplayName}_{serviceId}";
            }



            // A new facade replaces the reference to any earlier one, so Unadvise only reaches the
            // latest.
            externalSyncFacade = new ExternalSynchronizationFacade(timeStampConverter, validCharsForFolderName, myInterface);
            return externalSyncFacade;
        }

        public int AdviseForEarlySynchronization()
        {
            return timeStampConverter.AdviseForEarlySynchronization();
        }

        public int UnadviseForEarlySynchronization()
        {
            return timeStampConverter.UnadviseForEarlySynchronization();
        }

       
        /// <summary>
        /// Platforms without the new synchronization scheme always report support. For platforms
        /// with it, support follows the adapter-wide EnableTimeSyncMonitoring flag.
        /// </summary>
        public bool SynchronizationSupported
        {
            get
            {
                if (PlatformManagementHelper.NewSyncByPlatformSupported(platform))
                {
                    if (Systems.Adapter.Instance.TimeSynchronizationProvider.EnableTimeSyncMonitoring)
                    {
                        return true;
                    }
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// The field is cleared after unadvising, so a second call does nothing.
        /// </summary>
        public void Unadvise()
        {
            externalSyncFacade?.Unadvise();
            externalSyncFacade = null;
        }
    }
}
