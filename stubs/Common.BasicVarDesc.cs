// Stand-in for the host application's library torneTec.Common.BasicVarDesc: the legacy variable description interfaces.
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Runtime.CompilerServices;
using System;

namespace torneTec.Common.BasicVarDesc
{
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using torneTec.ProjectExperimentInternalLib5;

    public enum VDVariableDescriptionTypeConstants
    {
        vdVariableDescriptionTypeSingle,
        vdVariableDescriptionTypeGroup,
        vdVariableDescriptionTypeMultiProcessor,
    }

    public enum VDVariableTypeConstants
    {
        enumVDScalar,
        enumVDMeasurement,
        enumVDValueBlock,
        enumVDMeasurementArray,
        VDVariableTypeDependentSignal = 0,
        VD_SCALAR_VALUE = 0,
    }

    public partial interface IVDVariableDescription
    {
        IVDInformation Information { get; }

        RelatedFiles RelatedFiles { get; }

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
        string FileType { get; set; }

        string FilePathName { get; set; }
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

    public partial interface IVDDeviceInfos : IEnumerable
    {
    }

    public partial interface IVDDeviceInfo
    {
        string ProcessorName { get; }

        int ServiceID { get; }
    }

    public enum VDByteOrderConstants
    {
        VDByteOrderLittleEndian = 0,
        VDByteOrder_FixedLittleEndian = 0,
        vdByteOrderLittleEndian = 0,
        VD_LITTLE_ENDIAN = 0,
        VDByteOrderLSB = 0,
        VDByteOrderBigEndian = 1,
        VDByteOrderMSB = 1,
        vdByteOrderMotorola = 1,
        vdByteOrderUndefined = 2,
    }

    public enum VDAccessibilityConstants
    {
        VDAccessibility_READ = 0,
        VDReadAccess = 0,
        VDWriteAccess = 1,
        VD_ACCESSIBILITY_SYS_READWRITE = 2,
        VDEmulatorReadAsPhysValue = 3,
    }

    public enum VDDependentSignalTypes
    {
        VDDependentSignalTypeInput = 0,
        VD_DEPSIG_TYPE_VARIABLE = 0,
    }

    public enum VDDependentSignalConversionModes
    {
        VDDependentSignalConversionSingleValue = 0,
        VDDependentSignalConversionIndividual = 1,
        VD_DEPSIG_CONVMODE_INPUT_CONVERSION_REQUESTED = 2,
    }

    public enum VDAddressModeConstants
    {
        VDAddressMode_Linear = 1,
        VVDAddressMode1 = 1,
        vdAddressModeAbsolute,
        vdSymbolic,
        vdRaw,
    }

    public enum VDAlignmentConstants
    {
        VVDAlignment1 = 1,
        VVDAlignment2 = 2,
        VVDAlignment4 = 4,
        VVDAlignment8 = 8,
    }

    public enum VDGroupOptionsType
    {
        VD_GRPOPT_AUTOSTORE = 1,
    }

    public enum VDValidationLevelConstants
    {
        VD_VALIDATION_LEVEL_DIAGNOSTIC,
    }

    public partial interface IVDValidationResult
    {
        string PropertyName { get; }
        string Reason { get; }
    }

    /// <summary>The findings of a validation; the stand-in checks nothing, so it holds none.</summary>
    public partial class ValidationResults : IEnumerable
    {
        private readonly List<IVDValidationResult> results = new List<IVDValidationResult>();

        public IEnumerator GetEnumerator() => results.GetEnumerator();
    }

    public partial interface IVDUserData
    {
        void SetCustomProperty(string name, object value);
    }

    public partial interface IVDVariableDescription
    {
        IVDScalings Scalings { get; }
        IVDTypedefs Typedefs { get; }
        IVDFormulas Formulas { get; }
    }

    public partial interface IVDBlockGroup
    {
        string Name { get; set; }
        string PathName { get; }
        string Description { get; set; }
        uint GroupOptionsBitfield { get; set; }
        object Parent { get; }
        IVDVariables Variables { get; }
        IVDVariableDescription VariableDescription { get; }
    }

