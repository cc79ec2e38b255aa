/*
 * Serves as the host-facing facade of the bus navigator configuration adapter. Most property
 * setters and lifecycle calls are forwarded to the shared `Adapter.Instance` singleton and its
 * layout options service, or to services looked up from `BusNavigatorServiceProvider`.
 * Monitoring-view default settings live in the global settings service and are moved in and out as
 * `MonitoringViewDefaultSetting` objects or their XML form, with a read-modify-write cycle for
 * per-bus-type edits. Monitoring-window notifications from the object model are turned into this
 * class's events. `Initialize` must run before the other `Adapter.Instance`-backed members are
 * used, because it calls `Init` on the adapter and registers this manager as its parent.
 */
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using torneTec.BusNavigator.BusConfigurationManager.SerializationV4;
    using torneTec.BusNavigator.BusNavigatorCommonTypes;
    using torneTec.BusNavigator.BusNavigatorCommonTypes.Extensions;
    using torneTec.BusNavigator.BusNavigatorCommonTypes.Helper;
    using torneTec.BusNavigator.Data.Model.Base.Interfaces;
    using torneTec.BusNavigator.Internal.MonitoringViewSettings;
    using torneTec.BusNavigator.Internal.Options;
    using torneTec.BusNavigator.Services.GlobalSettingsService;
    using torneTec.BusNavigator.BusNavigatorCommonTypes.Services;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems;
    using torneTec.Common.Types.ExtensionMethods.ListExtension;
    using torneTec.BusNavigator.BusNavigatorCommonTypes.Services.MonitorService;

    using ControlDeskNG = ToolAutomation.ControlDeskNG;


    /// <summary>
    /// Manager of AdaptMng container.
    /// </summary>
    public class AdaptersManager : IAdaptersManagerInterface, IAdaptersManagerEvent, IDisposable
    {
        #region Interface IAdaptersManagerEvent

        /// <inheritdoc/>
        public event CloseMonitoringViewEventHandler CloseMonitoringView;

        /// <inheritdoc/>
        public event HighlightMonitoringViewHandler DoHighlightMonitoringView;

        /// <inheritdoc/>
        public event MonitoringViewNameChangedHandler MonitoringViewNameChanged;

        /// <inheritdoc/>
        public event OpenMonitoringViewEventHandler OpenMonitoringView;

        /// <inheritdoc/>
        public event SaveMonitorWindowPositionEventHandler OnSaveMonitorPosition;

        /// <inheritdoc/>
        public event SaveMonitoringSettingsEventHandler SaveMonitoringSettings;

        #endregion

        /// <inheritdoc />
        public ControlDeskNG.IBnBusNavigator BusNavigator => Adapter.Instance.AutomationInstance;

        /// <inheritdoc/>
        public bool DataByteFormatHex
        {
            // Write-only. When no visualization service is registered the value is dropped; true
            // selects Hex and false selects Decimal.
            set
            {
                var service = BusNavigatorServiceProvider.GetService<IVisualizationInfoService>();
                if (service != null)
                {
                    service.DataByteFormat = value ? VisualType.Hex : VisualType.Decimal;
                }
            }
        }


        /// <inheritdoc/>
        public string DefaultMonitoringSettings
        {
            get
            {
                // The helper returns null only when the global settings service is not registered,
                // and in that case the getter yields an empty string instead of XML.
                MonitoringViewDefaultSetting result = GetMonitoringDefaultSettings();
                if (result != null)
                {
                    return SerializationHelper.GetXml(result);
                }
                else
                {
                    return string.Empty;
                }
            }
            set
            {
                // If the global settings service is missing, the assigned XML is silently
                // discarded.
                var service = BusNavigatorServiceProvider.GetService<IGlobalSettingsService>();
                if (service != null)
                {
                    // Global Settings not set previously
                    if (service.MonitorDefaultSettings == null)
                    {
                        // This path runs only when the service holds no settings yet. The XML is
                        // parsed locally, symbolic-signal columns are completed by
                        // `AddMissingColumns`, and the result is stored as a new instance. The
                        // else branch passes the raw XML to the service and does not add columns.
                        var monitoringViewDefaultSetting = new MonitoringViewDefaultSetting();
                        monitoringViewDefaultSetting.InitByXml(value);
                        AddMissingColumns(monitoringViewDefaultSetting);
                        IMonitorDefaultSettings monitorDefaultSettings = monitoringViewDefaultSetting.GetBnInstance();
                        service.MonitorDefaultSettings = monitorDefaultSettings;
                    }
                    else
                    {
                        service.SetMonitoringViewDefaultSettingsByXml(value);
                    }
                }
            }
        }

        /// <inheritdoc/>
        public string GetMonitoringSettingsAsXml(ControlDeskNG.BusType busType)
        {
            // Serializes the single per-protocol entry picked by
            // `GetMonitoringViewSettingsForBusType`, so its preconditions and exceptions apply
            // here too.
            MonitoringViewSettings viewSettings = this.GetMonitoringViewSettingsForBusType(busType);
            return SerializationHelper.GetXml<MonitoringViewSettings>(viewSettings);
        }

        /// <inheritdoc/>
        public MonitoringViewSettings GetMonitoringViewSettingsForBusType(ControlDeskNG.BusType busType)
        {
            // Requires a registered global settings service, since the helper's result is
            // dereferenced below without a null check.
            MonitoringViewDefaultSetting monitoringViewDefaultSetting = GetMonitoringDefaultSettings();
            ProtocolType protocolType = busType.GetProtocolType();

            // The bus type is reduced to its protocol first. `Single` throws
            // `InvalidOperationException` when zero or several entries carry that protocol, so the
            // stored settings must hold exactly one entry per protocol.
            return monitoringViewDefaultSetting.MonitoringViewSettings.Single(m => m.ProtocolType == protocolType);
        }

        /// <inheritdoc/>
        public void SetMonitoringSettingsByXml(ControlDeskNG.BusType busType, string monitoringSettings)
        {
            // If the string does not deserialize, the call returns without changing anything and
            // reports no error.
            if (SerializationHelper.CreateTypeByXmlString<MonitoringViewSettings>(monitoringSettings, out var monitoringViewSettings))
            {
                this.SetMonitoringViewSettingsForBusType(busType, monitoringViewSettings);
            }
        }

        /// <inheritdoc/>
        public void SetMonitoringViewSettingsForBusType(ControlDeskNG.BusType busType, MonitoringViewSettings viewSettings)
        {
            // Read-modify-write: fetch the current settings, swap the entry for one protocol, then
            // hand the whole set back. Edits to this list reach the service only through the
            // `SetMonitoringDefaultSettings` call at the end.
            MonitoringViewDefaultSetting monitoringViewDefaultSetting = GetMonitoringDefaultSettings();
            List<MonitoringViewSettings> viewSettingsList = monitoringViewDefaultSetting.MonitoringViewSettings;

            ProtocolType protocolType = busType.GetProtocolType();
            // Every entry whose protocol matches is removed before the new one is appended.
            // Example: a list with one CAN entry and one LIN entry, updated for a CAN bus, ends
            // with the LIN entry followed by the new CAN entry. With no CAN entry present, the new
            // one is simply appended.
            viewSettingsList.RemoveItems(m => m.ProtocolType == protocolType);

            viewSettingsList.Add(viewSettings);

            this.SetMonitoringDefaultSettings(monitoringViewDefaultSetting);
        }

        /// <summary>
        /// Mirrors the two paths of the `DefaultMonitoringSettings` setter but starts from an
        /// object. On first store, columns are completed and the object is converted with
        /// `GetBnInstance`; otherwise it is serialized to XML for the service.
        /// </summary>
        private void SetMonitoringDefaultSettings(MonitoringViewDefaultSetting monitoringViewDefaultSetting)
        {
            var service = BusNavigatorServiceProvider.GetService<IGlobalSettingsService>();
            if (service != null)
            {
                // Global Settings not set previously
                if (service.MonitorDefaultSettings == null)
                {
                    this.AddMissingColumns(monitoringViewDefaultSetting);
                    service.MonitorDefaultSettings = monitoringViewDefaultSetting.GetBnInstance();
                }
                else
                {
                    service.SetMonitoringViewDefaultSettingsByXml(SerializationHelper.GetXml(monitoringViewDefaultSetting));
                }
            }
        }

        /// <summary>
        /// Returns null only when the global settings service is absent. Otherwise a new wrapper is
        /// built around whatever the service currently holds.
        /// </summary>
        private MonitoringViewDefaultSetting GetMonitoringDefaultSettings()
        {
            var service = BusNavigatorServiceProvider.GetService<IGlobalSettingsService>();
            if (service != null)
            {
                return new MonitoringViewDefaultSetting(service.MonitorDefaultSettings);
            }
            return null;
        }

        /// <summary>
        /// For each protocol's view settings, the valid property names are looked up for that
        /// protocol's bus type after mapping the enum. Every name with no column of matching `ID`
        /// in a `SymbolicSignals` column set is appended as an unconfigured, unsorted column of
        /// width 80. Example: valid names A, B, C and an existing column B give new columns A and C
        /// at the end. Existing columns and their order are kept.
        /// </summary>
        private void AddMissingColumns(MonitoringViewDefaultSetting set)
        {
            foreach (var monitoringViewSettings in set.MonitoringViewSettings)
            {
                var validPropertyNames = PropertyHelper.GetValidPropertyNamesForBusType(monitoringViewSettings.ProtocolType.MapEnum<Data.Model.Bus.Enums.ProtocolType>().ConvertToBusType());

                foreach (var columnSet in monitoringViewSettings.ColumnSet.Where(a => a.Semantic == ColumnSetSemanticType.SymbolicSignals))
                {
                    foreach (string columnName in validPropertyNames)
                    {
                        if (!columnSet.ColumnSetting.Any(a => a.ID.Equals(columnName)))
                        {
                            columnSet.ColumnSetting.Add(new Column() { ID = columnName, IsConfigured = false, SortOrder = SortOrderType.Unsorted, Width = 80 });
                        }
                    }
                }
            }
        }

        /// <inheritdoc/>
        public object CreateAutomationFacade(IBnObject busObject)
        {
            // Object creation is delegated entirely to the adapter singleton.
            return Adapter.Instance.CreateAutomationFacade(busObject);
        }

        /// <inheritdoc/>
        public bool EnableHeightAdjustment
        {
            set
            {
                // This and the other layout setters below only forward their value to the
                // adapter's layout generation options service and keep no local copy.
                Adapter.Instance.LayoutGenerationOptionsProviderService.SetEnableHeightAdjustment(value);
            }
        }

        /// <inheritdoc/>
        public bool EnableTimeSyncMonitoring
        {
            set
            {
                // Forwarded to the adapter's time synchronization provider.
                Adapter.Instance.TimeSynchronizationProvider.EnableTimeSyncMonitoring = value;
            }
        }

        /// <inheritdoc/>
        public bool EnableWidthAdjustment
        {
            set
            {
                Adapter.Instance.LayoutGenerationOptionsProviderService.SetEnableWidthAdjustment(value);
            }
        }

        /// <inheritdoc/>
        public string GatewayLayoutMacro
        {
            set
            {
                Adapter.Instance.LayoutGenerationOptionsProviderService.GatewayLayoutNameMacro = value;
            }
        }

        /// <inheritdoc/>
        public bool IdFormatHex
        {
            set
            {
                var service = BusNavigatorServiceProvider.GetService<IVisualizationInfoService>();
                if (service != null)
                {
                    service.IdFormat = value ? VisualType.Hex : VisualType.Decimal;
                }
            }
        }

        /// <inheritdoc/>
        public string InspectionLayoutMacro
        {
            set
            {
                Adapter.Instance.LayoutGenerationOptionsProviderService.InspectionLayoutNameMacro = value;
            }
        }

        /// <inheritdoc/>
        public string ManipulationLayoutMacro
        {
            set
            {
                Adapter.Instance.LayoutGenerationOptionsProviderService.ManipulationLayoutNameMacro = value;
            }
        }

        /// <inheritdoc/>
        public string CompactLayoutMacro
        {
            set
            {
                Adapter.Instance.LayoutGenerationOptionsProviderService.CompactLayoutNameMacro = value;
            }
        }

        /// <inheritdoc/>
        public string CustomFolderPath
        {
            set
            {
                Adapter.Instance.LayoutGenerationOptionsProviderService.CustomFolderPath = value;
            }
        }

        /// <inheritdoc/>
        public bool LoadBnvConfigurations
        {
            set
            {
                // Stored on the adapter singleton, not in this manager.
                Adapter.Instance.LoadBNVConfigurations = value;
            }
        }

        /// <inheritdoc/>
        public int MinimumInstrumentHeight
        {
            set
            {
                Adapter.Instance.LayoutGenerationOptionsProviderService.SetMinimumInstrumentHeight(value);
            }
        }

        /// <inheritdoc/>
        public int MinimumInstrumentWidth
        {
            set
            {
                Adapter.Instance.LayoutGenerationOptionsProviderService.SetMinimumInstrumentWidth(value);
            }
        }

        /// <inheritdoc/>
        public string RxLayoutMacro
        {
            set
            {
                Adapter.Instance.LayoutGenerationOptionsProviderService.RxLayoutNameMacro = value;
            }
        }

        /// <inheritdoc/>
        public string StatusLayoutMacro
        {
            set
            {
                Adapter.Instance.LayoutGenerationOptionsProviderService.StatusLayoutNameMacro = value;
            }
        }

        /// <inheritdoc/>
        public string TxLayoutMacro
        {
            set
            {
                Adapter.Instance.LayoutGenerationOptionsProviderService.TxLayoutNameMacro = value;
            }
        }

        /// <inheritdoc/>
        public void DeInitialize()
        {
            // Only tears down the adapter singleton. Events and the parent link set in
            // `Initialize` are left as they are.
            Adapter.Instance.DeInit();
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            // `Dispose(true)` only suppresses finalization; the shown disposal code releases
            // nothing else.
            this.Dispose(true);
        }

        /// <inheritdoc/>
        public void HighlightMonitoringView(string deviceName, string caption, IntPtr handle)
        {
            // The null-conditional call makes this a no-op without subscribers. The identifier
            // slot is filled with an empty string.
            this.DoHighlightMonitoringView?.Invoke(new MonitoringViewEventArgs(deviceName, handle, caption, string.Empty));
        }

        /// <inheritdoc/>
        public void Initialize(IBusNavigatorOptionsUpdater busNavigatorOptionsUpdater)
        {
            // Order matters: the adapter is initialized with the options updater first, then given
            // this manager as `Parent` so it has a reference back to the object that raises the
            // monitoring events.
            Adapter.Instance.Init(busNavigatorOptionsUpdater);
            Adapter.Instance.Parent = this;
        }

        /// <inheritdoc/>
        public void InitializationCompleted()
        {
            // Pure pass-through to the adapter.
            Adapter.Instance.InitializationCompleted();
        }

        /// <inheritdoc/>
        public void MonitoringViewNameChangedByOOModel(string deviceName, string caption, IntPtr handle)
        {
            this.MonitoringViewNameChanged?.Invoke(new MonitoringViewEventArgs(deviceName, handle, caption, string.Empty));
        }

        /// <inheritdoc/>
        public bool MonitoringWindowClosed(string deviceName, IntPtr handle)
        {
            // The true default is replaced by the service's answer. Any exception, including the
            // one raised when `ILoggerMonitorReplayService` is not registered and `GetService`
            // yields null, turns the result into false instead of propagating.
            bool closingSuccess = true;
            try
            {
                var monitorAccessService = BusNavigatorServiceProvider.GetService<ILoggerMonitorReplayService>().MonitorAccessService;
                closingSuccess = monitorAccessService.CloseMonitor(deviceName, handle);
            }
            catch (Exception)
            {
                closingSuccess = false;
            }
            return closingSuccess;
        }

        /// <inheritdoc/>
        public void MonitoringWindowClosedByOOModel(string deviceName, IntPtr handle)
        {
            // Close notifications carry neither caption nor identifier, so both are empty strings.
            this.CloseMonitoringView?.Invoke(new MonitoringViewEventArgs(deviceName, handle, string.Empty, string.Empty));
        }

        /// <inheritdoc/>
        public string MonitoringWindowOnSavePosition(string deviceName, IntPtr handle)
        {
            // Returns null when nothing is subscribed. With several subscribers, a delegate
            // invocation returns only the last handler's result.
            return OnSaveMonitorPosition?.Invoke(new MonitoringViewEventArgs(deviceName, handle, string.Empty, string.Empty));
        }

        /// <inheritdoc/>
        public void MonitoringWindowOpenedByOOModel(string deviceName, string caption, IntPtr handle, string identifier)
        {
            // Of the notifications raised here, only the open event passes a caller-supplied
            // identifier.
            this.OpenMonitoringView?.Invoke(new MonitoringViewEventArgs(deviceName, handle, caption, identifier));
        }

        /// <inheritdoc/>
        public void RaiseDefaultMonitoringSettingsEvent(string settings)
        {
            // The settings string is passed to subscribers unchanged.
            this.SaveMonitoringSettings?.Invoke(settings);
        }

        /// <inheritdoc/>
        public void StartupCompleted()
        {
            // Runs after startup so the visualization service refreshes once all initialization
            // has taken place.
            Adapter.Instance.VisualizationService.Refresh();
        }

        /// <summary>
        /// Finalizer and backup for <see cref="Dispose"/>.
        /// </summary>
        ~AdaptersManager()
        {
            // Calls `Dispose(false)`, which does nothing in the shown code because only the
            // disposing branch has work.
            this.Dispose(false);
        }

        /// <summary>
        /// Does the actual disposing for <see cref="Dispose"/> and finalizer.
        /// </summary>
        /// <param name="disposing">True if called from <see cref="Dispose"/>, false if from finalizer.</param>
        protected virtual void Dispose(bool disposing)
        {
            // `SuppressFinalize` runs only on explicit disposal, so the finalizer is skipped after
            // `Dispose()` has been called.
            if (disposing)
            {
                // Suppress further finalizing.
                GC.SuppressFinalize(this);
            }
        }

        /// <inheritdoc/>
        public bool IncludeAllSignalsInRxLayouts
        {
            set
            {
                // Forwarded to the layout options service like the other layout setters.
                Adapter.Instance.LayoutGenerationOptionsProviderService.IncludeAllSignalsInRxLayouts = value;
            }
        }
    }
}
