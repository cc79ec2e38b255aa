namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers
{
  /// <summary>
  /// A callback handler for OnDirty event.
  /// </summary>
  /// <param name="dirty">Status of configuration indicating whether dirty or not.</param>
  public delegate void OnDirtyEventHandler(bool dirty);
}
