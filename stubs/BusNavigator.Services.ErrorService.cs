// Stand-in for the host application's library torneTec.BusNavigator.Services.ErrorService: the error service interface, its enums and error codes.
using DialogResultCode = torneTec.BusNavigator.Business.Enums.DialogResultCode;
using System;
using torneTec.BusNavigator.Business.Enums;
using torneTec.Common.MessageHandler;

namespace torneTec.BusNavigator.Services.ErrorService
{
    public enum CommonError
    {
        Success,
        ColumnNameNotFound,
        ColumnSetDeserializeError,
        ColumnSetSerializingCurrentlyUnsupported,
        WrongProtocolType,
        NoFreeRawAvailable,
        InternalError,
        FunctionFailed,
        NotSupported,
        MessageNotConfigured,
    }

    public partial interface IErrorMessageService
    {
    }
}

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
        Common,
        Classic,
        OkOnly,
        Text,
        Unknown,
        Extended,
        Message,
        Standard,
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

namespace torneTec.BusNavigator.Services.ErrorService
{
    public partial interface IErrorMessage
    {




        IErrorMessage Parent { get; set; }
    }

    public partial interface IErrorMessageService
    {
    }
}

namespace torneTec.BusNavigator.Services.ErrorService
{
    public partial interface IErrorMessageService
    {

    }

    public partial class ErrorMessageServiceException : Exception
    {
    }
}
