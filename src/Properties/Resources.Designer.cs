namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Properties
{
    /// <summary>
    /// A strongly-typed resource class for looking up the adapter's localized strings (Resources.resx).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Could not increment the following variable: {0}.
        /// </summary>
        internal static string CouldNotIncrementTheFollowingVariable => ResourceManager.GetString("CouldNotIncrementTheFollowingVariable");

        /// <summary>
        /// Looks up a localized string similar to The column sets could not be read: the file is not a supported column set file.
        /// </summary>
        internal static string GlobalSettingsServiceReadColumnSetsFromFileUnsupportedFile => ResourceManager.GetString("GlobalSettingsServiceReadColumnSetsFromFileUnsupportedFile");

        /// <summary>
        /// Looks up a localized string similar to Loading bus configuration....
        /// </summary>
        internal static string LoadBusConfiguration => ResourceManager.GetString("LoadBusConfiguration");

        /// <summary>
        /// Looks up a localized string similar to The operation is not supported.
        /// </summary>
        internal static string TheOperationIsNotSupported => ResourceManager.GetString("TheOperationIsNotSupported");
    }
}
