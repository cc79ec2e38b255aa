/*
 * Decides whether the bus statistic feature is available for a monitor or logger, and returns the
 * first failing reason as an error message. The checks run in order. The protocol must map to CAN
 * or FlexRay (code 2060). The object must sit below a controller (2061). Its bus configuration
 * must be a platform, a device, or an adapter whose controller is a bus manager on CAN or FlexRay
 * (2062).
 */
using torneTec.BusNavigator.Business.Enums;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Extensions;
using torneTec.BusNavigator.Data.Model.Bus.Enums;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager;
using torneTec.BusNavigator.Data.Model.Extensions;
using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.BusNavigatorBusNavigatorCommonTypes.Services.MonitorService.Validators;
using torneTec.BusNavigator.Data.Model.Features.Interfaces;
using torneTec.BusNavigator.Services.ErrorService;
using System.Collections.Generic;
using System.Linq;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ErrorMessageService;
using torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib;
using torneTec.InterfaceDefinitions.PlatformManagement;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.MonitorService.Validators
{
    internal class BusStatisticFeatureValidator : IBusStatisticFeatureValidator
    {
        private IUserObject userObject;
        public BusStatisticFeatureValidator(IMonitor monitor)
        {
            userObject = monitor;
        }

        public BusStatisticFeatureValidator(ILogging logger)
        {
            userObject = logger;
        }

        /// <summary>
        /// message is null whenever the result is true. Otherwise it holds the code of the first
        /// check that failed, and later checks are not run.
        /// </summary>
        public bool IsBusStatisticFeatureAvailable(out IErrorMessage message)
        {
            message = null;
            var busType = userObject.ProtocolType.ConvertToAutomationBusType();
            if (!SupportedBusTypes.Contains(busType))
            {
                message = new BusErrorMessage
                {
                    DialogInfo = DialogFormat.Ok,
                    MessageCode = 2060,
                    MessageParameter = new string[] { busType.GetDisplayString() },
                    Severity = Severity.Error
                };
                return false;
            }
            if (userObject.GetParent<IController>() == null)
            {
                message = new BusErrorMessage
                {
                    DialogInfo = DialogFormat.Ok,
                    MessageCode = 2061,
                    Severity = Severity.Error
                };
               return false;
            }
            if (!IsPlatformOrDeviceBusStatisticCapable(userObject))
            {
                message = new BusErrorMessage
                {
                    DialogInfo = DialogFormat.Ok,
                    MessageCode = 2062,
                    Severity = Severity.Error
                };
                return false;
            }
            return true;
        }

        /// <summary>
        /// No bus configuration yields false, as does an adapter without a bus manager controller.
        /// The adapter branch repeats the CAN or FlexRay test, but against the controller's own bus
        /// type instead of the user object's protocol.
        /// </summary>
        private static bool IsPlatformOrDeviceBusStatisticCapable(IUserObject userObject)
        {
            var busConfig = userObject.GetParent<IBusConfiguration>();
            if (busConfig != null)
            {
                switch (busConfig.SystemType)
                {
                    case SystemType.Platform:
                    case SystemType.Device:
                        return true;
                    case SystemType.Adapter:
                        var myController = userObject.GetParent<IController>();
                        if (myController != null)
                        {
                            var myBusType = myController.GetBusType();

                            if (myController is IBmIdentifier)
                            {
                                if ( (myBusType == Data.Model.Bus.Enums.BusType.CAN) ||
                                    (myBusType == Data.Model.Bus.Enums.BusType.FlexRay) ) 
                                            return true; 
                            }
                        }
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// An iterator property that is enumerated again on every access. Contains walks its two
        /// values.
        /// </summary>
        private static IEnumerable<Data.Model.Bus.Enums.BusType> SupportedBusTypes
        {
            get
            {
                yield return Data.Model.Bus.Enums.BusType.CAN;
                yield return Data.Model.Bus.Enums.BusType.FlexRay;
            }
        }
        
        /// <summary>
        /// Drops the user object reference. After this, the availability check cannot run.
        /// </summary>
        public void Dispose()
        {
            userObject = null;
        }
    }
}
