// Stand-in for the host application's library torneTec.Common.VariableAccessLib: the variable access manager's contracts.
using System;
using System.Windows.Forms;

namespace torneTec.Common.VariableAccessLib
{
    public partial interface IVaVariableAccessManager
    {
        object CreateInstance(Guid interfaceId);

        void FillDataObject(IVaVariableInfos variableInfos, IDataObject dataObject);
    }

    public partial interface IVaDeviceVariableInfoCreation
    {
        object GetVariableInfoForDeviceName(string deviceName, string uniqueVariableName, string rasterName, string subName);
    }

    public partial interface IVaVariableInfo
    {
    }

    public partial interface IVaVariableInfos
    {
        void Add(IVaVariableInfo variableInfo);
    }

    public partial interface IVariable
    {
        string DeviceName { get; }

        string UniqueVariableName { get; }

        string RasterName { get; }

        string TrcPath { get; }
    }
}
