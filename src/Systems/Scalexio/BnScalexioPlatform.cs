/*
 * Extends BnPlatformBase with a single linked-variable description that callers can read and
 * replace through a public property.
 */
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.Scalexio
{
  internal class BnScalexioPlatform : BnPlatformBase
  {
    protected BnScalexioLinkedVariableDescription bnScalexioLinkedVariableDescription;

    /// <summary>
    /// The property reads and writes the protected field directly, so subclasses can also change
    /// the value without going through it.
    /// </summary>
    public BnScalexioLinkedVariableDescription BnScalexioLinkedVariableDescription
    {
      get { return bnScalexioLinkedVariableDescription; }
      set { bnScalexioLinkedVariableDescription = value; }
    }

    #region Constructor

    public BnScalexioPlatform() { }

    #endregion

  }
}
