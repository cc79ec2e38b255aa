// Stand-in for the host application's library torneTec.BusNavigatorBusNavigatorCommonTypes (spelled without the dot, as src/ writes it): the monitor's feature validators.
using System;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Ethernet;
using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;
using torneTec.BusNavigator.Services.ErrorService;

namespace torneTec.BusNavigatorBusNavigatorCommonTypes.Services.MonitorService.Validators
{
    public partial interface IContextValidatorFactory
    {
        IBusStatisticFeatureValidator GetBusStatisticValidator(IMonitor monitor);

        IBusStatisticFeatureValidator GetBusStatisticValidator(ILogging logger);

        ICanFdFeatureValidator GetCanFdValidator(IMonitor monitor);

        ICanFdFeatureValidator GetCanFdValidator(ILogging logger);

        ICanFdFeatureValidator GetCanFdValidator(IReplay replay);

        IEthernetAdapterFeatureValidator GetEthernetAdapterFeatureInfo(IMonitor monitor);

        IEthernetAdapterFeatureValidator GetEthernetAdapterFeatureInfo(ILogging logger);
    }

    public partial interface ICanFdFeatureValidator : IDisposable
    {
        bool IsCanFdConfigured();
    }

    public partial interface IBusStatisticFeatureValidator : IDisposable
    {
        bool IsBusStatisticFeatureAvailable(out IErrorMessage message);
    }

    public partial interface IEthernetAdapterFeatureValidator : IDisposable
    {
        IEthernetAdapterCapabilities GetAdapterCapabilities(bool forceUpdate);
    }
}
