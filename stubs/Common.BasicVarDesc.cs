// Stand-in for the host application's library torneTec.Common.BasicVarDesc: variable descriptions.
namespace torneTec.Common.BasicVarDesc
{
    public partial interface IVDVariableDescription
    {
        IVDInformation Information { get; }
    }

    public partial interface IVDInformation
    {
        string Name { get; }
    }
}
