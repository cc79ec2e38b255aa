/*
 * Reference-counts the time-stamp enable paths that monitors and loggers share. It writes to a
 * path through IValueAccess only on the first advise and the last unadvise of that path.
 * AdviseTimeSynchronization and UnadviseTimeSynchronization are meant to be called in pairs for
 * the same provider, so the counts return to zero.
 */
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services.MonitorService;
using torneTec.BusNavigator.Internal;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.MonitorService
{
    internal class TimeSynchronizationProvider:ITimeSynchronizationProvider
    {
        /// <summary>
        /// Maps each enable path to its number of outstanding advises. An entry exists only while
        /// that number is above zero.
        /// </summary>
        private readonly Dictionary<string, int> timeStampEnableDictionary;
        private bool enableTimeSyncMonitoring;

        internal TimeSynchronizationProvider()
        {
            timeStampEnableDictionary = new Dictionary<string, int>();
        }

        /// <summary>
        /// A null provider and paths that were never advised are ignored. When a count reaches
        /// zero, the entry is removed and 0 is written. Example: two monitors sharing one path
        /// advise, giving counts 1 then 2. The first unadvise leaves 1 without a write, and the
        /// second writes 0.
        /// </summary>
        public void UnadviseTimeSynchronization(IMonitoringConfigurationProvider monitoringConfigurationProvider)
        {
            if (monitoringConfigurationProvider != null)
            {
                var paths = monitoringConfigurationProvider.MonitoringConfig.MonitoringConfigs
                    .Where(monitoringConfig => monitoringConfig.TimeStampEnablePath != null)
                    .Select(monitoringConfig => monitoringConfig.TimeStampEnablePath);
                foreach (var path in paths)
                {

                    if (timeStampEnableDictionary.ContainsKey(path))
                    {
                        timeStampEnableDictionary[path] = timeStampEnableDictionary[path] - 1;
                        if (timeStampEnableDictionary[path]==0)
                        {
                            timeStampEnableDictionary.Remove(path);
                            BusNavigatorServiceProvider.GetService<IValueAccess>()
                                .WriteValue(0, path);
                        }
                    }
                

                }
            }
        }



        /// <summary>
        /// The value written is fixed by EnableTimeSyncMonitoring at the moment a path is first
        /// advised. Later changes to the flag are not written to paths already counted. A path
        /// listed twice in one provider counts twice.
        /// </summary>
        public void AdviseTimeSynchronization(IMonitoringConfigurationProvider monitoringConfigurationProvider)
        {
            if (monitoringConfigurationProvider != null)
            {
                var paths = monitoringConfigurationProvider.MonitoringConfig.MonitoringConfigs
                    .Where(monitoringConfig => monitoringConfig.TimeStampEnablePath != null)
                    .Select(monitoringConfig => monitoringConfig.TimeStampEnablePath);
                int value = EnableTimeSyncMonitoring?1:0;
                foreach (var path in paths)
                {
                    if (!timeStampEnableDictionary.ContainsKey(path))
                    {
                        timeStampEnableDictionary.Add(path,1);

                        BusNavigatorServiceProvider.GetService<IValueAccess>()
                            .WriteValue(value, path);
                    }
                    else
                    {
                        timeStampEnableDictionary[path] = timeStampEnableDictionary[path] + 1;
                    }
                }
            }
        }

        public bool EnableTimeSyncMonitoring { 
            get => enableTimeSyncMonitoring; 
            set => enableTimeSyncMonitoring = value; 
        }
    }
}
