/*
 * SyncAndPlay variable description that keeps the base SDF handling unchanged; its only
 * constructor takes a description, so IsGeneric stays false.
 */
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.SP;

using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems;
using torneTec.Common.BasicVarDesc;

public class BnSPVariableDescription : BnVariableDescriptionBase
{
    public BnSPVariableDescription(IVDVariableDescription variableDescription) : base(variableDescription)
    {
    }
}
