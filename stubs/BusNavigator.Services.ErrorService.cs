// Stand-in for the host application's library torneTec.BusNavigator.Services.ErrorService: error message interfaces and enums.
using torneTec.BusNavigator.Business.Enums;

namespace torneTec.BusNavigator.Services.ErrorService
{
    public enum Severity
    {
        Error,
        Warning,
    }

    public enum DialogFormat
    {
        Ok,
        OkOnly,
        Text,
        Unknown,
        Extended,
        Message,
    }

    public enum CommonError
    {
        InternalError,
        FunctionFailed,
    }

    public partial interface IErrorMessage
    {
        int MessageCode { get; set; }

        string[] MessageParameter { get; set; }

        Severity Severity { get; set; }

        DialogFormat DialogInfo { get; set; }

        IErrorMessage Parent { get; set; }
    }

    public partial interface IErrorMessageService
    {
        DialogResultCode Show(int messageCode, Severity severity, DialogFormat dlgFormat, string[] messageParameter, bool suppressException);
    }
}
