// Stand-in for the host application's library torneTec.ControlDesk.VariablesManagementInterfaces: the variables management service.
using System.Collections.Generic;
using System.ComponentModel;
using torneTec.Common.BasicVarDesc;
using torneTec.Common.VariableFramework.VariableDescriptionModel;
using torneTec.ControlDesk.VariablesManagementInterfaces.Model;

namespace torneTec.ControlDesk.VariablesManagementInterfaces
{
    public partial interface IVariablesManagement
    {
        IVmExperiment ActiveExperiment { get; }

        IVarDescWrapperConverter VarDescWrapperConverter { get; }

        IVmOptions Options { get; }
    }

    public partial interface IVmExperiment
    {
        IDictionary<string, IVmPlatform> Platforms { get; }

        string GetPlatformIdOfVariableDescription(IVDVariableDescription variableDescription);

        IVDVariableDescription GetActiveLegacyVariableDescriptionOfPlatform(string platformId);
    }

    public partial interface IVmPlatform
    {
        string Id { get; }

        IDictionary<string, Model.IVariableDescription> VariableDescriptions { get; }
    }

    public partial interface IVarDescWrapperConverter
    {
        IVariableDescriptionContainerPart GetModernForLegacy(IVDVariableDescription variableDescription);
    }

    public partial interface IVmOptions
    {
        System.Drawing.Color AlternatingRowColor { get; }

        event PropertyChangedEventHandler OptionChanged;
    }
}

namespace torneTec.ControlDesk.VariablesManagementInterfaces.Model
{
    using torneTec.Common.BasicVarDesc;

    public partial interface IVariableDescription
    {
        string Name { get; }

        IVDVariableDescription VarDescWrapper { get; }
    }

    public partial interface IVariableDescription
    {
        string SourceFilePath { get; }
    }

    public partial interface IVariableDescription
    {
        IVariableDescriptionContainer Container { get; }
    }
}
