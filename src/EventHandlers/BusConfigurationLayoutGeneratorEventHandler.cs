/*
 * Decides whether an item from the bus configuration tree may get a generated layout and, if so,
 * forwards it to one of two layout generator objects obtained in the constructor. Each view method
 * first runs CheckLayoutFeature. That method finds the item's owning bus configuration and
 * hardware by walking Parent links with GetFirstParent and GetLastParentInSeries. It then asks the
 * feature-availability service whether the platform supports layouts for the relevant bus type.
 * GenerateView adds further choices by system type, bus type and item kind, and shows an error
 * dialog for several unsupported combinations. GenerateDynamicLayout uses the second generator
 * behind its own CAN-only check, while Locate forwards typed items to the first generator's locate
 * dialog.
 */
using System;
using System.Linq;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Properties;
using torneTec.BusNavigator.BusNavigatorLayoutGenerator;
using torneTec.BusNavigator.BusNavigatorLayoutGenerator2;
using torneTec.BusNavigator.Business.Enums;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Enums;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager.Ethernet;
using torneTec.BusNavigator.Data.Model.Configuration.Interfaces;
using torneTec.BusNavigator.Data.Model.Extensions;
using torneTec.BusNavigator.Data.Model.Features.Interfaces;
using torneTec.BusNavigator.Internal;
using torneTec.BusNavigator.Services.ErrorService;
using SystemType = torneTec.BusNavigator.Business.Enums.SystemType;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers
{
    /// <summary>
    /// Implements ILayoutGenerator; views are returned as object, and null means that no view was
    /// produced.
    /// </summary>
    public class BusConfigurationLayoutGeneratorEventHandler : ILayoutGenerator
    {
        /// <summary>
        /// Second generator, used only by GenerateDynamicLayout to build layouts from layout info.
        /// </summary>
        private readonly IBusNavigatorLayoutGenerator layoutGenerator2Internal;
        /// <summary>
        /// First generator, used by every other view method and by Locate.
        /// </summary>
        private BusNavigatorLayoutGenerator.BusNavigatorLayoutGenerator layoutGeneratorInternal;
        private IInternalPlatform platform;

        public BusConfigurationLayoutGeneratorEventHandler(IInternalPlatform platform)
        {
            this.platform = platform;
            this.layoutGeneratorInternal = BusNavigatorLayoutGenerator.BusNavigatorLayoutGenerator.GetInstance();
            this.layoutGenerator2Internal = BusNavigatorLayoutGenerator2.BusNavigatorLayoutGenerator.Instance();
        }

        public void Connect()
        {
        }

        public void Disconnect()
        {
        }
        /// <summary>
        /// Returns true only for gateways, processors, messages and communication matrices whose
        /// platform allows layouts; every other item type yields false. A gateway needs the bus
        /// types of both of its controllers' parent hardware to pass, while a processor passes if
        /// the platform allows any one of CAN, CAN FD or Ethernet.
        /// </summary>
        private bool CheckLayoutFeature(object item)
        {
            IBusNavigatorFeatureAvailability featureAvailability = BusNavigatorServiceProvider.GetService<IBusNavigatorFeatureAvailability>();
            bool result = false;
            if (item is IGateway gateway)
            {
                IBusConfiguration busConfiguration = GetFirstParent<IBusConfiguration>(gateway);
                IHardware controllerParent1 = (IHardware)gateway.GatewayController1.Controller.Parent;
                IHardware controllerParent2 = (IHardware)gateway.GatewayController2.Controller.Parent;
                if (featureAvailability.CheckFeaturePlatformLayout(busConfiguration.Platform, controllerParent1.BusType)
                    && featureAvailability.CheckFeaturePlatformLayout(busConfiguration.Platform, controllerParent2.BusType))
                {
                    result = true;
                }
            }
            else if (item is IProcessor processor)
            {
                IBusConfiguration busConfiguration = GetFirstParent<IBusConfiguration>(processor);
                if (featureAvailability.CheckFeaturePlatformLayout(busConfiguration.Platform, BusType.Can)
                    || featureAvailability.CheckFeaturePlatformLayout(busConfiguration.Platform, BusType.CanFd)
                    || featureAvailability.CheckFeaturePlatformLayout(busConfiguration.Platform, BusType.Ethernet))
                {
                    result = true;
                }
            }
            else
            {
                // For messages and matrices the bus type comes from the outermost hardware in the
                // first unbroken run of IHardware ancestors, and the bus configuration is searched
                // upward from that hardware.
                IHardware hardware = GetLastParentInSeries<IHardware>(item);
                IBusConfiguration busConfiguration = GetFirstParent<IBusConfiguration>(hardware);
                if (item is IMessage message && featureAvailability.CheckFeaturePlatformLayout(busConfiguration.Platform, hardware.BusType))
                {
                    // A message without the BusManager flag passes directly; a message with the
                    // flag passes only if it is also an IBmMessage, so a flagged object that is
                    // only an IMessage leaves result false.
                    if ((message.MessageType & MessageType.BusManager) == 0)
                    {
                        result = true;
                    }
                    if ((message.MessageType & MessageType.BusManager) != 0 && item is IBmMessage)
                    {
                        result = true;
                    }
                }
                else
                {
                    if (item is ICommunicationMatrix && featureAvailability.CheckFeaturePlatformLayout(busConfiguration.Platform, hardware.BusType))
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Checks only the CAN bus type for the platform of the node's parent bus configuration, so
        /// a platform that allows layouts only for other bus types fails here.
        /// </summary>
        internal bool CheckForLayoutGenerationLicense(IBnObject contextNode)
        {
            IBusNavigatorFeatureAvailability featureAvailability = BusNavigatorServiceProvider.GetService<IBusNavigatorFeatureAvailability>();
            if (featureAvailability.CheckFeaturePlatformLayout(contextNode.GetParent<IBusConfiguration>().Platform, BusType.Can))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Starts with o itself, so an object that already is a T is returned unchanged. Otherwise
        /// climbs Parent links until a T is found, and returns null once the chain reaches null or
        /// an object that is not an IBnObject.
        /// </summary>
        public static T GetFirstParent<T>(object o) where T : class
        {
            while (o is not T && o is IBnObject)
                o = (o as IBnObject).Parent;
            return o as T;
        }

        /// <summary>
        /// Finds the first T in the parent chain starting at o, then keeps climbing while the
        /// parent is also a T, and returns the highest such T. Example: for the chain message,
        /// controller (IHardware), board (IHardware), configuration, asking for IHardware returns
        /// the board, not the controller. Returns null if no T is met before the chain leaves
        /// IBnObject.
        /// </summary>
        public static T GetLastParentInSeries<T>(object o) where T : class
        {
            while (o is IBnObject)
            {
                IBnObject castObject = (IBnObject)o;
                if (castObject is T)
                {
                    while (castObject != null && castObject.Parent != null && castObject.Parent is T)
                        castObject = castObject.Parent is IBnObject ? castObject.Parent as IBnObject : null;
                    return (T)castObject;
                }
                o = (o as IBnObject).Parent;
            }

            return null;
        }

        /// <summary>
        /// The TX, inspection, manipulation and RX view methods share one pattern: if
        /// CheckLayoutFeature passes, the item is forwarded to the first generator; otherwise the
        /// result is null and no dialog is shown.
        /// </summary>
        public object GenerateTxView(object item)
        {
            if (CheckLayoutFeature(item))
            {
                return layoutGeneratorInternal.GenerateTXView(item);
            }
            return null;
        }

        public object GenerateInspectionView(object item)
        {
            if (CheckLayoutFeature(item))
            {
                return layoutGeneratorInternal.GenerateInspectionView(item);
            }
            return null;
        }

        public object GenerateManipulationView(object item)
        {
            if (CheckLayoutFeature(item))
            {
                return layoutGeneratorInternal.GenerateManipulationView(item);
            }
            return null;
        }

        /// <summary>
        /// Processors skip the system-type rules below and go straight to the generator. Any other
        /// item needs both an IHardware ancestor and an IBusConfiguration ancestor; without them
        /// null is returned with no message.
        /// </summary>
        public object GenerateView(object item, int layoutType = 0)
        {
            if (CheckLayoutFeature(item) && item is IBnObject bnObject)
            {
                if (item is IProcessor)
                {
                    return layoutGeneratorInternal.GenerateView(item, layoutType);
                }

                IHardware controller = bnObject.GetParent<IHardware>();
                if (controller != null)
                {
                    IBusConfiguration busConfiguration = bnObject.GetParent<IBusConfiguration>();
                    if (busConfiguration != null)
                    {
                        // VEOS always reports the operation as not supported, VESC always forwards
                        // to the generator, and system types not listed here return null silently.
                        switch (busConfiguration.SystemType)
                        {
                            case SystemType.VEOS:
                                {
                                    BusNavigatorServiceProvider.GetService<IErrorMessageService>().Show(System.Convert.ToInt32(CommonError.NotSupported), Severity.Error, DialogFormat.Standard, new string[] { Resources.TheOperationIsNotSupported });
                                    return null;
                                }
                            case SystemType.VSM:
                            case SystemType.VCOM:
                                {
                                    // Because of the else-if order, a bus-manager matrix never
                                    // reaches the ICommunicationMatrix branch. On buses other than
                                    // CAN and CAN FD it falls through to the break and gets null
                                    // with no dialog.
                                    if (item is IBmCommunicationMatrix)
                                    {
                                        switch (controller.BusType)
                                        {
                                            case BusType.Can:
                                            case BusType.CanFd:
                                                return layoutGeneratorInternal.GenerateView(item, layoutType);
                                        }
                                    }
                                    else if (item is ICommunicationMatrix)
                                    {
                                        switch (controller.BusType)
                                        {
                                            case BusType.Ethernet:
                                                return layoutGeneratorInternal.GenerateView(item, layoutType);
                                            case BusType.Can:
                                                // A plain CAN matrix needs at least one configured
                                                // message whose direction is Send or Receive;
                                                // otherwise the user sees a MessageNotConfigured
                                                // error and gets null.
                                                if ((item as ICommunicationMatrix).BusMessages.Any(l => l.Configured && (l.Direction == Direction.Send || l.Direction == Direction.Receive)))
                                                    return layoutGeneratorInternal.GenerateView(item, layoutType);
                                                else
                                                {
                                                    BusNavigatorServiceProvider.GetService<IErrorMessageService>().Show(Convert.ToInt32(CommonError.MessageNotConfigured), Severity.Error, DialogFormat.Standard, null);
                                                    return null;
                                                }
                                            case BusType.CanFd:
                                                {
                                                    BusNavigatorServiceProvider.GetService<IErrorMessageService>().Show(System.Convert.ToInt32(CommonError.NotSupported), Severity.Error, DialogFormat.Standard, new string[] { Resources.TheOperationIsNotSupported });
                                                    return null;
                                                }
                                            case BusType.EthernetSomeIp:
                                                {
                                                    BusNavigatorServiceProvider.GetService<IErrorMessageService>().Show(System.Convert.ToInt32(CommonError.NotSupported), Severity.Error, DialogFormat.Standard, new string[] { Resources.TheOperationIsNotSupported });
                                                    return null;
                                                }
                                        }
                                    }
                                    else if (item is IGateway)
                                    {
                                        switch (controller.BusType)
                                        {
                                            case BusType.Ethernet:
                                                {
                                                    BusNavigatorServiceProvider.GetService<IErrorMessageService>().Show(System.Convert.ToInt32(CommonError.NotSupported), Severity.Error, DialogFormat.Standard, new string[] { Resources.TheOperationIsNotSupported });
                                                    return null;
                                                }
                                            case BusType.Can:
                                                // This call passes no layoutType, so the value the
                                                // caller asked for is not forwarded for CAN
                                                // gateways.
                                                return layoutGeneratorInternal.GenerateView(item);

                                            case BusType.CanFd:
                                                {
                                                    BusNavigatorServiceProvider.GetService<IErrorMessageService>().Show(System.Convert.ToInt32(CommonError.NotSupported), Severity.Error, DialogFormat.Standard, new string[] { Resources.TheOperationIsNotSupported });
                                                    return null;
                                                }
                                            case BusType.EthernetSomeIp:
                                                {
                                                    BusNavigatorServiceProvider.GetService<IErrorMessageService>().Show(System.Convert.ToInt32(CommonError.NotSupported), Severity.Error, DialogFormat.Standard, new string[] { Resources.TheOperationIsNotSupported });
                                                    return null;
                                                }
                                        }
                                    }
                                    // Item kinds other than the three checked above, and bus types
                                    // not handled in their switches, end here and yield null
                                    // without a dialog.
                                    break;
                                }
                            case SystemType.VESC:
                                {
                                    return layoutGeneratorInternal.GenerateView(item, layoutType);
                                }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Each type test selects the matching ShowLocateDialog overload. The first test that
        /// matches wins, so an object implementing several of these interfaces is located as the
        /// earliest one listed. Types not listed are ignored.
        /// </summary>
        public void Locate(object item)
        {
            if (item is IGateway gw)
                layoutGeneratorInternal.ShowLocateDialog(gw);
            else if (item is IBmFrameGateway bmFrameGateway)
                layoutGeneratorInternal.ShowLocateDialog(bmFrameGateway);
            else if (item is IBmFrameGatewayFilter bmFrameGatewayFilter)
                layoutGeneratorInternal.ShowLocateDialog(bmFrameGatewayFilter);
            else if (item is ICommunicationMatrix commMatrix)
                layoutGeneratorInternal.ShowLocateDialog(commMatrix);
            else if (item is IBmNetworkNode networkNode)
                layoutGeneratorInternal.ShowLocateDialog(networkNode);
            else if (item is IMessage msg)
                layoutGeneratorInternal.ShowLocateDialog(msg);
            else if (item is IProcessor proc)
                layoutGeneratorInternal.ShowLocateDialog(proc);
            else if (item is IBmEthernetService bmEthernetService)
                layoutGeneratorInternal.ShowLocateDialog(bmEthernetService);
            else if (item is IBmEthernetEvent bmEthernetEvent)
                layoutGeneratorInternal.ShowLocateDialog(bmEthernetEvent);
            else if (item is IBmEthernetMethod bmEthernetMethod)
                layoutGeneratorInternal.ShowLocateDialog(bmEthernetMethod);
            else if (item is IBmEthernetParameter bmEthernetParameter)
                layoutGeneratorInternal.ShowLocateDialog(bmEthernetParameter);
            else if (item is IBmPhysicalSignal bmPhysicalSignal)
                layoutGeneratorInternal.ShowLocateDialog(bmPhysicalSignal);
            else if (item is IBmSignalGroup bmSignalGroup)
                layoutGeneratorInternal.ShowLocateDialog(bmSignalGroup);
            else if (item is IBmEthernetGlobalTimeDomain bmEthernetGlobalTimeDomain)
                layoutGeneratorInternal.ShowLocateDialog(bmEthernetGlobalTimeDomain);
        }

        public object GenerateRxView(object item)
        {
            if (CheckLayoutFeature(item))
            {
                return layoutGeneratorInternal.GenerateRXView(item);
            }
            return null;
        }

        /// <summary>
        /// Unlike the other view methods, this one is gated by the license check instead of
        /// CheckLayoutFeature, and it hands the layout info to the second generator.
        /// </summary>
        public object GenerateDynamicLayout(IBnObject currentObject, ILayoutInfo dynamicLayoutInfo)
        {
            if (CheckForLayoutGenerationLicense(currentObject))
            {
                return layoutGenerator2Internal.GenerateLayoutFromXml(currentObject, dynamicLayoutInfo);
            }
            return null;
        }
    }
}
