/*
 * Plain container for the platform, storage, raster and variable parts of a variable identifier,
 * with settable string properties and no validation.
 */
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper
{
    internal class VariableIdentifierElements
    {
        public string Platform { get; set; }
        public string Storage { get; set; }
        public string Raster { get; set; }
        public string Variable { get; set; }

        public VariableIdentifierElements()
        {

        }
        /// <summary>
        /// Copies all four strings, so later changes to either object do not affect the other.
        /// </summary>
        public VariableIdentifierElements(VariableIdentifierElements variableIdentifierElements)
        {
            Platform = variableIdentifierElements.Platform;
            Storage = variableIdentifierElements.Storage;
            Raster = variableIdentifierElements.Raster;
            Variable = variableIdentifierElements.Variable;
        }
    }
}
