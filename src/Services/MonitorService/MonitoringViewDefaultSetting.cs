/*
 * Holds one ViewSettings as the default layout of a monitoring view. It starts from an empty
 * ViewSettings with an empty column list, so DefaultSettings is not null after construction.
 */
using System.Collections.Generic;
using torneTec.BusNavigator.MonitoringControl;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.MonitorService
{
    /// <summary>
    /// Class to remember the settings of the TreeListView.
    /// </summary>
    public class MonitoringViewDefaultSetting : IDefaultSettings
    {
        public MonitoringViewDefaultSetting()
        {
            DefaultSettings = new ViewSettings();
            DefaultSettings.ConfiguredColumns = new List<ExternalColumnSettings>();
        }

        #region IDefaultSettings Members
        public void SetDefaultSettings(ViewSettings defaultSettings)
        {
            // Stores the result of Clone, not the object the caller passed in.
            this.DefaultSettings = defaultSettings.Clone();
        }
        #endregion

        #region Accessors
        public ViewSettings DefaultSettings { get; set; }
        #endregion

        public MonitoringViewDefaultSetting Clone()
        {
            MonitoringViewDefaultSetting clone = (MonitoringViewDefaultSetting)this.MemberwiseClone();
            // MemberwiseClone alone would share DefaultSettings, so the copy gets its own clone.
            clone.DefaultSettings = this.DefaultSettings.Clone();
            return clone;
        }
    }
}
