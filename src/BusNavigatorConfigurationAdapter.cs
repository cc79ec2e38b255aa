using System;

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
}
