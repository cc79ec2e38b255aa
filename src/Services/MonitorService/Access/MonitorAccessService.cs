/*
 * Binds each user-created monitor to a connected Platform and a MonitoringClient, kept together in
 * a dictionary keyed by the monitor, and drives their lifecycle through the DataAquisitionService
 * singleton. MonitorAdded has to run first, because removing, starting and stopping a monitor and
 * every view or data method look the monitor up in that dictionary. Starting and stopping also set
 * the capture filter. For torneTec platforms they also register time synchronization and adjust
 * the enable variables. The four lifecycle methods catch any exception, show it through
 * IErrorMessageService and return false, while the other methods let exceptions propagate.
 */
#nullable enable

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.MonitorService.Access
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using torneTec.BusNavigator.BusNavigatorCommonTypes;
    using torneTec.BusNavigator.BusNavigatorCommonTypes.Services.MonitorService;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems;
    using torneTec.BusNavigator.DataFlow;
    using torneTec.BusNavigator.Data.Model.Base.Interfaces;
    using torneTec.BusNavigator.Data.Model.Bus.Enums;
    using torneTec.BusNavigator.Data.Model.Extensions;
    using torneTec.BusNavigator.Data.Model.Features.Interfaces;
    using torneTec.BusNavigator.Data.Model.UserObjects;
    using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;
    using torneTec.BusNavigator.Internal;
    using torneTec.BusNavigator.Services.ErrorService;
    using torneTec.InterfaceDefinitions.PlatformManagement;

    internal class MonitorAccessService : IMonitorAccessService
    {
        private readonly ITimeSynchronizationProvider timeSynchronizationProvider;
        /// <summary>
        /// Item1 is the platform connection and Item2 the monitoring client; an entry exists from
        /// the dictionary Add in MonitorAdded until MonitorRemoved takes it out.
        /// </summary>
        private readonly Dictionary<IMonitor, Tuple<Platform, MonitoringClient>> monitorDict;

        internal MonitorAccessService(ITimeSynchronizationProvider timeSynchronizationProvider)
        {
            this.timeSynchronizationProvider = timeSynchronizationProvider;
            this.monitorDict = [];
        }

        /// <summary>
        /// Returns 0 when the monitor has no bus-configuration parent or no platform is found under
        /// that configuration's platform name; otherwise the helper picks the id for the given bus
        /// type.
        /// </summary>
        public uint GetMonitoringTaskId(IBnObject monitor, BusType busType)
        {
            IBusConfiguration? parent = monitor.GetParent<IBusConfiguration>();

            if (parent != null)
            {
                IPlatformObject platform = PlatformManagementHelper.GetPlatformByName(parent.PlatformName);

                if (platform != null)
                {
                    return PlatformManagementHelper.GetMonitoringTaskId(platform, busType);
                }
            }

            return 0;
        }

        /// <summary>
        /// The steps run in a fixed order: connect the platform, create the client, store both,
        /// then register the client with the data acquisition service. A monitor that does not
        /// implement IMonitoringConfigurationProvider fails the cast, and adding the same monitor
        /// twice throws in Dictionary.Add; both cases end as a reported error and false.
        /// </summary>
        public bool MonitorAdded(IMonitor monitor)
        {
            bool result;

            try
            {
                IMonitoringConfigurationProvider monitoringConfiguration = (IMonitoringConfigurationProvider)monitor;
                IPlatformObject platformObject = monitor.GetPlatformObjectForUserObject();
                string uniquePlatformKey = monitor.GetUniquePlatformKeyForUserObject();

                Platform platform = new(platformObject, monitoringConfiguration);
                platform.Connect();

                MonitoringClient monitoringClient = new(monitor);
                // The entry is stored before registration, so it stays in the dictionary even when
                // AddMonitoringClient returns false, and MonitorRemoved can still find it.
                monitorDict.Add(monitor, new Tuple<Platform, MonitoringClient>(platform, monitoringClient));

                result = DataAquisitionService.GetInstance().AddMonitoringClient(platform, monitoringClient, uniquePlatformKey, monitor);

                if (result)
                {
                    // Platform states are initialized only after the data acquisition service has
                    // accepted the client.
                    platform.InitStates();
                }
            }
            catch (Exception ex)
            {
                result = false;

                // When there is an inner exception, its message is shown first in the extended
                // format, followed by the outer message; the other lifecycle methods report errors
                // the same way.
                if (ex.InnerException != null)
                {
                    BusNavigatorServiceProvider.GetService<IErrorMessageService>().Show(Convert.ToInt32(CommonError.InternalError), Severity.Error, DialogFormat.Extended, [ex.InnerException.Message], true);
                }

                BusNavigatorServiceProvider.GetService<IErrorMessageService>().Show(Convert.ToInt32(CommonError.InternalError), Severity.Error, DialogFormat.Message, [ex.Message], true);
            }

            return result;
        }

        public bool MonitorRemoved(IMonitor monitor)
        {
            bool result;

            try
            {
                // An unknown monitor throws KeyNotFoundException here, which is caught, so the
                // method returns false and nothing is torn down.
                Platform platform = monitorDict[monitor].Item1;
                MonitoringClient monitoringClient = monitorDict[monitor].Item2;

                // The entry is removed before any teardown step, so if a later step throws, the
                // monitor is no longer tracked and cannot be removed again.
                monitorDict.Remove(monitor);

                platform.PrepareRemove();
                platform.Disconnect();

                // The result reflects only the client's unregistration; platform teardown happens
                // before it and Deinit after it.
                result = DataAquisitionService.GetInstance().RemoveMonitoringClient(monitoringClient);

                monitoringClient.Deinit();
            }
            catch (Exception ex)
            {
                result = false;

                if (ex.InnerException != null)
                {
                    BusNavigatorServiceProvider.GetService<IErrorMessageService>().Show(Convert.ToInt32(CommonError.InternalError), Severity.Error, DialogFormat.Extended, [ex.InnerException.Message], true);
                }

                BusNavigatorServiceProvider.GetService<IErrorMessageService>().Show(Convert.ToInt32(CommonError.InternalError), Severity.Error, DialogFormat.Message, [ex.Message]);
            }

            return result;
        }

        /// <summary>
        /// Undoes MonitorStarted roughly in reverse. For torneTec platforms the enable variables
        /// are decremented first and time synchronization is unadvised last. In between, the data
        /// acquisition service stops the monitor before the client itself is stopped.
        /// </summary>
        public bool MonitorStopped(IMonitor monitor)
        {
            bool result = true;

            try
            {
                // The as cast gives null for a monitor without IMonitoringConfigurationProvider,
                // and that null is what the torneTec helpers receive.
                IMonitoringConfigurationProvider monitoringConfiguration = monitor as IMonitoringConfigurationProvider;
                Platform platform = monitorDict[monitor].Item1;

                if (platform.PlatformType == torneTec.BusNavigator.DataFlow.Data.Common.PlatformType.torneTec)
                {
                    MonitoringVariableHelper.DecrementEnableVariables(monitoringConfiguration);
                }

                DataAquisitionService.GetInstance().StopMonitor(monitorDict[monitor].Item2);
                monitorDict[monitor].Item2.Stop();

                if (platform.PlatformType == torneTec.BusNavigator.DataFlow.Data.Common.PlatformType.torneTec)
                {
                    timeSynchronizationProvider.UnadviseTimeSynchronization(monitoringConfiguration);
                }
            }
            catch (Exception ex)
            {
                result = false;

                if (ex.InnerException != null)
                {
                    BusNavigatorServiceProvider.GetService<IErrorMessageService>().Show(Convert.ToInt32(CommonError.InternalError), Severity.Error, DialogFormat.Extended, [ex.InnerException.Message], true);
                }

                BusNavigatorServiceProvider.GetService<IErrorMessageService>().Show(Convert.ToInt32(CommonError.InternalError), Severity.Error, DialogFormat.Message, [ex.Message]);
            }

            return result;
        }

        /// <summary>
        /// Each flag records a step that completed, so the catch block can undo exactly those
        /// steps. The capture filter is set before the client starts. If Start returns false, the
        /// method returns false without showing an error and skips time synchronization and
        /// StartMonitor.
        /// </summary>
        public bool MonitorStarted(IMonitor monitor)
        {
            bool timeSynchronizationIncremented = false;
            bool clientStarted = false;
            bool advisedTimeSynchronization = false;

            bool result;
            IMonitoringConfigurationProvider monitoringConfiguration = monitor as IMonitoringConfigurationProvider;

            try
            {
                IMonitoringFilter monitoringFilter = monitor.GetParent<IMonitoringFilter>();

                // Only Ethernet filters supply a capture expression, and only their first
                // condition is used. An Ethernet filter with no conditions, like any other case,
                // clears the capture filter with an empty string.
                if (monitoringFilter != null && monitoringFilter.ProtocolType == ProtocolType.Ethernet)
                {
                    IEthernetFilterCondition condition = monitoringFilter.EthernetFilterConditions.FirstOrDefault();

                    if (condition != null)
                    {
                        DataAquisitionService.GetInstance().SetCaptureFilter(monitorDict[monitor].Item2, condition.Expression);
                    }
                    else
                    {
                        DataAquisitionService.GetInstance().SetCaptureFilter(monitorDict[monitor].Item2, string.Empty);
                    }
                }
                else
                {
                    DataAquisitionService.GetInstance().SetCaptureFilter(monitorDict[monitor].Item2, string.Empty);
                }

                if (monitorDict[monitor].Item2.Start())
                {
                    clientStarted = true;
                }

                result = clientStarted;

                if (result == true)
                {
                    Platform platform = monitorDict[monitor].Item1;

                    if (platform.PlatformType == torneTec.BusNavigator.DataFlow.Data.Common.PlatformType.torneTec)
                    {
                        // For torneTec platforms, time synchronization is advised before
                        // StartMonitor, and the enable variables are raised after it.
                        timeSynchronizationProvider.AdviseTimeSynchronization(monitoringConfiguration);
                        advisedTimeSynchronization = true;
                    }

                    DataAquisitionService.GetInstance().StartMonitor(monitorDict[monitor].Item2, FilterFactory.CreateFilter(monitor));

                    if (platform.PlatformType == torneTec.BusNavigator.DataFlow.Data.Common.PlatformType.torneTec)
                    {
                        // The flag takes the helper's return value, so the rollback decrements
                        // only if the increment reported success.
                        timeSynchronizationIncremented = MonitoringVariableHelper.IncrementEnableVariables(monitoringConfiguration);
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;

                // Rollback runs in the reverse order of the start steps, and any exception it
                // throws is swallowed so that the original error is the one reported.
                try
                {
                    if (timeSynchronizationIncremented)
                    {
                        MonitoringVariableHelper.DecrementEnableVariables(monitoringConfiguration);
                    }

                    if (advisedTimeSynchronization)
                    {
                        timeSynchronizationProvider.UnadviseTimeSynchronization((IMonitoringConfigurationProvider)monitor);
                    }

                    if (clientStarted)
                    {
                        monitorDict[monitor].Item2.Stop();
                    }
                }
                catch (Exception)
                {
                }

                if (ex.InnerException != null)
                {
                    BusNavigatorServiceProvider.GetService<IErrorMessageService>().Show(Convert.ToInt32(CommonError.InternalError), Severity.Error, DialogFormat.Extended, [ex.InnerException.Message], true);
                }

                BusNavigatorServiceProvider.GetService<IErrorMessageService>().Show(Convert.ToInt32(CommonError.InternalError), Severity.Error, DialogFormat.Message, [ex.Message]);
            }

            return result;
        }

        public void ResyncFromControl(IMonitor monitor)
        {
            var monitorControl = monitorDict[monitor].Item2.MonitorControl;

            // SavePositions runs before SerializationInfo is read on the next line, so the
            // monitor's setting is taken after the positions are saved.
            monitorDict[monitor].Item2.SavePositions();
            monitor.MonitorSetting = monitorControl.SerializationInfo;
        }

        public void SaveWindowPositions()
        {
            // Covers every monitor currently in the dictionary, meaning each monitor that has been
            // added and not yet removed.
            foreach (IMonitor monitor in monitorDict.Keys)
            {
                monitorDict[monitor].Item2.SavePositions();
            }
        }

        /// <summary>
        /// Matches the window handle against each tracked client's control and removes the first
        /// matching monitor from its parent's Monitors collection. Returns true when no monitor
        /// matches, and otherwise whatever that Remove returns.
        /// </summary>
        public bool CloseMonitor(string platformName, IntPtr handle)
        {
            var result = true;
            var monitor = monitorDict.Values
                .Where(a => a.Item2.MonitorControl.Handle == handle)
                .Select(a => a.Item2.Monitor)
                .FirstOrDefault();

            if (monitor is not null)
            {
                result = ((IMonitorSupport)monitor.Parent).Monitors.Remove(monitor);
            }

            return result;
        }

        /// <summary>
        /// The monitor's own name is passed as the bus configuration name argument. The method
        /// always returns true; an untracked monitor throws KeyNotFoundException instead.
        /// </summary>
        public bool HighlightMonitoringView(IMonitor monitor)
        {
            string platformName = monitor.GetParent<IBusConfiguration>().PlatformName;
            string busConfigurationName = monitor.Name;
            nint controlHandle = monitorDict[monitor].Item2.MonitorControl.Handle;
            Adapter.Instance.Parent.HighlightMonitoringView(platformName, busConfigurationName, controlHandle);
            return true;
        }

        /// <summary>
        /// Always returns true; exceptions from the control's LoadData are not caught.
        /// </summary>
        public bool LoadMonitoringData(IMonitor monitor, string filePath, int sectionIndex)
        {
            monitorDict[monitor].Item2.MonitorControl.LoadData(filePath, sectionIndex);
            return true;
        }

        public torneTec.BusNavigator.BusNavigatorCommonTypes.LogFile.LogFileSuccessInfo.LogFileSuccessInfo SaveMonitoringData(IMonitor monitor, string filePath, bool useSyncTime, bool exportBusStatistics)
        {
            return monitorDict[monitor].Item2.MonitorControl.SaveData(filePath, useSyncTime, exportBusStatistics);
        }

        public void Expand(IMonitor monitor, uint index)
        {
            // The uint is cast to int in the default unchecked context, so an index above
            // int.MaxValue becomes negative; for example, 2147483648 gives -2147483648.
            monitorDict[monitor].Item2.MonitorControl.ExpandIndex((int)index);
        }

        public void Collapse(IMonitor monitor, uint index)
        {
            monitorDict[monitor].Item2.MonitorControl.CollapseIndex((int)index);
        }

        /// <summary>
        /// The requested range is inclusive, from startIndex to startIndex + length - 1, so start
        /// 10 with length 5 reads rows 10 to 14. An empty table gives no rows, but the column names
        /// are still returned, in the same order as the default properties used for each row's
        /// Values.
        /// </summary>
        public (List<string[]> lineData, List<string> columnNames) GetLineData(IMonitor monitor, uint startIndex, uint length)
        {
            torneTec.BusNavigator.MonitoringControl.IMonitorController monitorController = monitorDict[monitor].Item2.MonitorControl.MonitorController;
            torneTec.BusNavigator.BusNavigatorVirtualTreeListView.Interfaces.IColumnSource columnSource = monitorController as torneTec.BusNavigator.BusNavigatorVirtualTreeListView.Interfaces.IColumnSource;
            var defaultProperties = columnSource.DefaultProperties.ToList();
            List<VirtualTreeListViewInterfaces.ILineData> lineData;
            if (((VirtualTreeListViewInterfaces.ITableModel)monitorController.Kernel).Count > 0)
            {
                // With length 0 the end index is startIndex - 1, computed in uint, so start 0 with
                // length 0 wraps around and is passed as -1.
                lineData = ((VirtualTreeListViewInterfaces.ITableModel)monitorController.Kernel).GetLineData((int)startIndex, (int)(startIndex + length - 1), defaultProperties, monitorController as VirtualTreeListViewInterfaces.IDisplayFormatConfiguration);
            }
            else
            {
                lineData = [];
            }
            var columns = defaultProperties.Select(id => columnSource.GetDisplayStringForProperty(id)).ToList();
            return (lineData.Select(b => b.Values).ToList(), columns);
        }
    }
}
#nullable disable
