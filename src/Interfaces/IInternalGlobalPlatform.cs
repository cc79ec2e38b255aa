using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services;
using System;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces
{
  /// <summary>
  /// Internal view of a platform that has a bus navigator experiment attached. Its events cover
  /// connection, going offline and online, and each stage of a variable description's life for this
  /// platform: newly created, to be reloaded, reloading, reloaded, to be added, adding, added, to
  /// be activated, activating and activated. Every variable description event passes the sender,
  /// the description, the device name and a success flag, so a handler can react to a failed stage
  /// as well as a successful one. The interface declares only the events; the order in which an
  /// implementation raises them is not fixed here.
  /// </summary>
  public interface IInternalGlobalPlatform : IInternalPlatform, INameable
  {
    #region ApplicationPlatform events

    /// <summary>
    /// Occurs after the platform has been connected successfully.
    /// </summary>
    event EventHandler PlatformConnected;
    /// <summary>
    /// Occurs after the platform has been disconnected successfully.
    /// </summary>
    event EventHandler PlatformDisconnected;


    /// <summary>
    /// Occurs when a platform variable description is newly created for this platform.
    /// </summary>
    event VariableDescrEventHandler VariableDescriptionNewlyCreatedForGlobalPlatform;
    /// <summary>
    /// Occurs when a platform variable description is to be reloaded for this platform.
    /// </summary>
    event VariableDescrEventHandler VariableDescriptionToBeReloadedForGlobalPlatform;
    /// <summary>
    /// Occurs when a platform variable description is reloading for this platform.
    /// </summary>
    event VariableDescrEventHandler VariableDescriptionReloadingForGlobalPlatform;
    /// <summary>
    /// Occurs when a platform variable description is successfully reloaded for this platform.
    /// </summary>
    event VariableDescrEventHandler VariableDescriptionReloadedForGlobalPlatform;
    /// <summary>
    /// Occurs when a platform variable description is to be added for this platform.
    /// </summary>
    event VariableDescrEventHandler VariableDescriptionToBeAddedForGlobalPlatform;
    /// <summary>
    /// Occurs when a platform variable description is currently being added for this platform.
    /// </summary>
    event VariableDescrEventHandler VariableDescriptionAddingForGlobalPlatform;
    /// <summary>
    /// Occurs when a platform variable description is successfully added for this platform.
    /// </summary>
    event VariableDescrEventHandler VariableDescriptionAddedForGlobalPlatform;
    /// <summary>
    /// Occurs when a platform variable description is to be activated for this platform.
    /// </summary>
    event VariableDescrEventHandler VariableDescriptionToBeActivatedForGlobalPlatform;
    /// <summary>
    /// Occurs when a platform variable description is currently being activated for this platform.
    /// </summary>
    event VariableDescrEventHandler VariableDescriptionActivatingForGlobalPlatform;
    /// <summary>
    /// Occurs when a platform variable description is successfully activated for this platform.
    /// </summary>
    event VariableDescrEventHandler VariableDescriptionActivatedForGlobalPlatform;

    /// <summary>
    /// Occurs after the platform is going to go offline successfully.
    /// </summary>
    event EventHandler PlatformGoingOffline;
    /// <summary>
    /// Occurs after the platform went offline successfully.
    /// </summary>
    event EventHandler PlatformWentOffline;
    /// <summary>
    /// Occurs after the platform went online successfully.
    /// </summary>
    event EventHandler PlatformWentOnline;

    #endregion


    /// <summary>
    /// Gets the bus navigator experiment.
    /// </summary>
    /// <value>The bus navigator experiment.</value>
    BnExperiment BnExperiment { get; }

  }
}
