// Stand-in for the host application's library torneTec.Common.BasicVarDesc: the legacy variable description interfaces.
using System.Collections;
using System.Collections.Generic;

namespace torneTec.Common.BasicVarDesc
{
    public enum VDVariableDescriptionTypeConstants
    {
        vdVariableDescriptionTypeSingle,
        vdVariableDescriptionTypeGroup,
        vdVariableDescriptionTypeMultiProcessor,
    }

    public enum VDAddressModeConstants
    {
        vdAddressModeAbsolute,
    }

    public enum VDVariableTypeConstants
    {
        enumVDScalar,
        enumVDMeasurement,
        enumVDValueBlock,
        enumVDMeasurementArray,
    }

    public partial interface IVDVariableDescription
    {
        IVDInformation Information { get; }

        IVDRelatedFiles RelatedFiles { get; }

        IVDVariables Variables { get; }

        IVDBlockGroup RootNode { get; }

        IVDDeviceInfos DeviceInfos { get; }
    }

    public partial interface IVDVariableDescriptionGroup
    {
        IVDVariableDescriptions VariableDescriptions { get; }
    }

    public partial interface IVDVariableDescriptions : IEnumerable
    {
    }

    public partial interface IVDInformation
    {
        VDVariableDescriptionTypeConstants Type { get; }

        string Name { get; }
    }

    public partial interface IVDRelatedFiles : IEnumerable<IVDRelatedFile>
    {
    }

    public partial interface IVDRelatedFile
    {
        string FileType { get; }

        string FilePathName { get; }
    }

    public partial interface IVDVariables
    {
        IVDVariable Item(object index);
    }

    public partial interface IVDVariable
    {
        IVDVariableAddressInfo AddressInfo { get; }

        IVDVariableDescription VariableDescription { get; }

        IVDTypedef Typedef { get; }

        torneTec.Common.DataTypes.BaseType BaseType { get; }

        IVDScaling Scaling { get; }

        IVDDisplayInfo DisplayInfo { get; }

        VDVariableTypeConstants Type { get; }
    }

    public partial interface IVDVariableAddressInfo
    {
        object AddressSafe { get; }

        object AddressOffsetSafe { get; }
    }

    public partial interface IVDTypedef
    {
        VDAddressModeConstants AddressMode { get; }
    }

    public partial interface IVDDisplayInfo
    {
        object UnitSafe { get; }
    }

    public partial interface IVDScaling
    {
    }

    public partial interface IVDVerbalTableScaling : IVDScaling
    {
        IVDVerbalTable Table { get; }
    }

    public partial interface IVDVerbalTable : IEnumerable
    {
    }

    public partial interface IVDVerbalTableEntry
    {
        double InValue { get; }

        string OutValue { get; }
    }

    public partial interface IVDValueBlock : IVDVariable
    {
        IVDCollection Scalars { get; }
    }

    public partial interface IVDMeasurementArray : IVDVariable
    {
        IVDCollection Measurements { get; }
    }

    public partial interface IVDScalar : IVDVariable
    {
    }

    public partial interface IVDMeasurement : IVDVariable
    {
    }

    public partial interface IVDCollection
    {
        int Count { get; }
    }

    public partial interface IVDBlockGroup
    {
        IVDBlockGroups SubGroups { get; }
    }

    public partial interface IVDBlockGroups
    {
        IVDBlockGroup Item(object index);
    }

    public partial interface IVDDeviceInfos : IEnumerable
    {
    }

    public partial interface IVDDeviceInfo
    {
        string ProcessorName { get; }

        int ServiceID { get; }
    }
}
