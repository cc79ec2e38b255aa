// Stand-in for the host application's library torneTec.Common.VariableAccessLib: live access to the values of experiment variables by trace path.
using System.Collections.Generic;

namespace torneTec.Common.VariableAccessLib
{
    public enum VaPageIDConstants
    {
        VA_PAGEID_USE,
    }

    public enum VaVariableAccessType
    {
        VA_STREAM_IN,
        VaBufferedReadWriteAccess,
    }

    public delegate void IVaVariableAccessorEvents_OnValueChanged_EventHandler(VaPageIDConstants pageID);

    public partial interface IVaVariableInfo
    {
    }

    public partial interface IVaConvertedValue
    {
        object CurrentValue { get; set; }
    }

    public partial interface IVaVariableAccessor
    {
        IVaConvertedValue VariableConvertedValue { get; }
    }

    public partial interface IVaVariableAccessorEvents
    {
        event IVaVariableAccessorEvents_OnValueChanged_EventHandler OnValueChanged;
    }

    public partial interface IVaVariableAccessManager
    {
        IVaVariableInfo GetVariableInfo(string trcPath);
        IVaVariableAccessor GetVariableAccessor(IVaVariableInfo variableInfo, VaVariableAccessType accessType);
    }

    /// <summary>
    /// The running experiment's variables: a value per trace path. Only paths the host's part
    /// declared (SetValue) exist; writes through an accessor change the stored value.
    /// </summary>
    public partial class VaVariableAccessManager : IVaVariableAccessManager
    {
        public Dictionary<string, object> Values { get; } = new Dictionary<string, object>();

        private readonly Dictionary<string, VaVariable> variables = new Dictionary<string, VaVariable>();

        public void SetValue(string trcPath, object value)
        {
            Values[trcPath] = value;
            if (variables.TryGetValue(trcPath, out var variable))
            {
                variable.RaiseValueChanged();
            }
        }

        public IVaVariableInfo GetVariableInfo(string trcPath) =>
            Values.ContainsKey(trcPath) ? new VaVariableInfo(trcPath) : null;

        public IVaVariableAccessor GetVariableAccessor(IVaVariableInfo variableInfo, VaVariableAccessType accessType)
        {
            string path = ((VaVariableInfo)variableInfo).TrcPath;
            if (!variables.TryGetValue(path, out var variable))
            {
                variable = new VaVariable(this, path);
                variables[path] = variable;
            }
            return variable;
        }

        private sealed class VaVariableInfo : IVaVariableInfo
        {
            public VaVariableInfo(string trcPath)
            {
                TrcPath = trcPath;
            }

            public string TrcPath { get; }
        }

        private sealed class VaVariable : IVaVariableAccessor, IVaVariableAccessorEvents, IVaConvertedValue
        {
            private readonly VaVariableAccessManager owner;
            private readonly string path;

            public VaVariable(VaVariableAccessManager owner, string path)
            {
                this.owner = owner;
                this.path = path;
            }

            public event IVaVariableAccessorEvents_OnValueChanged_EventHandler OnValueChanged;

            public IVaConvertedValue VariableConvertedValue => this;

            public object CurrentValue
            {
                get => owner.Values[path];
                set => owner.Values[path] = value;
            }

            public void RaiseValueChanged() => OnValueChanged?.Invoke(VaPageIDConstants.VA_PAGEID_USE);
        }
    }
}