    public partial interface BlockGroup : IVDBlockGroup
    {
    }

    public partial interface IVDBlockGroups : IEnumerable<IVDBlockGroup>
    {
        [IndexerName("Entry")]
        IVDBlockGroup this[string name] { get; }
        IVDBlockGroup Item(string name);
        int Count { get; }
        void Add(BlockGroup blockGroup);
        void Remove(string name);
        void Remove(IVDBlockGroup blockGroup);
    }

    public partial class LimitInfo
    {
        public double Min { get; set; }
        public double Max { get; set; }
        public double MinWeak { get; set; }
        public double MaxWeak { get; set; }
    }

    public partial interface IVDVariable : IVDUserData
    {
        string Name { get; set; }
        string Description { get; set; }
        string UniqueName { get; }
        object Parent { get; }
        VDByteOrderConstants ByteOrder { get; set; }
        LimitInfo LimitInfo { get; }
        uint BitOffset { get; set; }
        uint BitCount { get; set; }
        uint FlagsBitfield { get; set; }
        ValidationResults Validate(VDValidationLevelConstants level);
    }

    public partial interface IVDScalar : IVDVariable
    {
        IVDScaling Scaling { get; set; }
    }

    public partial interface IVDVirtualVariable : IVDVariable
    {
        IVDScaling Scaling { get; set; }
        Formula Formula { get; set; }
        IVDDependentSignals InputSignals { get; }
        IVDDependentSignals OutputSignals { get; }
    }

    public partial interface IVDVariables : IEnumerable<IVDVariable>
    {
        [IndexerName("Entry")]
        IVDVariable this[string name] { get; }
        IVDVariable Item(string name);
        int Count { get; }
        IVDVariable Add(IVDVariable variable);
        void AddReference(IVDVariable variable);
        void Remove(IVDVariable variable);
    }

    public partial interface IVDDependentSignal
    {
        string Name { get; set; }
        VDDependentSignalTypes Type { get; set; }
        object Value { get; set; }
        int Temporary { get; set; }
        IVDVariable Parent { get; }
    }

    public partial interface DependentSignal : IVDDependentSignal
    {
    }

    public partial interface IVDDependentSignals : IEnumerable<IVDDependentSignal>
    {
        IVDDependentSignal this[int index] { get; }
        IVDDependentSignal Add(DependentSignal signal);
    }

    public partial interface IVDFormula
    {
        string Name { get; set; }
        string Description { get; set; }
        string Formula { get; set; }
        int Temporary { get; set; }
        IVDFormulaParameters FormulaParameters { get; }
        ValidationResults Validate(VDValidationLevelConstants level);
    }

    public partial interface Formula : IVDFormula
    {
    }

    public partial interface FormulaParameter
    {
        string Name { get; set; }
        int Temporary { get; set; }
    }

    public partial interface IVDFormulaParameters : IEnumerable<FormulaParameter>
    {
        void Add(FormulaParameter parameter);
    }

    public partial interface IVDFormulas : IEnumerable<Formula>
    {
        [IndexerName("Entry")]
        Formula this[string name] { get; }
        Formula Add(Formula formula);
        void Remove(Formula formula);
    }

    public partial interface IVDScaling
    {
        string Name { get; }
        ValidationResults Validate(VDValidationLevelConstants level);
    }

    public partial interface IVDScalings : IEnumerable<IVDScaling>
    {
        [IndexerName("Entry")]
        IVDScaling this[string name] { get; }
        IVDScaling Item(string name);
        IVDScaling Add(IVDScaling scaling);
        void Remove(IVDScaling scaling);
    }

    public partial interface IVDTypedef
    {
        string Name { get; set; }
        string Description { get; set; }
        torneTec.Common.DataTypes.BaseType BaseType { get; set; }
        uint SizeInBytes { get; }
        ValidationResults Validate(VDValidationLevelConstants level);
    }

    public partial interface Typedef : IVDTypedef
    {
    }

