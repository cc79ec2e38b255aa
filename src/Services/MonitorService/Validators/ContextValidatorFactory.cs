namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.MonitorService.Validators;

using System;
using torneTec.BusNavigatorBusNavigatorCommonTypes.Services.MonitorService.Validators;
using Data.Model.UserObjects.Interfaces;

/// <summary>
/// The available context validators for the communication monitor.
/// </summary>
public sealed class ContextValidatorFactory : IContextValidatorFactory
{
    /// <summary>
    /// Lazy&lt;T&gt; with the default mode runs the factory delegate at most once, even when
    /// several threads read Instance at the same time.
    /// </summary>
    private static readonly Lazy<IContextValidatorFactory> Lazy = new Lazy<IContextValidatorFactory>(() => new ContextValidatorFactory());

    /// <summary>
    /// Gets a Singleton instance of the context validator factory (Thread safe)
    /// </summary>
    public static IContextValidatorFactory Instance => Lazy.Value;

    /// <summary>
    /// The private constructor leaves Instance as the only way to reach the factory.
    /// </summary>
    private ContextValidatorFactory()
    {
    }

    /// <summary>
    /// Gets a bus statistic validator.
    /// </summary>
    /// <param name="monitor">The monitor.</param>
    /// <returns>A new instance of the bus statistic validator.</returns>
    public IBusStatisticFeatureValidator GetBusStatisticValidator(IMonitor monitor)
    {
        // Each call returns a fresh validator, so any state a validator caches is never shared
        // between callers.
        return new BusStatisticFeatureValidator(monitor);
    }

    /// <summary>
    /// Gets a bus statistic validator.
    /// </summary>
    /// <param name="logger">The logger.</param>
    /// <returns>A new instance of the bus statistic validator.</returns>
    public IBusStatisticFeatureValidator GetBusStatisticValidator(ILogging logger)
    {
        return new BusStatisticFeatureValidator(logger);
    }

    /// <summary>
    /// Gets a CAN-FD validator.
    /// </summary>
    /// <param name="monitor">The monitor.</param>
    /// <returns>A new instance of the CAN-FD validator.</returns>
    public ICanFdFeatureValidator GetCanFdValidator(IMonitor monitor)
    {
        return new CanFdFeatureValidator(monitor);
    }

    /// <summary>
    /// Gets a CAN-FD validator.
    /// </summary>
    /// <param name="logger">The logger.</param>
    /// <returns>A new instance of the CAN-FD validator.</returns>
    public ICanFdFeatureValidator GetCanFdValidator(ILogging logger)
    {
        // The logger overload feeds the same validator type, so capability checks behave alike for
        // monitors and loggers.
        return new CanFdFeatureValidator(logger);
    }

    /// <summary>
    /// Gets a CAN-FD validator.
    /// </summary>
    /// <param name="replay">The replay.</param>
    /// <returns>A new instance of the CAN-FD validator.</returns>
    public ICanFdFeatureValidator GetCanFdValidator(IReplay replay)
    {
        // Replay objects are accepted only for CAN-FD validation; this factory offers no replay
        // overload for bus statistics or Ethernet.
        return new CanFdFeatureValidator(replay);
    }

    /// <summary>
    /// Gets a Ethernet adapter feature validator.
    /// </summary>
    /// <param name="monitor">The monitor.</param>
    /// <returns>A new instance of the Ethernet Adapter Feature validator.</returns>
    public IEthernetAdapterFeatureValidator GetEthernetAdapterFeatureInfo(IMonitor monitor)
    {
        // Callers own the returned validator and dispose it; the factory keeps no reference to it.
        return new EthernetAdapterFeatureValidator(monitor);
    }

    /// <summary>
    /// Gets a Ethernet adapter feature validator.
    /// </summary>
    /// <param name="logger">The logger.</param>
    /// <returns>A new instance of the Ethernet Adapter Feature validator.</returns>
    public IEthernetAdapterFeatureValidator GetEthernetAdapterFeatureInfo(ILogging logger)
    {
        return new EthernetAdapterFeatureValidator(logger);
    }
}
