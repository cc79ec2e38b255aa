using torneTec.Common.BasicVarDesc;
using torneTec.InterfaceDefinitions.PlatformManagement.Automation;
using PlatformManagement = torneTec.InterfaceDefinitions.PlatformManagement.Automation;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers
{
  #region Handlers for Events

  /// <summary>
  /// A variable description event handler.
  /// </summary>
  public delegate void VariableDescriptionEventHandler(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded);

  #endregion
}
