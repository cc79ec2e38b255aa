/*
 * Reports whether CAN FD is configured for a user object. For device systems whose platform
 * exposes device properties, the answer comes from a boolean device property. Otherwise it comes
 * from whether the object sits below a CAN FD controller.
 */
using torneTec.BusNavigator.Data.Model.Base.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Enums;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces;
using torneTec.BusNavigator.Data.Model.Extensions;
using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;
using torneTec.BusNavigator.Data.Model.Features.Interfaces;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib;
using torneTec.BusNavigatorBusNavigatorCommonTypes.Services.MonitorService.Validators;
using torneTec.InterfaceDefinitions.PlatformManagement;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.MonitorService.Validators
{
    internal class CanFdFeatureValidator : ICanFdFeatureValidator
    {
        private IUserObject userObject;
        /// <summary>
        /// The "__ForConnect" variant below is read while the platform is connected, and this plain
        /// one otherwise.
        /// </summary>
        private static readonly string DevicePropertyForCanFd = "CANSettings_FD";
        private static readonly string DevicePropertyForCanFdConnected = "CANSettings_FD__ForConnect";

        public CanFdFeatureValidator(IUserObject userObject)
        {
            this.userObject = userObject;
        }

        /// <summary>
        /// Returns false when there is no bus configuration. It also returns false for a device
        /// system whose Platform is not an IPlatformObject, because neither branch then assigns a
        /// value.
        /// </summary>
        public bool IsCanFdConfigured()
        {
            var canFdConfigured = false;

            var busConfig = userObject.GetParent<IBusConfiguration>();
            if (busConfig != null)
            {
                if (busConfig.SystemType == Business.Enums.SystemType.Device)
                {
                    if (busConfig.Platform is IPlatformObject platformObject)
                    {
                        if (platformObject.PoInternalInterfaces is IDeviceProperties deviceProps)
                        {
                            canFdConfigured = PlatformManagementHelper.IsPlatformInPfmConnected(platformObject)
                                ? deviceProps.GetPropertyValue<bool>(DevicePropertyForCanFdConnected)
                                : deviceProps.GetPropertyValue<bool>(DevicePropertyForCanFd);
                        }
                        else
                        {
                            canFdConfigured = userObject.IsBelowCanFdController();
                        }
                    }
                }
                else
                {
                    canFdConfigured = userObject.IsBelowCanFdController();
                }
            }

            return canFdConfigured;
        }

        /// <summary>
        /// Drops the user object reference. After this, IsCanFdConfigured cannot run.
        /// </summary>
        public void Dispose()
        {
            userObject = null;
        }
    }
}
