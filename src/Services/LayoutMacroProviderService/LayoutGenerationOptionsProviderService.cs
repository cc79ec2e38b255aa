/*
 * Holds layout-generation settings: name macros, a custom folder path, and instrument size limits
 * and adjustment flags. The instance asks BusNavigatorServiceProvider to register it under
 * ILayoutGenerationOptionsProvider when it is constructed. The size limits and adjustment flags
 * can only be changed through the Set methods, and they start at 0 and false.
 */
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.LayoutMacroProviderService
{
    using torneTec.BusNavigator.BusNavigatorCommonTypes;
    using torneTec.BusNavigator.BusNavigatorCommonTypes.Services;

    public class LayoutGenerationOptionsProviderService : ILayoutGenerationOptionsProvider
    {
        public string GatewayLayoutNameMacro { get; set; } = string.Empty;

        /// <summary>
        /// Unlike the other name macros, this one and the next two have no initializer, so they
        /// start as null rather than an empty string.
        /// </summary>
        public string InspectionLayoutNameMacro { get; set; }

        public string ManipulationLayoutNameMacro { get; set; }

        public string CompactLayoutNameMacro { get; set; }

        public string RxLayoutNameMacro { get; set; } = string.Empty;

        public string StatusLayoutNameMacro { get; set; } = string.Empty;

        public string TxLayoutNameMacro { get; set; } = string.Empty;

        public string CustomFolderPath { get; set; } = string.Empty;

        public LayoutGenerationOptionsProviderService()
        {
            var serviceProvider = new BusNavigatorServiceProvider();
            // TryAddService is called on a fresh provider instance during construction, so
            // registration is attempted as a side effect of creating the object.
            serviceProvider.TryAddService(this, typeof(ILayoutGenerationOptionsProvider));
        }

        public bool EnableWidthAdjustment { get; private set; }

        public bool EnableHeightAdjustment { get; private set; }

        public int MinimumInstrumentHeight { get; private set; }

        public int MinimumInstrumentWidth { get; private set; }

        /// <summary>
        /// Values are stored as given, with no range check, so zero or negative values are
        /// accepted.
        /// </summary>
        public void SetMinimumInstrumentHeight(int value)
        {
            this.MinimumInstrumentHeight = value;
        }

        public void SetMinimumInstrumentWidth(int value)
        {
            this.MinimumInstrumentWidth = value;
        }

        public void SetEnableWidthAdjustment(bool value)
        {
            this.EnableWidthAdjustment = value;
        }

        public void SetEnableHeightAdjustment(bool value)
        {
            this.EnableHeightAdjustment = value;
        }

        public bool IncludeAllSignalsInRxLayouts
        {
            get;
            set;
        }
    }
}
