/*
 * Collects the feature identifier strings that are checked through the feature manager. For each
 * bus (LIN, FLX, ETH, CAN) there are eight operations under both the Platform and the
 * PCBusInterface prefix, plus two CAN experimental-message features under Platform and three
 * product-mode identifiers. Every bus feature follows the pattern
 * BusNavigator.<prefix>.<bus>.<operation>, the same shape FeatureInformation.IsFeatureEnabled
 * builds from its enums. A constant here and an enum-built identifier therefore name the same
 * feature when their parts match.
 */
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper
{
    /// <summary>
    /// The strings are matched by their exact text, so renaming a constant changes nothing at run
    /// time, but editing its value changes which feature is checked.
    /// </summary>
    internal class FeatureDefinitionConstants
    {
        // Feature
        // -------
        // BusNavigator.Platform.LIN.AddFilter
        // BusNavigator.Platform.LIN.AddReplay
        // BusNavigator.Platform.LIN.AddMonitor
        // BusNavigator.Platform.LIN.AddLogging
        // BusNavigator.Platform.LIN.StartReplay
        // BusNavigator.Platform.LIN.StartMonitoring
        // BusNavigator.Platform.LIN.StartLogging
        // BusNavigator.Platform.LIN.CreateLayout
        internal const string FeaturePlatformLINAddFilter = "BusNavigator.Platform.LIN.AddFilter";
        /// <summary>
        /// This is the second of eight operation constants per bus. Their last segments are exactly
        /// the names of FeatureInformation.Feature apart from Undefined; for example, Platform, LIN
        /// and AddReplay format to this value.
        /// </summary>
        internal const string FeaturePlatformLINAddReplay = "BusNavigator.Platform.LIN.AddReplay";
        internal const string FeaturePlatformLINAddMonitor = "BusNavigator.Platform.LIN.AddMonitor";
        internal const string FeaturePlatformLINAddLogging = "BusNavigator.Platform.LIN.AddLogging";
        internal const string FeaturePlatformLINStartReplay = "BusNavigator.Platform.LIN.StartReplay";
        internal const string FeaturePlatformLINStartMonitoring = "BusNavigator.Platform.LIN.StartMonitoring";
        internal const string FeaturePlatformLINStartLogging = "BusNavigator.Platform.LIN.StartLogging";
        /// <summary>
        /// Read by FeatureInformation.CheckFeaturePlatformLINCreateLayout.
        /// </summary>
        internal const string FeaturePlatformLINCreateLayout = "BusNavigator.Platform.LIN.CreateLayout";
    
        // BusNavigator.Platform.FLX.AddFilter
        // BusNavigator.Platform.FLX.AddReplay
        // BusNavigator.Platform.FLX.AddMonitor
        // BusNavigator.Platform.FLX.AddLogging
        // BusNavigator.Platform.FLX.StartReplay
        // BusNavigator.Platform.FLX.StartMonitoring
        // BusNavigator.Platform.FLX.StartLogging
        // BusNavigator.Platform.FLX.CreateLayout
        internal const string FeaturePlatformFLXAddFilter = "BusNavigator.Platform.FLX.AddFilter";
        /// <summary>
        /// FLX is the bus segment used for FlexRay, matching Extensions.GetProtocolType, which maps
        /// BusType.FLX to ProtocolType.FlexRay.
        /// </summary>
        internal const string FeaturePlatformFLXAddReplay = "BusNavigator.Platform.FLX.AddReplay";
        internal const string FeaturePlatformFLXAddMonitor = "BusNavigator.Platform.FLX.AddMonitor";
        internal const string FeaturePlatformFLXAddLogging = "BusNavigator.Platform.FLX.AddLogging";
        internal const string FeaturePlatformFLXStartReplay = "BusNavigator.Platform.FLX.StartReplay";
        internal const string FeaturePlatformFLXStartMonitoring = "BusNavigator.Platform.FLX.StartMonitoring";
        internal const string FeaturePlatformFLXStartLogging = "BusNavigator.Platform.FLX.StartLogging";
        /// <summary>
        /// Read by FeatureInformation.CheckFeaturePlatformFLXCreateLayout.
        /// </summary>
        internal const string FeaturePlatformFLXCreateLayout = "BusNavigator.Platform.FLX.CreateLayout";

        // BusNavigator.Platform.ETH.AddFilter
        // BusNavigator.Platform.ETH.AddReplay
        // BusNavigator.Platform.ETH.AddMonitor
        // BusNavigator.Platform.ETH.AddLogging
        // BusNavigator.Platform.ETH.StartReplay
        // BusNavigator.Platform.ETH.StartMonitoring
        // BusNavigator.Platform.ETH.StartLogging
        // BusNavigator.Platform.ETH.CreateLayout
        internal const string FeaturePlatformETHAddFilter = "BusNavigator.Platform.ETH.AddFilter";
        /// <summary>
        /// ETH is the bus segment that Extensions.GetProtocolType maps to ProtocolType.Eth.
        /// </summary>
        internal const string FeaturePlatformETHAddReplay = "BusNavigator.Platform.ETH.AddReplay";
        internal const string FeaturePlatformETHAddMonitor = "BusNavigator.Platform.ETH.AddMonitor";
        internal const string FeaturePlatformETHAddLogging = "BusNavigator.Platform.ETH.AddLogging";
        internal const string FeaturePlatformETHStartReplay = "BusNavigator.Platform.ETH.StartReplay";
        internal const string FeaturePlatformETHStartMonitoring = "BusNavigator.Platform.ETH.StartMonitoring";
        internal const string FeaturePlatformETHStartLogging = "BusNavigator.Platform.ETH.StartLogging";
        /// <summary>
        /// The same string is also produced by IsFeatureEnabled(PlatformType.Platform, BusType.ETH,
        /// Feature.CreateLayout), because the enum names spell the same segments.
        /// </summary>
        internal const string FeaturePlatformETHCreateLayout = "BusNavigator.Platform.ETH.CreateLayout";

        // BusNavigator.Platform.CAN.AddFilter
        // BusNavigator.Platform.CAN.AddReplay
        // BusNavigator.Platform.CAN.AddMonitor
        // BusNavigator.Platform.CAN.AddLogging
        // BusNavigator.Platform.CAN.StartReplay
        // BusNavigator.Platform.CAN.StartMonitoring
        // BusNavigator.Platform.CAN.StartLogging
        // BusNavigator.Platform.CAN.CreateLayout
        internal const string FeaturePlatformCANAddFilter = "BusNavigator.Platform.CAN.AddFilter";
        internal const string FeaturePlatformCANAddReplay = "BusNavigator.Platform.CAN.AddReplay";
        internal const string FeaturePlatformCANAddMonitor = "BusNavigator.Platform.CAN.AddMonitor";
        internal const string FeaturePlatformCANAddLogging = "BusNavigator.Platform.CAN.AddLogging";
        internal const string FeaturePlatformCANStartReplay = "BusNavigator.Platform.CAN.StartReplay";
        internal const string FeaturePlatformCANStartMonitoring = "BusNavigator.Platform.CAN.StartMonitoring";
        internal const string FeaturePlatformCANStartLogging = "BusNavigator.Platform.CAN.StartLogging";
        /// <summary>
        /// Read by FeatureInformation.CheckFeaturePlatformCANCreateLayout.
        /// </summary>
        internal const string FeaturePlatformCANCreateLayout = "BusNavigator.Platform.CAN.CreateLayout";

        // BusNavigator.Platform.CAN.AddExperimentalMessage
        // BusNavigator.Platform.CAN.ActivateExperimentalMessage
        internal const string FeaturePlatformCANAddExperimentalMessage = "BusNavigator.Platform.CAN.AddExperimentalMessage";
        /// <summary>
        /// FeatureInformation.Feature has no member for this pair, so these two are checked by
        /// their string value and not through the enum-based overload.
        /// </summary>
        internal const string FeaturePlatformCANActivateExperimentalMessage = "BusNavigator.Platform.CAN.ActivateExperimentalMessage";

        // BusNavigator.PCBusInterface.LIN.AddFilter
        // BusNavigator.PCBusInterface.LIN.AddReplay
        // BusNavigator.PCBusInterface.LIN.AddMonitor
        // BusNavigator.PCBusInterface.LIN.AddLogging
        // BusNavigator.PCBusInterface.LIN.StartReplay
        // BusNavigator.PCBusInterface.LIN.StartMonitoring
        // BusNavigator.PCBusInterface.LIN.StartLogging
        // BusNavigator.PCBusInterface.LIN.CreateLayout
        internal const string FeaturePcBusInterfaceLINAddFilter = "BusNavigator.PCBusInterface.LIN.AddFilter";
        /// <summary>
        /// The value spells PCBusInterface in capitals, like
        /// FeatureInformation.PlatformType.PCBusInterface, while the constant names use
        /// PcBusInterface; only the string value takes part in the lookup.
        /// </summary>
        internal const string FeaturePcBusInterfaceLINAddReplay = "BusNavigator.PCBusInterface.LIN.AddReplay";
        internal const string FeaturePcBusInterfaceLINAddMonitor = "BusNavigator.PCBusInterface.LIN.AddMonitor";
        internal const string FeaturePcBusInterfaceLINAddLogging = "BusNavigator.PCBusInterface.LIN.AddLogging";
        internal const string FeaturePcBusInterfaceLINStartReplay = "BusNavigator.PCBusInterface.LIN.StartReplay";
        internal const string FeaturePcBusInterfaceLINStartMonitoring = "BusNavigator.PCBusInterface.LIN.StartMonitoring";
        internal const string FeaturePcBusInterfaceLINStartLogging = "BusNavigator.PCBusInterface.LIN.StartLogging";
        /// <summary>
        /// Read by FeatureInformation.CheckFeaturePCBusInterfaceLINCreateLayout.
        /// </summary>
        internal const string FeaturePcBusInterfaceLINCreateLayout = "BusNavigator.PCBusInterface.LIN.CreateLayout";

        // BusNavigator.PCBusInterface.FLX.AddFilter
        // BusNavigator.PCBusInterface.FLX.AddReplay
        // BusNavigator.PCBusInterface.FLX.AddMonitor
        // BusNavigator.PCBusInterface.FLX.AddLogging
        // BusNavigator.PCBusInterface.FLX.StartReplay
        // BusNavigator.PCBusInterface.FLX.StartMonitoring
        // BusNavigator.PCBusInterface.FLX.StartLogging
        // BusNavigator.PCBusInterface.FLX.CreateLayout
        internal const string FeaturePcBusInterfaceFLXAddFilter = "BusNavigator.PCBusInterface.FLX.AddFilter";
        internal const string FeaturePcBusInterfaceFLXAddReplay = "BusNavigator.PCBusInterface.FLX.AddReplay";
        internal const string FeaturePcBusInterfaceFLXAddMonitor = "BusNavigator.PCBusInterface.FLX.AddMonitor";
        internal const string FeaturePcBusInterfaceFLXAddLogging = "BusNavigator.PCBusInterface.FLX.AddLogging";
        internal const string FeaturePcBusInterfaceFLXStartReplay = "BusNavigator.PCBusInterface.FLX.StartReplay";
        internal const string FeaturePcBusInterfaceFLXStartMonitoring = "BusNavigator.PCBusInterface.FLX.StartMonitoring";
        internal const string FeaturePcBusInterfaceFLXStartLogging = "BusNavigator.PCBusInterface.FLX.StartLogging";
        /// <summary>
        /// The same string is also produced by IsFeatureEnabled(PlatformType.PCBusInterface,
        /// BusType.FLX, Feature.CreateLayout).
        /// </summary>
        internal const string FeaturePcBusInterfaceFLXCreateLayout = "BusNavigator.PCBusInterface.FLX.CreateLayout";

        // BusNavigator.PCBusInterface.ETH.AddFilter
        // BusNavigator.PCBusInterface.ETH.AddReplay
        // BusNavigator.PCBusInterface.ETH.AddMonitor
        // BusNavigator.PCBusInterface.ETH.AddLogging
        // BusNavigator.PCBusInterface.ETH.StartReplay
        // BusNavigator.PCBusInterface.ETH.StartMonitoring
        // BusNavigator.PCBusInterface.ETH.StartLogging
        // BusNavigator.PCBusInterface.ETH.CreateLayout
        internal const string FeaturePcBusInterfaceETHAddFilter = "BusNavigator.PCBusInterface.ETH.AddFilter";
        internal const string FeaturePcBusInterfaceETHAddReplay = "BusNavigator.PCBusInterface.ETH.AddReplay";
        internal const string FeaturePcBusInterfaceETHAddMonitor = "BusNavigator.PCBusInterface.ETH.AddMonitor";
        internal const string FeaturePcBusInterfaceETHAddLogging = "BusNavigator.PCBusInterface.ETH.AddLogging";
        internal const string FeaturePcBusInterfaceETHStartReplay = "BusNavigator.PCBusInterface.ETH.StartReplay";
        internal const string FeaturePcBusInterfaceETHStartMonitoring = "BusNavigator.PCBusInterface.ETH.StartMonitoring";
        internal const string FeaturePcBusInterfaceETHStartLogging = "BusNavigator.PCBusInterface.ETH.StartLogging";
        /// <summary>
        /// Read by FeatureInformation.CheckFeaturePCBusInterfaceETHCreateLayout.
        /// </summary>
        internal const string FeaturePcBusInterfaceETHCreateLayout = "BusNavigator.PCBusInterface.ETH.CreateLayout";

        // BusNavigator.PCBusInterface.CAN.AddFilter
        // BusNavigator.PCBusInterface.CAN.AddReplay
        // BusNavigator.PCBusInterface.CAN.AddMonitor
        // BusNavigator.PCBusInterface.CAN.AddLogging
        // BusNavigator.PCBusInterface.CAN.StartReplay
        // BusNavigator.PCBusInterface.CAN.StartMonitoring
        // BusNavigator.PCBusInterface.CAN.StartLogging
        // BusNavigator.PCBusInterface.CAN.CreateLayout
        internal const string FeaturePcBusInterfaceCANAddFilter = "BusNavigator.PCBusInterface.CAN.AddFilter";
        /// <summary>
        /// The PCBusInterface CAN group has no experimental-message entries; those exist only under
        /// the Platform prefix.
        /// </summary>
        internal const string FeaturePcBusInterfaceCANAddReplay = "BusNavigator.PCBusInterface.CAN.AddReplay";
        internal const string FeaturePcBusInterfaceCANAddMonitor = "BusNavigator.PCBusInterface.CAN.AddMonitor";
        internal const string FeaturePcBusInterfaceCANAddLogging = "BusNavigator.PCBusInterface.CAN.AddLogging";
        internal const string FeaturePcBusInterfaceCANStartReplay = "BusNavigator.PCBusInterface.CAN.StartReplay";
        internal const string FeaturePcBusInterfaceCANStartMonitoring = "BusNavigator.PCBusInterface.CAN.StartMonitoring";
        internal const string FeaturePcBusInterfaceCANStartLogging = "BusNavigator.PCBusInterface.CAN.StartLogging";
        /// <summary>
        /// Read by FeatureInformation.CheckFeaturePCBusInterfaceCANCreateLayout.
        /// </summary>
        internal const string FeaturePcBusInterfaceCANCreateLayout = "BusNavigator.PCBusInterface.CAN.CreateLayout";

        // Operator Mode
        // -------------
        // ProductMode.Operator
        internal const string CdngOperatormode = "ProductMode.Operator";

        // Base
        // -------------
        // ProductMode.Developer
        internal const string CdngBase = "ProductMode.Developer";

        // BusNavigator
        // ------------
        // ProductMode.BusNavigator
        internal const string BusNavigatorFeature = "ProductMode.BusNavigator";
    }
}
