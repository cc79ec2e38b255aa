// Stand-in for the host application's library torneTec.Common.BasicVarDesc: the legacy variable description interfaces.
using System.Collections;

namespace torneTec.Common.BasicVarDesc
{
    public enum BaseType
    {
        btChar,
        btUInt8,
        btInt16,
        btUInt16,
        btInt32,
        btUInt32,
        btInt64,
        btUInt64,
        btFloat,
        btDouble,
        btBool,
    }

    public enum VDAddressModeConstants
    {
        vdSymbolic,
        vdRaw,
    }

    public enum VDVariableDescriptionTypeConstants
    {
        vdVariableDescriptionTypeSingle,
        vdVariableDescriptionTypeGroup,
        vdVariableDescriptionTypeMultiProcessor,
    }

    public partial interface IVDVariableDescription
    {
        IVDInformation Information { get; }

        IEnumerable RelatedFiles { get; }

        IVDVariables Variables { get; }

        IVDBlockGroup RootNode { get; }

        IEnumerable DeviceInfos { get; }
    }

    public partial interface IVDVariableDescriptionGroup
    {
        IEnumerable VariableDescriptions { get; }
    }

    public partial interface IVDInformation
    {
        VDVariableDescriptionTypeConstants Type { get; }
    }

    public partial interface IVDRelatedFile
    {
        string FileType { get; }

        string FilePathName { get; }
    }

    public partial interface IVDVariables
    {
        IVDVariable Item(string name);
    }

    public partial interface IVDBlockGroups
    {
        IVDBlockGroup Item(string name);
    }

    public partial interface IVDBlockGroup
    {
        IVDBlockGroups SubGroups { get; }
    }

    public partial interface IVDVariable
    {
        IVDVariableAddressInfo AddressInfo { get; }

        IVDVariableDescription VariableDescription { get; }

        IVDTypedef Typedef { get; }

        BaseType BaseType { get; }
    }

    public partial interface IVDTypedef
    {
        VDAddressModeConstants AddressMode { get; }
    }

    public partial interface IVDVariableAddressInfo
    {
        object AddressSafe { get; }

        object AddressOffsetSafe { get; }
    }

    public partial interface IVDDeviceInfo
    {
        string ProcessorName { get; }

        int ServiceID { get; }
    }
}
