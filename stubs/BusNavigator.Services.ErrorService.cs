// Stand-in for the host application's library torneTec.BusNavigator.Services.ErrorService: the error service interface, its enums and error codes.
using System;
using torneTec.BusNavigator.Business.Enums;
using torneTec.Common.MessageHandler;

namespace torneTec.BusNavigator.Services.ErrorService
{
    public enum CommonError
    {
        NotSupported,
        MessageNotConfigured,
    }

    public enum DialogFormat
    {
        Standard,
    }

    public enum Severity
    {
        Error,
    }

    public partial interface IErrorMessageService
    {
        void CommitMessage(BaseMessage message);

        DialogResultCode Show(int messageCode, Severity severity, DialogFormat dlgFormat, string[] messageParamenter);
    }

    public partial class ErrorMessageServiceException : Exception
    {
    }
}
