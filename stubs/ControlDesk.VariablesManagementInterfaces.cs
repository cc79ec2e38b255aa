// Stand-in for the host application's library torneTec.ControlDesk.VariablesManagementInterfaces: the experiment's platforms and variable descriptions.
using System.Collections.Generic;
using torneTec.Common.BasicVarDesc;
using torneTec.Common.VariableFramework.VariableDescriptionModel;
using torneTec.ControlDesk.VariablesManagementInterfaces.Model;

namespace torneTec.ControlDesk.VariablesManagementInterfaces
{
    public partial interface IVariablesManagement
    {
        IExperiment ActiveExperiment { get; }

        IVarDescWrapperConverter VarDescWrapperConverter { get; }
    }

    public partial interface IExperiment
    {
        IDictionary<string, IPlatform> Platforms { get; }

        string GetPlatformIdOfVariableDescription(IVDVariableDescription variableDescription);

        IVDVariableDescription GetActiveLegacyVariableDescriptionOfPlatform(string platformId);
    }

    public partial interface IVarDescWrapperConverter
    {
        IVariableDescriptionContainerPart GetModernForLegacy(IVDVariableDescription variableDescription);
    }
}

namespace torneTec.ControlDesk.VariablesManagementInterfaces.Model
{
    using torneTec.Common.BasicVarDesc;

    public partial interface IPlatform
    {
        string Id { get; }

        IDictionary<string, IVariableDescription> VariableDescriptions { get; }
    }

    public partial interface IVariableDescription
    {
        string Name { get; }

        IVDVariableDescription VarDescWrapper { get; }
    }
}