    public partial interface IVDTypedefs : IEnumerable<IVDTypedef>
    {
        IVDTypedef Item(string name);
        IVDTypedef Add(IVDTypedef typedef);
    }

    /// <summary>A named collection that keeps insertion order and finds by name (null when absent).</summary>
    public partial class VDNamedList<T> : IEnumerable<T> where T : class
    {
        protected readonly List<T> items = new List<T>();
        private readonly Func<T, string> nameOf;

        public VDNamedList(Func<T, string> nameOf)
        {
            this.nameOf = nameOf;
        }

        [IndexerName("Entry")]

        public T this[string name] => items.FirstOrDefault(i => nameOf(i) == name);

        public T Item(string name) => this[name];

        public int Count => items.Count;

        public IEnumerator<T> GetEnumerator() => items.ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class VariableDescriptionClass : IVDVariableDescription
    {
        public VariableDescriptionClass(string name)
        {
            Information = new InformationClass { Name = name };
            RootNode = new BlockGroupClass { Name = string.Empty, Owner = this };
            Variables = new DescriptionVariables(this);
        }

        public IVDInformation Information { get; }
        public IVDBlockGroup RootNode { get; }
        public IVDVariables Variables { get; }
        public IVDScalings Scalings { get; } = new ScalingsClass();
        public IVDTypedefs Typedefs { get; } = new TypedefsClass();
        public IVDFormulas Formulas { get; } = new FormulasClass();
        public RelatedFilesClass RelatedFiles { get; } = new RelatedFilesClass();
        public DeviceInfosClass DeviceInfos { get; } = new DeviceInfosClass();
        RelatedFiles IVDVariableDescription.RelatedFiles => RelatedFiles;
        IVDDeviceInfos IVDVariableDescription.DeviceInfos => DeviceInfos;
    }

    /// <summary>The related files; a walk over them reads a snapshot, so a file added during the walk does not end it.</summary>
    public partial class RelatedFilesClass : List<IVDRelatedFile>, RelatedFiles
    {
        IEnumerator<IVDRelatedFile> IEnumerable<IVDRelatedFile>.GetEnumerator() => GetRange(0, Count).GetEnumerator();
    }

    public partial class DeviceInfosClass : List<IVDDeviceInfo>, IVDDeviceInfos
    {
    }

    public partial class InformationClass : IVDInformation
    {
        public string Name { get; set; }
        public VDVariableDescriptionTypeConstants Type { get; set; }
        public string CreatorName { get; set; }
    }

    /// <summary>The description's variables, found by their unique name (group path plus name).</summary>
    public partial class DescriptionVariables : IVDVariables
    {
        private readonly IVDVariableDescription owner;

        public DescriptionVariables(IVDVariableDescription owner)
        {
            this.owner = owner;
        }

        private static IEnumerable<IVDVariable> All(IVDBlockGroup group) =>
            group.Variables.Where(v => v.Parent == group).Concat(group.SubGroups.SelectMany(All));

        [IndexerName("Entry")]

        public IVDVariable this[string name] => Item(name);
        public IVDVariable Item(string name) => All(owner.RootNode).FirstOrDefault(v => v.UniqueName == name);
        public int Count => All(owner.RootNode).Count();
        public IVDVariable Add(IVDVariable variable) => owner.RootNode.Variables.Add(variable);
        public void AddReference(IVDVariable variable) => owner.RootNode.Variables.AddReference(variable);
        public void Remove(IVDVariable variable) => ((variable.Parent as IVDBlockGroup)?.Variables)?.Remove(variable);
        public IEnumerator<IVDVariable> GetEnumerator() => All(owner.RootNode).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class BlockGroupClass : BlockGroup
    {
        public BlockGroupClass()
        {
            SubGroups = new BlockGroupsClass(this);
            Variables = new VariablesClass(this);
        }

        public string Name { get; set; }
        public string Description { get; set; }
        public uint GroupOptionsBitfield { get; set; }
        public object Parent { get; set; }
        /// <summary>Set on the root node only: the description it belongs to.</summary>
        public IVDVariableDescription Owner { get; set; }
        public IVDBlockGroups SubGroups { get; }
        public IVDVariables Variables { get; }

        public string PathName
        {
            get
            {
                var parent = Parent as IVDBlockGroup;
                return parent == null || string.IsNullOrEmpty(parent.PathName) ? Name : parent.PathName + "/" + Name;
            }
        }

        public IVDVariableDescription VariableDescription => Owner ?? (Parent as IVDBlockGroup)?.VariableDescription;
    }

