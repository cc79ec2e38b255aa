using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Exceptions;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Profiling;
using torneTec.Common.MessageHandler;
using torneTec.InterfaceDefinitions.PlatformManagement.Automation;
using System;
using torneTec.BusNavigator.BusConfigurationDocument.Network;
using torneTec.BusNavigator.Automation;
using torneTec.BusNavigator.BusNavigatorValueAccess;
using PlatformManagement = torneTec.InterfaceDefinitions.PlatformManagement.Automation;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter
{
  /// <summary>
  /// A processor state.
  /// </summary>
  public enum DSProcessorState
  {
    /// <summary>
    /// Processor is disabled.
    /// </summary>
    Disabled = 0,
    /// <summary>
    /// Processor is enabled.
    /// </summary>
    Enabled = 1
  }

  /// <summary>
  /// A processor type.
  /// </summary>
  public enum DSProcessorType
  {
    /// <summary>
    /// DS1005 processor type.
    /// </summary>
    DS1005 = 0,
    /// <summary>
    /// DS1006 processor type.
    /// </summary>
    DS1006 = 1,
    /// <summary>
    /// DS1401 processor type.
    /// </summary>
    DS1401 = 2,
    /// <summary>
    /// DS1103 processor type.
    /// </summary>
    DS1103 = 3,
    /// <summary>
    /// DS2510 processor type.
    /// </summary>
    DS2510 = 4,
    /// <summary>
    /// DSRTPC processor type.
    /// </summary>
    DSRTPC = 5,
  };

  /// <summary>
  /// A system type.
  /// </summary>
  public enum DSSystemType
  {
    /// <summary>
    /// Multi processor system type.
    /// </summary>
    MultiProcessorSystem = 0,
    /// <summary>
    /// Single processor system type.
    /// </summary>
    SingleProcessorSystem = 1,
  };


  /// <summary>
  /// A callback handler for OnDirty event.
  /// </summary>
  /// <param name="dirty">Status of configuration indicating whether dirty or not.</param>
  public delegate void OnDirtyEventHandler(bool dirty);
}
