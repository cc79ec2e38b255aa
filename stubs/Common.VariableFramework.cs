// Stand-in for the host application's library torneTec.Common.VariableFramework: the variable description model.
using System.Collections.Generic;

namespace torneTec.Common.VariableFramework.VariableDescriptionModel
{
    public partial interface IGroup
    {
        IDictionary<string, IGroup> SubGroups { get; }
    }

    public partial interface IVariableDescriptionContainerPart
    {
        IGroup RootGroup { get; }

        IFormatSpecificData FormatSpecificData { get; }
    }

    public partial interface IFormatSpecificData
    {
        ISdfVariableDescriptionContainerPartData SdfData { get; }
    }

    public partial interface ISdfVariableDescriptionContainerPartData
    {
        IEnumerable<ISamplingPeriod> SamplingPeriods { get; }
    }

    public partial interface ISamplingPeriod
    {
        double Period { get; }
    }
}
