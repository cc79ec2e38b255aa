// Stand-in for the host application's library torneTec.Common.VariableAccessLib: variable access, held in memory.
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using System;

namespace torneTec.Common.VariableAccessLib
{
    public enum VaPageIDConstants
    {
        VA_CURRPAGE,
        VA_PAGEID_USE = VA_CURRPAGE,
    }

    public delegate void IVaVariableAccessorEvents_OnValueChanged_EventHandler(VaPageIDConstants pageID);

    public partial interface IVaVariableAccessManager
    {
        IVaVariableAccessor GetVariableAccessor(IVaVariableInfo variableInfo, VaVariableAccessType accessType);

        object CreateInstance(Guid interfaceId);

        void FillDataObject(IVaVariableInfos variableInfos, IDataObject dataObject);
    }

    public partial interface IVaDeviceVariableInfoCreation
    {
        IVaVariableInfo GetVariableInfoForDeviceName(string deviceName, string variableName, string rasterName, string options);
    }

    public partial interface IVaVariableInfo
    {
    }

    public partial interface IVaVariableInfos : IEnumerable
    {
        int Count { get; }

        void Add(IVaVariableInfo variableInfo);
    }

    public partial interface IVaValue
    {
        object CurrentValue { get; set; }
    }

    public partial interface IVaVariableAccessor
    {
        IVaValue VariableConvertedValue { get; }
    }

    public partial interface IVaVariableAccessorEvents
    {
        event IVaVariableAccessorEvents_OnValueChanged_EventHandler OnValueChanged;
    }

    /// <summary>
    /// The host's variable access, held in memory: variables by device and name with one value each.
    /// A write is read back and raises the value event of every accessor on that variable. Variable
    /// infos put on a data object are stored there as "device//variable" lines under <see cref="DataFormat"/>.
    /// </summary>
    public partial class VaVariableAccessManager : IVaVariableAccessManager, IVaDeviceVariableInfoCreation
    {
        public const string DataFormat = "torneTec.VariableAccessLib.VariableInfos";

        private readonly Dictionary<string, Variable> variables = new Dictionary<string, Variable>();

        /// <summary>The host's part: declares a variable with its start value.</summary>
        public void AddVariable(string deviceName, string variableName, object value)
        {
            variables[deviceName + "//" + variableName] = new Variable { DeviceName = deviceName, VariableName = variableName, CurrentValue = value };
        }

        public IVaVariableInfo GetVariableInfoForDeviceName(string deviceName, string variableName, string rasterName, string options)
        {
            return variables.TryGetValue(deviceName + "//" + variableName, out var variable) ? new VariableInfo(variable, rasterName) : null;
        }

        public IVaVariableAccessor GetVariableAccessor(IVaVariableInfo variableInfo, VaVariableAccessType accessType)
        {
            return variableInfo is VariableInfo info ? new Accessor(info.Variable) : null;
        }

        public object CreateInstance(Guid interfaceId)
        {
            return interfaceId == typeof(IVaVariableInfos).GUID ? new VariableInfos() : null;
        }

        public void FillDataObject(IVaVariableInfos variableInfos, IDataObject dataObject)
        {
            dataObject.SetData(DataFormat, string.Join("\n", variableInfos.Cast<VariableInfo>().Select(info => info.Variable.DeviceName + "//" + info.Variable.VariableName)));
        }

        /// <summary>The host's part of a paste: the variable infos held by a data object.</summary>
        public IList<IVaVariableInfo> GetVariableInfos(IDataObject dataObject)
        {
            var text = dataObject?.GetData(DataFormat) as string;
            if (string.IsNullOrEmpty(text))
            {
                return new List<IVaVariableInfo>();
            }
            return text.Split('\n').Select(path => (IVaVariableInfo)new VariableInfo(variables[path], null)).ToList();
        }

        internal partial class Variable : IVaValue
        {
            private object currentValue;

            public string DeviceName { get; set; }

            public string VariableName { get; set; }

            public event Action Changed;

            public object CurrentValue
            {
                get => currentValue;
                set
                {
                    currentValue = value;
                    Changed?.Invoke();
                }
            }
        }

        public partial class VariableInfo : IVaVariableInfo
        {
            internal VariableInfo(object variable, string rasterName)
            {
                Variable = (Variable)variable;
                RasterName = rasterName;
            }

            internal Variable Variable { get; }

            public string VariableName => Variable.VariableName;

            public string RasterName { get; }
        }

        private partial class VariableInfos : List<IVaVariableInfo>, IVaVariableInfos
        {
        }

        private partial class Accessor : IVaVariableAccessor, IVaVariableAccessorEvents
        {
            private readonly Variable variable;
            private IVaVariableAccessorEvents_OnValueChanged_EventHandler onValueChanged;

            public Accessor(Variable variable)
            {
                this.variable = variable;
            }

            public IVaValue VariableConvertedValue => variable;

            public event IVaVariableAccessorEvents_OnValueChanged_EventHandler OnValueChanged
            {
                add
                {
                    if (onValueChanged == null)
                    {
                        variable.Changed += RaiseValueChanged;
                    }
                    onValueChanged += value;
                }
                remove
                {
                    onValueChanged -= value;
                    if (onValueChanged == null)
                    {
                        variable.Changed -= RaiseValueChanged;
                    }
                }
            }

            private void RaiseValueChanged()
            {
                onValueChanged?.Invoke(VaPageIDConstants.VA_CURRPAGE);
            }
        }
    }

    public enum VaVariableAccessType
    {
        VA_STREAM_IN,
        VaBufferedReadWriteAccess,
        VA_READ_WRITE_ACCESS,
    }

    public partial interface IVaVariableAccessManager
    {
        IVaVariableInfo GetVariableInfo(string trcPath);
    }

    /// <summary>
    /// The running experiment's variables by trace path: only paths the host's part declared
    /// (SetValue) exist; writes through an accessor change the stored value.
    /// </summary>
    public partial class VaVariableAccessManager
    {
        /// <summary>The host's part: declares a trace-path variable or changes its value.</summary>
        public void SetValue(string trcPath, object value)
        {
            if (variables.TryGetValue(trcPath, out var variable))
            {
                variable.CurrentValue = value;
            }
            else
            {
                variables[trcPath] = new Variable { VariableName = trcPath, CurrentValue = value };
            }
        }

        /// <summary>The host's part: the value a trace-path variable holds.</summary>
        public object GetValue(string trcPath) => variables[trcPath].CurrentValue;

        /// <summary>The host's part: takes a trace-path variable away.</summary>
        public bool RemoveVariable(string trcPath) => variables.Remove(trcPath);

        public IVaVariableInfo GetVariableInfo(string trcPath) =>
            variables.TryGetValue(trcPath, out var variable) ? new VariableInfo(variable, null) : null;
    }
}
