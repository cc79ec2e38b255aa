/*
 * Decides whether an operation on a feature (monitoring, logging, replay, filter, layout) may run
 * for a given configuration object and bus type. RequestOperation derives the platform from the
 * object's enclosing bus configuration, then runs its validators in a fixed order and stops at the
 * first failure. Each validator posts at most one error message through the error message service
 * unless suppressErrors is set, so a rejected request yields at most one message. The platform and
 * version tables are hard-coded in switch statements. The constructor registers the instance in
 * the service provider.
 */
using System;
using System.Linq;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Messages;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ErrorMessageService;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services;
using torneTec.BusNavigator.BusConfigurationDocument;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Enums;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager;
using torneTec.BusNavigator.Data.Model.Configuration.Interfaces;
using torneTec.BusNavigator.Data.Model.Extensions;
using torneTec.BusNavigator.Data.Model.Features.Interfaces;
using torneTec.BusNavigator.Data.Model.UserObjects;
using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;
using torneTec.BusNavigator.Services.ErrorService;
using torneTec.InterfaceDefinitions.PlatformManagement;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.FeatureInfoService
{
  /// What feature is supported for which context and on which platform.
  public class OperationRequestService : IOperationRequestService
  {
    /// <summary>
    /// Registers this instance under IOperationRequestService through a provider created only for
    /// this call, so other code can resolve it by interface.
    /// </summary>
    public OperationRequestService()
    {

      var serviceProvider = new BusNavigatorServiceProvider();

      serviceProvider.TryAddService(this, typeof(IOperationRequestService));
    }

    /// <summary>
    /// Returns true only if every check passes, in this order: bus type, feature, operator mode,
    /// license, blockset version (Platform category only), then data-model context. For example, an
    /// Eth bus on AutoBox fails the first check, posts IDS_BUSTYPE_NOT_VALID_FOR_PLATFORM and skips
    /// the rest.
    /// </summary>
    public bool RequestOperation(IBnObject obj, Feature feature, BusType busType, UserObjectOperation userObjectOperation, bool suppressErrors = false)
    {
      bool isValid = true;

      PfmPlatformType platformType = GetPlatformType(obj);

      bool isOperatorModeActive = IsOperatorModeActive();

      // This mapping runs before any validation, so a platform type it does not list throws
      // ArgumentOutOfRangeException instead of producing an error message.
      FeatureInformation.PlatformType featurePlatformType = GetFeaturePlatformTypeForPlatform(platformType);

      isValid = ValidateThatBusTypeIsSupportedByPlatform(busType, platformType, suppressErrors);
      if (isValid)
      {
        isValid = ValidateThatFeatureIsSupportedByPlatform(feature, platformType, suppressErrors);
      }

      if (isValid)
      {
        isValid = ValidateIfUserObjectOperationIsAllowedInOperatorMode(feature,
          userObjectOperation,
          suppressErrors,
          isOperatorModeActive);
      }

      if (isValid)
      {
        isValid = ValidateIfUserObjectOperationIsLicensedForPlatformAndBusType(feature, busType, userObjectOperation, featurePlatformType, suppressErrors);
      }

      // Eth passes the bus-type check only on PCBusInterface3, which maps to the PCBusInterface
      // category, and FlexRay always fails that check, so only CAN or LIN can reach the version
      // check. This keeps its ArgumentOutOfRangeException branch unreachable from here.
      if (isValid && featurePlatformType == FeatureInformation.PlatformType.Platform)
      {
        isValid = ValidateThatRtModelSupportsMonitoringForBusType(obj, feature, busType, platformType, suppressErrors);
      }

      if (isValid)
      {
        isValid = ValidateThatFeatureIsSupportedForGivenDataModelContext(obj, feature, suppressErrors);
      }

      return isValid;
    }

    /// <summary>
    /// Objects under a bus manager controller or its filters use the bus-manager table, and all
    /// others use the general table. Either table returning false posts one generic "Unsupported
    /// Feature" exception message.
    /// </summary>
    internal bool ValidateThatFeatureIsSupportedForGivenDataModelContext(IBnObject obj, Feature feature, bool suppressErrors)
    {
      if (obj.IsBelowBusManagerController() || obj.IsBelowFilterOfBusManagerController())
      {
        if (IsFeatureSupportedbyThisContextInBusManager(obj, feature))
        {
          return true;
        }
      }
      else
      {
        if (IsFeatureSupportedbyThisContext(obj, feature))
        {
          return true;
        }
      }

      if (!suppressErrors)
      {
        ErrorHandler.CommitMessageInternal(new IDS_ERROR_EXCEPTION("Unsupported Feature"));
      }

      return false;
    }

    /// <summary>
    /// Returns true without reading a version when the parent is an IBmIdentifier or the object
    /// sits below a bus manager controller filter. Otherwise it requires the hardware's blockset
    /// version and compares it with the minimum for the platform and bus.
    /// </summary>
    internal bool ValidateThatRtModelSupportsMonitoringForBusType(IBnObject obj, Feature feature, BusType busType, PfmPlatformType platformType, bool suppressErrors)
    {
      bool isValid;

      if (obj.Parent is IBmIdentifier || obj.IsBelowFilterOfBusManagerController())
      {
        return true;
      }
      
      if (busType == BusType.CAN || busType == BusType.LIN)
      {
        // A missing hardware or blockset version is reported with the platform-unavailable
        // message, not the version message.
        bool getVersionOk = GetMMVersion(obj, busType, out int majorVersion, out int minorVersion, out int subMinorVersion);

        if (!getVersionOk)
        {
          if (!suppressErrors)
          {
            ErrorHandler.CommitMessageInternal(new IDS_ERROR_FEATURE_NOT_AVAILABLE_FOR_PLATFORM());
          }

          return false;
        }

        isValid = IsModelCapableOfMonitoring(platformType, busType, majorVersion, minorVersion, subMinorVersion);

        if (!isValid)
        {
          if (!suppressErrors)
          {
            ErrorHandler.CommitMessageInternal(new IDS_FEATURE_NOT_SUPPORTED_FOR_VERSION());
          }
        }

        return isValid;
      }
      else
      {
        // Reached for bus types other than CAN or LIN unless the early exit above applied.
        throw new ArgumentOutOfRangeException("busType", busType, null);
      }
    }

    /// <summary>
    /// Wraps the license lookup so that a refusal posts IDS_LICENSE_NOT_VALID. The lookup itself
    /// can throw for feature and operation pairs it cannot map.
    /// </summary>
    internal bool ValidateIfUserObjectOperationIsLicensedForPlatformAndBusType(Feature feature, BusType busType,
      UserObjectOperation userObjectOperation, FeatureInformation.PlatformType featurePlatformType, bool suppressErrors)
    {
      if (IsFeatureAndOperationLicensedForPlatform(feature, userObjectOperation, featurePlatformType, busType))
      {
        return true;
      }
      if (!suppressErrors)
      {
        ErrorHandler.CommitMessageInternal(new IDS_LICENSE_NOT_VALID());
      }

      return false;
    }

    /// <summary>
    /// Always passes when operator mode is off, and otherwise defers to the operator-mode table.
    /// </summary>
    internal bool ValidateIfUserObjectOperationIsAllowedInOperatorMode(Feature feature, UserObjectOperation userObjectOperation, bool suppressErrors, bool isOperatorModeActive)
    {
      if (!isOperatorModeActive)
      {
        return true;
      }

      if (IsFeatureSupportedInOperatorMode(feature, userObjectOperation))
      {
        return true;
      }
      
      if (!suppressErrors)
      {
        ErrorHandler.CommitMessageInternal(new IDS_ERROR_FEATURE_NOT_AVAILABLE_IN_OPERATOR_MODE());
      }

      return false;
    }

    internal bool ValidateThatFeatureIsSupportedByPlatform(Feature feature, PfmPlatformType platformType, bool suppressErrors)
    {
      if (IsFeatureSupportedbyPlatform(feature, platformType))
      {
        return true;
      }
      if (!suppressErrors)
      {
        ErrorHandler.CommitMessageInternal(new IDS_ERROR_FEATURE_NOT_AVAILABLE_FOR_PLATFORM());
      }

      return false;
    }

    internal bool ValidateThatBusTypeIsSupportedByPlatform(BusType busType, PfmPlatformType platformType, bool suppressErrors)
    {
      if (IsBusTypeSupportedByPlatform(busType, platformType))
      {
        return true;
      }

      if (!suppressErrors)
      {
        ErrorHandler.CommitMessageInternal(new IDS_BUSTYPE_NOT_VALID_FOR_PLATFORM());
      }

      return false;
    }

    /// <summary>
    /// Support is decided by which interface the object's direct parent implements. Replay is also
    /// refused when the nearest monitoring filter above the object is for FlexRay or Ethernet.
    /// Layout is always allowed, and unknown features are refused.
    /// </summary>
    private bool IsFeatureSupportedbyThisContext(IBnObject context, Feature feature)
    {
      
      switch (feature)
      {
        case Feature.Monitoring:
          return context.Parent is IMonitorSupport;
        case Feature.Logging:
          return context.Parent is ILoggerSupport;
        case Feature.Replay:
          return context.Parent is IReplaySupport  && !IsBelowFilter(context, ProtocolType.FlexRay) && !IsBelowFilter(context, ProtocolType.Ethernet);
        case Feature.Filter:
          return context.Parent is IMonitoringFilterSupport;
        case Feature.Layout:
          return true;
        default:
          return false;
      }
    }

    /// <summary>
    /// Repeats the bus-manager condition, so any other object gets false. Unlike the general table,
    /// Replay here is limited to CAN, and there is no filter-protocol exclusion.
    /// </summary>
    private static bool IsFeatureSupportedbyThisContextInBusManager(IBnObject context, Feature feature)
    {
      if (context.IsBelowBusManagerController() || context.IsBelowFilterOfBusManagerController())
      {
        switch (feature)
        {
          case Feature.Monitoring:
            return context.Parent is IMonitorSupport;
          case Feature.Logging:
            return context.Parent is ILoggerSupport;
          case Feature.Replay:
            return context.Parent is IReplaySupport && context.GetBusType() == BusType.CAN;
          case Feature.Filter:
            return context.Parent is IMonitoringFilterSupport;
          case Feature.Layout:
            return true;
        }
      }

      return false;
    }

    private bool IsBelowFilter(IBnObject obj, ProtocolType protocolType)
    {
      // Only the nearest IMonitoringFilter ancestor is checked. With none, the null-conditional
      // comparison is false.
      IMonitoringFilter monitoringFilter = ConfigurationHelper.GetFirstParent<IMonitoringFilter>(obj);

      if (monitoringFilter?.ProtocolType == protocolType)
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Fills the blockset version and returns true, or sets all three outputs to 0 and returns
    /// false. Hardware is looked up first among the object's ancestors.
    /// </summary>
    internal bool GetMMVersion(IBnObject obj, BusType busType, out int major, out int minor, out int subMinor)
    {
      IHardware hardware = ConfigurationHelper.GetFirstParent<IHardware>(obj); // for normal objects
      if (hardware == null)
      {
        // Without a hardware ancestor, the search moves to the bus configuration's processors. It
        // skips processors whose hardware list is null and takes the first hardware whose bus type
        // matches, in processor order.
        IBusConfiguration busConfiguration = ConfigurationHelper.GetFirstParent<IBusConfiguration>(obj); // for BusManager
        if (busConfiguration?.Processors != null)
        {
          hardware = busConfiguration.Processors
            .Select(processor => new { processor, processorHardwares = processor.Hardwares })
            .Where(entry => entry.processorHardwares != null)
            .SelectMany(entry => entry.processorHardwares, (entry, hardware) => new { entry, hardware })
            .Where(pair => pair.hardware.BusType == busType)
            .Select(pair => pair.hardware).FirstOrDefault();
        }
      }

      if (hardware?.BlocksetVersion != null)
      {
        major = hardware.BlocksetVersion.MajorVersion;
        minor = hardware.BlocksetVersion.MinorVersion;
        subMinor = hardware.BlocksetVersion.SubMinorVersion;
        return true;
      }

      major = 0;
      minor = 0;
      subMinor = 0;
      return false;
    }

    /// <summary>
    /// Resolved again on every access. The cast to the concrete ErrorMessageService throws
    /// InvalidCastException if a different implementation is registered.
    /// </summary>
    private ErrorMessageService.ErrorMessageService ErrorHandler => (ErrorMessageService.ErrorMessageService)BusNavigatorServiceProvider.GetService<IErrorMessageService>();

    
    private bool IsOperatorModeActive()
    {
      return FeatureInformation.IsOperatorModeActive();
    }

    /// <summary>
    /// Falls back to AutoBox when no bus configuration ancestor exists or its platform is not an
    /// IPlatformObject, so such objects are validated against the AutoBox rows of the tables.
    /// </summary>
    private PfmPlatformType GetPlatformType(IBnObject currentObject)
    {
      IBusConfiguration bc = currentObject.GetParent<IBusConfiguration>();
      if (bc != null)
      {
        if (bc.Platform is IPlatformObject)
        {
          IPlatformObject pf = (IPlatformObject)bc.Platform;
          return pf.ProvidedPlatformType;
        }
      }
      return PfmPlatformType.AutoBox;
    }

    /// <summary>
    /// Eth is accepted only on PCBusInterface3, and FlexRay or any other unlisted bus type falls to
    /// the default and is rejected. LIN is not listed for the PCBusInterface or Simulator
    /// platforms.
    /// </summary>
    private bool IsBusTypeSupportedByPlatform(BusType busType, PfmPlatformType platformType)
    {
      bool isBusTypeValid = false;
      switch (busType)
      {
        case BusType.Eth:
          isBusTypeValid = platformType == PfmPlatformType.PCBusInterface3;
          break;
        case BusType.CAN:
          isBusTypeValid = platformType == PfmPlatformType.PCBusInterface
                           || platformType == PfmPlatformType.AutoBox
                           || platformType == PfmPlatformType.Simulator
                           || platformType == PfmPlatformType.Minicar
                           || platformType == PfmPlatformType.MicroAutoBox3
                           || platformType == PfmPlatformType.SCALEXIO
                           || platformType == PfmPlatformType.ES3;
          break;
        case BusType.LIN:
          isBusTypeValid = platformType == PfmPlatformType.MicroAutoBox2
                           || platformType == PfmPlatformType.AutoBox
                           || platformType == PfmPlatformType.Minicar
                           || platformType == PfmPlatformType.MicroAutoBox3
                           || platformType == PfmPlatformType.SCALEXIO
                           || platformType == PfmPlatformType.ES3;
          break;
        default:
          break;
      }

      return isBusTypeValid;
    }

    /// <summary>
    /// Replay omits MicroAutoBox2. Layout omits PCBusInterface3 and ES3. Unknown features are
    /// rejected.
    /// </summary>
    private bool IsFeatureSupportedbyPlatform(Feature feature, PfmPlatformType platformType)
    {
      bool isFeatureSupported = false;
      switch (feature)
      {
        case Feature.Monitoring:
        case Feature.Logging:
        case Feature.Filter:
          isFeatureSupported = platformType == PfmPlatformType.MicroAutoBox2
                            || platformType == PfmPlatformType.PCBusInterface
                            || platformType == PfmPlatformType.PCBusInterface3
                            || platformType == PfmPlatformType.AutoBox
                            || platformType == PfmPlatformType.Simulator
                            || platformType == PfmPlatformType.Minicar
                            || platformType == PfmPlatformType.MicroAutoBox3
                            || platformType == PfmPlatformType.SCALEXIO
                            || platformType == PfmPlatformType.ES3;
          break;
        case Feature.Replay:
          isFeatureSupported = platformType == PfmPlatformType.PCBusInterface
                            || platformType == PfmPlatformType.PCBusInterface3
                            || platformType == PfmPlatformType.AutoBox
                            || platformType == PfmPlatformType.Simulator
                            || platformType == PfmPlatformType.Minicar
                            || platformType == PfmPlatformType.MicroAutoBox3
                            || platformType == PfmPlatformType.SCALEXIO
                            || platformType == PfmPlatformType.ES3;
          break;
        case Feature.Layout:
          isFeatureSupported = platformType == PfmPlatformType.MicroAutoBox2
                            || platformType == PfmPlatformType.PCBusInterface
                            || platformType == PfmPlatformType.AutoBox
                            || platformType == PfmPlatformType.Simulator
                            || platformType == PfmPlatformType.Minicar
                            || platformType == PfmPlatformType.MicroAutoBox3
                            || platformType == PfmPlatformType.SCALEXIO;
          break;
        default:
          break;
      }

      return isFeatureSupported;
    }

    /// <summary>
    /// Translates the bus type, feature and operation into FeatureInformation enums before the
    /// license query. Unmapped combinations become Undefined values, except Monitor on a non-Layout
    /// feature or an unlisted operation, which throw.
    /// </summary>
    internal bool IsFeatureAndOperationLicensedForPlatform(Feature feature, UserObjectOperation operation, 
      FeatureInformation.PlatformType featurePlatformType, BusType busType)
    {
      var featureBusType = GetFeatureBusTypeForBusType(busType);
      FeatureInformation.Feature featureFeature = GetFeatureFeatureForFeatureAndOperation(feature, operation);
      return FeatureInformation.IsFeatureEnabled(featurePlatformType, featureBusType, featureFeature);
    }

    /// <summary>
    /// Starts from true, so Start, unlisted operations and unknown features are allowed. For every
    /// listed feature, Add, Edit, Delete and Monitor are refused.
    /// </summary>
    private bool IsFeatureSupportedInOperatorMode(Feature feature, UserObjectOperation operation)
    {
      bool featureSupportedInOperationMode = true;
      switch (feature)
      {
        case Feature.Monitoring:
        case Feature.Logging:
        case Feature.Filter:
          {
            switch (operation)
            {
              case UserObjectOperation.Add:
              case UserObjectOperation.Edit:
              case UserObjectOperation.Delete:
                {
                  featureSupportedInOperationMode = false;
                  break;
                }
              case UserObjectOperation.Monitor:
                {
                  featureSupportedInOperationMode = false;
                  break;
                }
            }

            break;
          }
        case Feature.Replay:
          {
            switch (operation)
            {
              case UserObjectOperation.Add:
              case UserObjectOperation.Edit:
              case UserObjectOperation.Delete:
                {
                  featureSupportedInOperationMode = false;
                  break;
                }
              case UserObjectOperation.Start:
                {
                  featureSupportedInOperationMode = true;
                  break;
                }
              case UserObjectOperation.Monitor:
                {
                  featureSupportedInOperationMode = false;
                  break;
                }
            }

            break;
          }
        case Feature.Layout:
          {
            switch (operation)
            {
              case UserObjectOperation.Add:
              case UserObjectOperation.Edit:
              case UserObjectOperation.Delete:
                {
                  featureSupportedInOperationMode = false;
                  break;
                }
              case UserObjectOperation.Monitor:
                {
                  featureSupportedInOperationMode = false;
                  break;
                }
            }

            break;
          }
      }

      return featureSupportedInOperationMode;
    }

    /// <summary>
    /// Version thresholds compare major, then minor, then sub-minor. For CAN on AutoBox, at least
    /// 2.5.2 is required, so 2.5.1 fails. For CAN on other platforms, at least 2.5.0 is required.
    /// For LIN on any platform, at least 1.8 is required. Any other bus type returns false.
    /// </summary>
    internal bool IsModelCapableOfMonitoring(PfmPlatformType platformType, BusType busType, int majorVersion, int minorVersion, int subMinorVersion)
    {
      bool isCapable = false;
      switch (busType)
      {
        case BusType.CAN:
          {
            if (platformType == PfmPlatformType.AutoBox)
            {
              // && binds tighter than ||, so this reads as (2.5.x with x >= 2) or (2.y with y > 5)
              // or (major >= 3). For example, 2.6.0 passes, and 2.5.1 fails.
              if (majorVersion == 2 && minorVersion == 5 && subMinorVersion >= 2 || majorVersion == 2 && minorVersion > 5 || majorVersion >= 3)
              {
                isCapable = true;
              }
            }
            else if (majorVersion == 2 && minorVersion >= 5 || majorVersion >= 3)
            {
              isCapable = true;
            }

            break;
          }
        case BusType.LIN:
          {
            if (majorVersion == 1 && minorVersion >= 8 || majorVersion >= 2)
            {
              isCapable = true;
            }

            break;
          }
      }

      return isCapable;
    }

    /// <summary>
    /// Maps a user-object operation on a feature to the licensable FeatureInformation feature. Add,
    /// Edit and Delete share one license entry per feature.
    /// </summary>
    internal static FeatureInformation.Feature GetFeatureFeatureForFeatureAndOperation(Feature feature, UserObjectOperation operation)
    {
      switch(operation)
      {
        case UserObjectOperation.Add:
        case UserObjectOperation.Edit:
        case UserObjectOperation.Delete:
          switch(feature)
          {
            case Feature.Monitoring:
              return FeatureInformation.Feature.AddMonitor;
            case Feature.Logging:
              return FeatureInformation.Feature.AddLogging;
            case Feature.Replay:
              return FeatureInformation.Feature.AddReplay;
            case Feature.Filter:
              return FeatureInformation.Feature.AddFilter;
          }
          break;
        case UserObjectOperation.Start:
          switch (feature)
          {
            case Feature.Monitoring:
              return FeatureInformation.Feature.StartMonitoring;
            case Feature.Logging:
              return FeatureInformation.Feature.StartLogging;
            case Feature.Replay:
              return FeatureInformation.Feature.StartReplay;
          }
          break;
        case UserObjectOperation.Monitor:
          // Monitor is meaningful only for Layout, where it creates a layout. Any other feature
          // throws.
          if (feature != Feature.Layout) throw new ArgumentOutOfRangeException(nameof(feature));
          return FeatureInformation.Feature.CreateLayout;
        default:
          throw new ArgumentOutOfRangeException(nameof(operation));
      }

      // Reached when the inner switch has no case, for example Layout with Add or Filter with
      // Start. Undefined is then passed on to the license query.
      return FeatureInformation.Feature.Undefined;

    }

    

    /// <summary>
    /// Bus types not listed become Undefined, which is still handed to the license query instead of
    /// being rejected here.
    /// </summary>
    private FeatureInformation.BusType GetFeatureBusTypeForBusType(BusType busType)
    {
      switch (busType)
      {
        case BusType.FlexRay:
          return FeatureInformation.BusType.FLX;
        case BusType.CAN:
          return FeatureInformation.BusType.CAN;
        case BusType.LIN:
          return FeatureInformation.BusType.LIN;
        case BusType.Eth:
          return FeatureInformation.BusType.ETH;
        default:
          return FeatureInformation.BusType.Undefined;
      }
    }

    /// <summary>
    /// Groups platforms into the two license categories. PaperR5PCI and MicroLabBox are mapped here
    /// but appear in neither support table, so requests for them fail the bus-type check.
    /// </summary>
    internal FeatureInformation.PlatformType GetFeaturePlatformTypeForPlatform(PfmPlatformType platformType)
    {
      switch (platformType)
      {
        case PfmPlatformType.PCBusInterface:
        case PfmPlatformType.PCBusInterface3:
        case PfmPlatformType.PaperR5PCI:
        case PfmPlatformType.MicroAutoBox2:
          return FeatureInformation.PlatformType.PCBusInterface;
        case PfmPlatformType.SCALEXIO:
        case PfmPlatformType.MicroLabBox:
        case PfmPlatformType.MicroAutoBox3:
        case PfmPlatformType.AutoBox:
        case PfmPlatformType.Simulator:
        case PfmPlatformType.Minicar:
        case PfmPlatformType.ES3:
          return FeatureInformation.PlatformType.Platform;
        default:
          throw new ArgumentOutOfRangeException(nameof(platformType), platformType, null);
      }
    }
  }
}
