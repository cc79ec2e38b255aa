// Stand-in for the host application's library torneTec.ControlDesk.VariablesManagementInterfaces: the variables management.
namespace torneTec.ControlDesk.VariablesManagementInterfaces.Model
{
    public partial interface IVariableDescription
    {
        string SourceFilePath { get; }
    }
}