    public partial class BlockGroupsClass : VDNamedList<IVDBlockGroup>, IVDBlockGroups
    {
        private readonly BlockGroupClass owner;

        public BlockGroupsClass(BlockGroupClass owner) : base(g => g.Name)
        {
            this.owner = owner;
        }

        public void Add(BlockGroup blockGroup)
        {
            ((BlockGroupClass)blockGroup).Parent = owner;
            items.Add(blockGroup);
        }

        public void Remove(string name) => items.Remove(this[name]);

        public void Remove(IVDBlockGroup blockGroup) => items.Remove(blockGroup);
    }

    public partial class VariablesClass : VDNamedList<IVDVariable>, IVDVariables
    {
        private readonly IVDBlockGroup owner;

        public VariablesClass(IVDBlockGroup owner) : base(v => v.Name)
        {
            this.owner = owner;
        }

        public IVDVariable Add(IVDVariable variable)
        {
            ((VariableBase)variable).Parent = owner;
            items.Add(variable);
            return variable;
        }

        public void AddReference(IVDVariable variable) => items.Add(variable);

        public void Remove(IVDVariable variable) => items.Remove(variable);
    }

    public abstract partial class VariableBase : IVDVariable
    {
        public Dictionary<string, object> CustomProperties { get; } = new Dictionary<string, object>();
        public string Name { get; set; }
        public string Description { get; set; }
        public object Parent { get; set; }
        public string UniqueName => Parent is IVDBlockGroup group && !string.IsNullOrEmpty(group.PathName) ? group.PathName + "/" + Name : Name;
        public VDByteOrderConstants ByteOrder { get; set; }
        public IVDTypedef Typedef { get; set; }
        public LimitInfo LimitInfo { get; } = new LimitInfo();
        public VDAccessibilityConstants Accessibility { get; set; }
        public uint BitOffset { get; set; }
        public uint BitCount { get; set; }
        public uint FlagsBitfield { get; set; }
        public int Temporary { get; set; }
        public IVDScaling Scaling { get; set; }
        public IVDVariableAddressInfo AddressInfo { get; set; }
        public IVDDisplayInfo DisplayInfo { get; set; }
        public VDVariableTypeConstants Type { get; set; }
        public IVDVariableDescription VariableDescription => (Parent as IVDBlockGroup)?.VariableDescription;
        public torneTec.Common.DataTypes.BaseType BaseType => Typedef.BaseType;

        public void SetCustomProperty(string name, object value) => CustomProperties[name] = value;

        public ValidationResults Validate(VDValidationLevelConstants level) => new ValidationResults();
    }

    public partial class ScalarClass : VariableBase, IVDScalar
    {
    }

    public partial class VirtualVariableClass : VariableBase, IVDVirtualVariable
    {
        public VirtualVariableClass()
        {
            InputSignals = new DependentSignalsClass(this);
            OutputSignals = new DependentSignalsClass(this);
        }

        public Formula Formula { get; set; }
        public IVDDependentSignals InputSignals { get; }
        public IVDDependentSignals OutputSignals { get; }
    }

    public partial class DependentSignalClass : DependentSignal
    {
        public string Name { get; set; }
        public VDVariableTypeConstants ComponentType { get; set; }
        public VDDependentSignalTypes Type { get; set; }
        public VDDependentSignalConversionModes ConversionMode { get; set; }
        public object Value { get; set; }
        public int Temporary { get; set; }
        public IVDVariable Parent { get; set; }
    }

    public partial class DependentSignalsClass : IVDDependentSignals
    {
        private readonly List<IVDDependentSignal> items = new List<IVDDependentSignal>();
        private readonly IVDVariable owner;

