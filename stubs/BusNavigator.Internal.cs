// Stand-in for the host application's library torneTec.BusNavigator.Internal: monitoring configuration and variable access interfaces.
using System.Collections.Generic;
using torneTec.BusNavigator.Data.Model.Bus.Enums;

namespace torneTec.BusNavigator.Internal
{
    public partial interface IBnMonitoringConfigurationProvider
    {
    }

    public partial interface IBnMonitoringClient
    {
    }

    /// <summary>A monitor or logger that carries its monitoring configuration.</summary>
    public partial interface IMonitoringConfigurationProvider
    {
        IMonitoringConfiguration MonitoringConfig { get; }
    }

    public partial interface IMonitoringConfiguration
    {
        IList<IBnMonitoringInfo> MonitoringBlockInfos { get; }

        IList<IBnMonitoringInfo> MonitoringPassInfos { get; }

        IEnumerable<IMonitoringConfig> MonitoringConfigs { get; }
    }

    /// <summary>One pass or block rule of a monitoring filter.</summary>
    public partial interface IBnMonitoringInfo
    {
        int UniqueId { get; }

        Direction MsgDirection { get; }

        long MinId { get; }

        long MaxId { get; }

        MessageFormat MsgFormat { get; }
    }

    /// <summary>The monitoring set-up of one controller group.</summary>
    public partial interface IMonitoringConfig
    {
        string TimeStampEnablePath { get; }

        IEnumerable<IMonitoringControllerInfo> ControllerInfos { get; }
    }

    public partial interface IMonitoringControllerInfo
    {
        bool EnableIt { get; }

        string ControllerEnablePath { get; }
    }

    public partial interface IValueAccess
    {
        bool ReadValue(out object value, string path);

        bool WriteValue(object value, string path);
    }
}
