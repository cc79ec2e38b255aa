// Stand-in for the host application's library torneTec.Common.VariableFramework: the modern variable-description model.
using System.Collections.Generic;

namespace torneTec.Common.VariableFramework.VariableDescriptionModel
{
    public partial interface IVariableDescription
    {
        string Name { get; }
        torneTec.Common.BasicVarDesc.IVDVariableDescription VarDescWrapper { get; }
    }

    public partial interface IGroup
    {
        IReadOnlyDictionary<string, IGroup> SubGroups { get; }
    }

    public partial interface ISamplingPeriod
    {
        double Period { get; }
    }

    public partial interface ISdfVariableDescriptionContainerPartData
    {
        IEnumerable<ISamplingPeriod> SamplingPeriods { get; }
    }

    public partial interface IFormatSpecificData
    {
        ISdfVariableDescriptionContainerPartData SdfData { get; }
    }

    public partial interface IVariableDescriptionContainerPart
    {
        IGroup RootGroup { get; }
        IFormatSpecificData FormatSpecificData { get; }
    }
}
