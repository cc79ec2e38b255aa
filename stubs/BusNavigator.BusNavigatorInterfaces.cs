// Stand-in for the host application's library torneTec.BusNavigator.BusNavigatorInterfaces: the automation option objects and the bus navigator's configurations.

namespace torneTec.BusNavigator.BusNavigatorInterfaces.Automation.Internal
{
    using torneTec.BusNavigator.Internal.Options;

    /// <summary>Automation view of the general options; holds the updater it was given.</summary>
    public partial class BnGeneralSettings
    {
        public BnGeneralSettings(IGeneralOptionsUpdater updater) { this.Updater = updater; }

        public IGeneralOptionsUpdater Updater { get; }
    }

    public partial class BnLayoutGenerationSettings
    {
        public BnLayoutGenerationSettings(ILayoutGenerationOptionsUpdater updater) { this.Updater = updater; }

        public ILayoutGenerationOptionsUpdater Updater { get; }
    }

    public partial class BnCANSettings
    {
        public BnCANSettings(ICanOptionsUpdater updater) { this.Updater = updater; }

        public ICanOptionsUpdater Updater { get; }
    }

    public partial class BnLINSettings
    {
        public BnLINSettings(ILinOptionsUpdater updater) { this.Updater = updater; }

        public ILinOptionsUpdater Updater { get; }
    }

    public partial class BnEthernetSettings
    {
        public BnEthernetSettings(IEthernetOptionsUpdater updater) { this.Updater = updater; }

        public IEthernetOptionsUpdater Updater { get; }
    }
}

namespace torneTec.BusNavigator.BusNavigatorInterfaces.Interfaces
{
    /// <summary>The automation root's collection of bus configurations.</summary>
    public partial interface IBusConfigurations
    {
        System.Collections.IEnumerator GetEnumerator();

        torneTec.BusNavigator.Automation.Internal.IBnBusConfiguration Item(int index);

        int Count { get; }
    }

    /// <summary>The automation root of the bus navigator.</summary>
    public partial interface IBusNavigator
    {
        IBusConfigurations Configurations { get; }
    }
}
