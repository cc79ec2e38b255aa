/*
 * Answers feature-flag questions by asking the IDSFeatureManager obtained from
 * ServiceProviderHelper whether an identifier string is enabled. Identifiers either come from
 * FeatureDefinitionConstants or are assembled from the nested enums. The product-mode checks are
 * combined to detect a standalone BusNavigator.
 */
using torneTec.Common.FeatureManager;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper
{
    internal class FeatureInformation
    {
        internal enum PlatformType
        {
            PCBusInterface,
            Platform
        }

        /// <summary>
        /// Inside this class it hides other BusType types, and its member names become the bus
        /// segment of the identifier.
        /// </summary>
        internal enum BusType
        {
            Undefined,
            CAN,
            LIN,
            FLX,
            ETH
        }

        internal enum Feature
        {
            Undefined,
            AddFilter,
            AddReplay,
            AddMonitor,
            AddLogging,
            StartReplay,
            StartMonitoring,
            StartLogging,
            CreateLayout
        }

        /// <summary>
        /// Enum values format by their names. For example, (PCBusInterface, CAN, StartLogging)
        /// gives BusNavigator.PCBusInterface.CAN.StartLogging, which equals
        /// FeaturePcBusInterfaceCANStartLogging.
        /// </summary>
        internal static bool IsFeatureEnabled(PlatformType platformType, BusType busType, Feature feature)
        {
            return IsFeatureEnabled(string.Format("BusNavigator.{0}.{1}.{2}", 
                platformType, busType, feature));
        }

        /// <summary>
        /// The service is fetched on every call. If it is unavailable, the feature counts as
        /// disabled instead of raising an error.
        /// </summary>
        private static bool IsFeatureEnabled(string identifier)
        {
            bool isFeatureEnabled = false;
            IDSFeatureManager featureManager = null;

            featureManager = ServiceProviderHelper.GetService<IDSFeatureManager>();
            if (featureManager != null)
            {
                isFeatureEnabled = featureManager.IsFeatureEnabled(identifier);
            }

            return isFeatureEnabled;
        }

        internal static bool CheckFeaturePlatformLINCreateLayout()
        {
            return IsFeatureEnabled(FeatureDefinitionConstants.FeaturePlatformLINCreateLayout);
        }

        internal static bool CheckFeaturePlatformFLXCreateLayout()
        {
            return IsFeatureEnabled(FeatureDefinitionConstants.FeaturePlatformFLXCreateLayout);
        }

        internal static bool CheckFeaturePlatformCANCreateLayout()
        {
            return IsFeatureEnabled(FeatureDefinitionConstants.FeaturePlatformCANCreateLayout);
        }

        internal static bool CheckFeaturePCBusInterfaceLINCreateLayout()
        {
            return IsFeatureEnabled(FeatureDefinitionConstants.FeaturePcBusInterfaceLINCreateLayout);
        }

        internal static bool CheckFeaturePCBusInterfaceETHCreateLayout()
        {
            return IsFeatureEnabled(FeatureDefinitionConstants.FeaturePcBusInterfaceETHCreateLayout);
        }

        internal static bool CheckFeaturePCBusInterfaceCANCreateLayout()
        {
            return IsFeatureEnabled(FeatureDefinitionConstants.FeaturePcBusInterfaceCANCreateLayout);
        }

        internal static bool IsOperatorModeActive()
        {
            return IsFeatureEnabled(FeatureDefinitionConstants.CdngOperatormode);
        }

        internal static bool IsBusNavigator()
        {
            return IsFeatureEnabled(FeatureDefinitionConstants.BusNavigatorFeature);
        }

        internal static bool IsControlDeskBasic()
        {
            return IsFeatureEnabled(FeatureDefinitionConstants.CdngBase);
        }

        /// <summary>
        /// True only when the operator and developer product modes are both off and the
        /// BusNavigator mode is on. Because &amp;&amp; short-circuits from left to right, the
        /// feature manager may be asked one to three times.
        /// </summary>
        internal static bool IsBusNavigatorStandalone()
        {
            return (!IsOperatorModeActive() && !IsControlDeskBasic() && IsBusNavigator());
        }
    }
}
