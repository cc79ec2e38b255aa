namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Ntf
{
    using torneTec.BusNavigator.BusConfigurationManager.Interfaces;
    using torneTec.BusNavigator.Services.ErrorService;

    /// <summary>
    /// Hands the bus configuration manager the error service of the experiment it loads for, so
    /// the manager's load and update messages reach the adapter's error reporting.
    /// </summary>
    public class ErrorMessageDisplayer : IErrorMessageDisplayer
    {
        public ErrorMessageDisplayer(IErrorMessageService errorMessageService)
        {
            this.ErrorMessageService = errorMessageService;
        }

        /// <summary>
        /// The service messages are shown through; null when none was registered.
        /// </summary>
        public IErrorMessageService ErrorMessageService { get; }
    }
}
