// Stand-in for the host application's library torneTec.Common.BasicVarDesc: the variable description contracts.
namespace torneTec.Common.BasicVarDesc
{
    public partial interface IVDVariableDescription
    {
    }
}
