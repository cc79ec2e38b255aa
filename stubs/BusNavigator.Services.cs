// Stand-in for the host application's library torneTec.BusNavigator.Services: the service interfaces the adapter implements.
namespace torneTec.BusNavigator.Services.LocalExperimentSettingsService
{
    public partial interface ILocalExperimentSettingsService
    {
        void SetWindowPlacement(string key, string placement);
    }
}
