// Stand-in for the host application's library torneTec.BusNavigator.Services.ErrorService: the error service's interfaces and enums.
using System;
using torneTec.Common.MessageHandler;
using DialogResultCode = torneTec.BusNavigator.Business.Enums.DialogResultCode;

namespace torneTec.BusNavigator.Services.ErrorService
{
    public enum Severity
    {
        Error,
        Warning,
        Info,
        Panic,
        Stop,
        Yes,
        No,
        Question,
        Information = Info,
    }

    public enum DialogFormat
    {
        None,
        OK,
        CancelOK,
        RetryCancel,
        YesNo,
        YesNoCancel,
        AbortRetryIgnore,
        AbortContinueIgnoreSkipRetryCancel,
        AbortContinueIgnoreSkipRetryCancel_ForCurrentExecutedScript,
        AddToLogViewerOnly,
        AddToLogFileAndViewer,
        Ok = OK,
        DialogFormatOk = OK,
    }

    public partial interface IErrorMessage
    {
        int MessageCode { get; set; }

        DialogFormat DialogInfo { get; set; }

        Severity Severity { get; set; }

        string[] MessageParameter { get; set; }
    }

    public partial interface IErrorMessageService
    {
        DialogResultCode AddToLogFile(int messageCode, Severity severity, string[] messageParameter);

        DialogResultCode AddToLogView(int messageCode, Severity severity, string[] messageParameter);

        DialogResultCode CommitMessage(IErrorMessage errorMessage);

        DialogResultCode CommitMessage(BaseMessage message);

        IErrorMessage CreateMessage();

        void SetStackTraceMessage(string stackTraceMessage);

        DialogResultCode Show(int messageCode, Severity severity, DialogFormat dlgFormat, string[] messageParamenter);

        DialogResultCode Show(int messageCode, Severity severity, DialogFormat dlgFormat, string[] messageParamenter, bool suppressException);

        DialogResultCode ShowError(int messageCode, DialogFormat dlgFormat, string[] messageParameter);

        void ShowHelp(int windowHandle, int helpId);

        void ShowHelp(string helpId);

        DialogResultCode ShowInformation(int messageCode, DialogFormat dlgFormat, string[] messageParameter);

        DialogResultCode ShowQuestion(int messageCode, DialogFormat dlgFormat, string[] messageParameter);

        DialogResultCode ShowWarning(int messageCode, DialogFormat dlgFormat, string[] messageParameter);
    }

    public partial class ErrorMessageServiceException : Exception
    {
        public ErrorMessageServiceException(string message)
            : base(message)
        {
        }
    }
}
