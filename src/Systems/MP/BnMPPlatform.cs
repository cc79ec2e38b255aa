/*
 * Extends the platform base with a linked MP variable description that can be read and replaced
 * freely.
 */
using System.Windows.Forms;
using torneTec.Common.MessageHandler;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.MP
{
  /// <summary>
  /// Implementation of the platform interface for the MP platform
  /// </summary>
  public class BnMPPlatform : BnPlatformBase
  {
    #region Members
    /// <summary>
    /// Protected, so subclasses may set it directly without going through the property.
    /// </summary>
    protected BnMPLinkedVariableDescription bnMpLinkedVariableDescription;
    #endregion

    #region Properties
    /// <summary>
    /// Has no checks, no events on change, and may be null.
    /// </summary>
    public BnMPLinkedVariableDescription BnMpLinkedVariableDescription
    {
      get
      {
        return bnMpLinkedVariableDescription;
      }
      set
      {
        bnMpLinkedVariableDescription = value;
      }
    }

    #endregion
  }
}
