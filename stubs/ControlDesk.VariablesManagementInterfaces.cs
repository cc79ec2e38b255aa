// Stand-in for the host application's library torneTec.ControlDesk.VariablesManagementInterfaces: the experiment's platforms and their variable descriptions.
using System.Collections.Generic;
using torneTec.Common.BasicVarDesc;
using torneTec.Common.VariableFramework.VariableDescriptionModel;

namespace torneTec.ControlDesk.VariablesManagementInterfaces
{
    public partial interface IVariablesManagement
    {
        torneTec.ControlDesk.VariablesManagementInterfaces.Model.IVariablesManagementExperiment ActiveExperiment { get; }
        torneTec.ControlDesk.VariablesManagementInterfaces.Model.IVarDescWrapperConverter VarDescWrapperConverter { get; }
    }
}

namespace torneTec.ControlDesk.VariablesManagementInterfaces.Model
{
    public partial interface IVariablesManagementPlatform
    {
        string Id { get; }
        IReadOnlyDictionary<string, IVariableDescription> VariableDescriptions { get; }
    }

    public partial interface IVariablesManagementExperiment
    {
        IReadOnlyDictionary<string, IVariablesManagementPlatform> Platforms { get; }
        string GetPlatformIdOfVariableDescription(IVDVariableDescription variableDescription);
        IVDVariableDescription GetActiveLegacyVariableDescriptionOfPlatform(string platformId);
    }

    public partial interface IVarDescWrapperConverter
    {
        IVariableDescriptionContainerPart GetModernForLegacy(IVDVariableDescription variableDescription);
    }
}
