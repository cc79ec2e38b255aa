// Stand-in for the host application's library torneTec.BusNavigator.Services: the error service contract and its enums.
namespace torneTec.BusNavigator.Services.ErrorService
{
    public enum Severity
    {
        Error,
    }

    public enum DialogFormat
    {
        Common,
    }

    public enum CommonError
    {
        NoFreeRawAvailable,
    }

    public partial interface IErrorMessageService
    {
        void SetStackTraceMessage(string stackTraceMessage);

        torneTec.BusNavigator.Business.Enums.DialogResultCode Show(int messageCode, Severity severity, DialogFormat dlgFormat, string[] messageParamenter);
    }
}