        public DependentSignalsClass(IVDVariable owner)
        {
            this.owner = owner;
        }

        public IVDDependentSignal this[int index] => items[index];

        public IVDDependentSignal Add(DependentSignal signal)
        {
            ((DependentSignalClass)signal).Parent = owner;
            items.Add(signal);
            return signal;
        }

        public IEnumerator<IVDDependentSignal> GetEnumerator() => items.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class FormulaClass : Formula
    {
        private readonly FormulaParametersClass parameters = new FormulaParametersClass();
        public string Name { get; set; }
        public string Description { get; set; }
        public string Formula { get; set; }
        public int Temporary { get; set; }
        public IVDFormulaParameters FormulaParameters => parameters;
        public ValidationResults Validate(VDValidationLevelConstants level) => new ValidationResults();
    }

    public partial class FormulaParameterClass : FormulaParameter
    {
        public string Name { get; set; }
        public int Size { get; set; }
        public int Temporary { get; set; }
    }

    public partial class FormulaParametersClass : IVDFormulaParameters
    {
        private readonly List<FormulaParameter> items = new List<FormulaParameter>();
        public void Add(FormulaParameter parameter) => items.Add(parameter);
        public IEnumerator<FormulaParameter> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class FormulasClass : VDNamedList<Formula>, IVDFormulas
    {
        public FormulasClass() : base(f => f.Name)
        {
        }

        public Formula Add(Formula formula)
        {
            items.Add(formula);
            return formula;
        }

        public void Remove(Formula formula) => items.Remove(formula);
    }

    public partial class LinearScalingClass : IVDScaling
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public double Factor { get; set; }
        public double Offset { get; set; }
        public string Unit { get; set; }
        public string Format { get; set; }
        public int Temporary { get; set; }
        public ValidationResults Validate(VDValidationLevelConstants level) => new ValidationResults();
    }

    public partial class ScalingsClass : VDNamedList<IVDScaling>, IVDScalings
    {
        public ScalingsClass() : base(s => s.Name)
        {
        }

        public IVDScaling Add(IVDScaling scaling)
        {
            items.Add(scaling);
            return scaling;
        }

        public void Remove(IVDScaling scaling) => items.Remove(scaling);
    }

    public partial class TypedefClass : Typedef
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public torneTec.Common.DataTypes.BaseType BaseType { get; set; }
        public uint DepositBitfield { get; set; }
        public VDAddressModeConstants AddressMode { get; set; }
        public VDAlignmentConstants Alignment { get; set; }

        /// <summary>The size the base type takes.</summary>
        public uint SizeInBytes
        {
            get
            {
                switch (BaseType)
                {
                    case torneTec.Common.DataTypes.BaseType.BaseTypeUInt8:
                    case torneTec.Common.DataTypes.BaseType.BaseTypeInt8:
                        return 1;
                    case torneTec.Common.DataTypes.BaseType.BaseTypeUInt16:
                    case torneTec.Common.DataTypes.BaseType.BaseTypeInt16:
                        return 2;
                    case torneTec.Common.DataTypes.BaseType.BaseTypeUInt32:
                    case torneTec.Common.DataTypes.BaseType.BaseTypeInt32:
                    case torneTec.Common.DataTypes.BaseType.BaseTypeFloat32:
                        return 4;
                    default:
                        return 8;
                }
            }
        }

        public ValidationResults Validate(VDValidationLevelConstants level) => new ValidationResults();
    }

    public partial class TypedefsClass : VDNamedList<IVDTypedef>, IVDTypedefs
    {
        public TypedefsClass() : base(t => t.Name)
        {
        }

        public IVDTypedef Add(IVDTypedef typedef)
        {
            items.Add(typedef);
            return typedef;
        }
    }

    public enum VDOperationEventsConstants
    {
        VD_OPERATION_IMPORT,
    }

    public enum VDDatabaseTypeConstants
    {
        VDDatabaseTypeDeviceVariables,
    }

    public partial interface IVDInformation
    {
        string CreatorName { get; }
    }

