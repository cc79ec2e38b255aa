using torneTec.Common.BasicVarDesc;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers
{
  #region Handlers for Events

  /// <summary>
  /// A variable description event handler.
  /// </summary>
  public delegate void VariableDescrEventHandler(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded);

  #endregion
}
