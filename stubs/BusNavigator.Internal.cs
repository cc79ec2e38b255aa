// Stand-in for the host application's library torneTec.BusNavigator.Internal: the bus navigator's internal interfaces.
using torneTec.BusNavigator.Services.ErrorService;

namespace torneTec.BusNavigator.Internal
{
    public partial interface IBnError
    {
        int MessageCode { get; set; }

        Severity Severity { get; set; }

        DialogFormat DialogInfo { get; set; }

        string[] MessageParameter { get; set; }

        IBnError Parent { get; set; }

        string ModulName { get; set; }

        int MainModulNumber { get; set; }

        int SubModulNumber { get; set; }
    }
}
