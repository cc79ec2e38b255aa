using torneTec.Common.BasicVarDesc;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.SP
{
    /// <summary>
    /// A variable description that the adapter can link to a bus configuration. Its Configuration
    /// value is what the bus manager wrapper loads.
    /// </summary>
    public interface IBnVariableDescription
    {
        /// <summary>
        /// Gets the configuration.
        /// </summary>
        /// <value>The configuration.</value>
        string Configuration { get; }

        /// <summary>
        /// Gets the name of the platform.
        /// </summary>
        /// <value>The name of the platform.</value>
        string PlatformName { get; }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        /// <value>The display name.</value>
        string DisplayName { get; }

        /// <summary>
        /// Gets the variable description.
        /// </summary>
        /// <value>The variable description.</value>
        IVDVariableDescription VariableDescription { get; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        string Name { get; }

        /// <summary>
        /// Deletes this instance.
        /// </summary>
        void Delete();

        /// <summary>
        /// Saves this instance.
        /// </summary>
        void Save();
    }
}
