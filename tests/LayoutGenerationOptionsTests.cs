using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.LayoutMacroProviderService;
using Xunit;

namespace BusNavigatorConfigurationAdapter.Tests
{
    [Collection("Host")]
    public class LayoutGenerationOptionsTests
    {
        [Fact]
        public void OptionsSetOnTheServiceReachTheLayoutGenerator()
        {
            var provider = new BusNavigatorServiceProvider();
            provider.TryRemoveService(typeof(ILayoutGenerationOptionsProvider));
            var service = new LayoutGenerationOptionsProviderService();
            try
            {
                service.RxLayoutNameMacro = "%PLATFORM%_Rx";
                service.SetMinimumInstrumentHeight(40);
                service.SetMinimumInstrumentWidth(120);
                service.SetEnableHeightAdjustment(true);

                var options = BusNavigatorServiceProvider.GetService<ILayoutGenerationOptionsProvider>();
                Assert.Equal("%PLATFORM%_Rx", options.RxLayoutNameMacro);
                Assert.Equal(40, options.MinimumInstrumentHeight);
                Assert.Equal(120, options.MinimumInstrumentWidth);
                Assert.True(options.EnableHeightAdjustment);
                Assert.False(options.EnableWidthAdjustment);
            }
            finally
            {
                provider.TryRemoveService(typeof(ILayoutGenerationOptionsProvider));
            }
        }
    }
}