    public partial interface IVDRelatedFiles
    {
        void Add(IVDRelatedFile file);
    }

    public partial interface RelatedFiles : IVDRelatedFiles
    {
    }

    public partial interface IVDRelatedFile
    {
        string CreatedBy { get; set; }

        string Description { get; set; }

        DateTime FileDate { get; set; }

        IVDVariableDescription VariableDescription { get; }
    }

    /// <summary>A related file as the host creates it: holds what it is given.</summary>
    public partial class RelatedFileClass : IVDRelatedFile
    {
        public string FileType { get; set; }

        public string FilePathName { get; set; }

        public string CreatedBy { get; set; }

        public string Description { get; set; }

        public DateTime FileDate { get; set; }

        public IVDVariableDescription VariableDescription { get; set; }
    }

    public partial interface VariableDescription : IVDVariableDescription
    {
    }

    public partial interface IVDDatabaseInformation
    {
        VDDatabaseTypeConstants Type { get; }
    }

    public partial interface Database
    {
        IVDDatabaseInformation Information { get; }
    }

    public partial interface DatabaseManager
    {
    }

    /// <summary>
    /// The host's database manager. There is one per application, so every instance offers the same connection
    /// points; the host's part raises the manager events.
    /// </summary>
    public partial class DatabaseManagerClass : DatabaseManager, IConnectionPointContainer
    {
        private static readonly ConnectionPointContainer Shared = new ConnectionPointContainer();

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) => Shared.FindConnectionPoint(ref riid, out ppCP);

        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) => Shared.EnumConnectionPoints(out ppEnum);

        public void RaiseNewDatabase(Database database) => Shared.Raise<_IVDDatabaseManagerEvents>(s => s.OnNewDatabase(database));

        public void RaiseOpenDatabase(Database database) => Shared.Raise<_IVDDatabaseManagerEvents>(s => s.OnOpenDatabase(database));
    }

    /// <summary>A database as the host opens it: holds its information; the host's part raises its conversion events.</summary>
    public partial class DatabaseClass : ConnectionPointContainer, Database
    {
        public DatabaseInformationClass Information { get; } = new DatabaseInformationClass();

        IVDDatabaseInformation Database.Information => Information;

        public void RaiseBeginConversion(VDOperationEventsConstants operation, VariableDescription variableDescription, string fileName, object options) =>
            Raise<_IVDDatabaseConversionEvents>(s => s.OnBeginConversion(operation, variableDescription, fileName, options));

        public void RaiseEndConversion(VDOperationEventsConstants operation, VariableDescription variableDescription, string fileName, object options) =>
            Raise<_IVDDatabaseConversionEvents>(s => s.OnEndConversion(operation, variableDescription, fileName, options));
    }

    public partial class DatabaseInformationClass : IVDDatabaseInformation
    {
        public VDDatabaseTypeConstants Type { get; set; }
    }

    [Guid("6A3C1E10-0B7D-4C61-9F0E-0D8D9E7F1A01")]
    public partial interface _IVDDatabaseManagerEvents
    {
        void OnNewDatabase(Database pDatabase);

        void OnOpenDatabase(Database pDatabase);
    }

    [Guid("6A3C1E10-0B7D-4C61-9F0E-0D8D9E7F1A02")]
    public partial interface _IVDDatabaseEvents
    {
        void OnClose();

        void OnOpen();

        void OnSave();
    }

    [Guid("6A3C1E10-0B7D-4C61-9F0E-0D8D9E7F1A03")]
    public partial interface _IVDDatabaseConversionEvents
    {
        void OnBeginConversion(VDOperationEventsConstants eOperation, VariableDescription piVariableDescription, string bstrFileName, object piOptions);

        void OnEndConversion(VDOperationEventsConstants eOperation, VariableDescription piVariableDescription, string bstrFileName, object piOptions);
    }

    public partial interface IVDVariableDescription
    {
        object Parent { get; }
    }

    public partial class VariableDescriptionClass : VariableDescription
    {
        public object Parent { get; set; }
    }
}
