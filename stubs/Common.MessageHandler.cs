// Stand-in for the host application's library torneTec.Common.MessageHandler: the message base class and its enums.
using System.Collections.Generic;
using System;

namespace torneTec.Common.MessageHandler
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
    }

    public enum DialogFormat
    {
        OK,
        None,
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
        OKOnly = OK,
        MessageBox = OK,
        Old = OK,
        MessageLink = OK,
        OkCancel = CancelOK,
    }

    public enum DialogResultCode
    {
        None,
        OK,
        Yes,
        No,
        Cancel,
        Abort,
        Retry,
        Ignore,
        Help,
    }

    public partial class BaseMessage
    {
        protected BaseMessage()
        {
        }

        public BaseMessage(Severity severity)
        {
            Severity = severity;
        }

        public string ModuleName { get; set; }

        public int MainModuleNumber { get; set; }

        public int SubModuleNumber { get; set; }

        public int MessageCode { get; set; }

        public DialogFormat DialogFormat { get; set; }

        public Severity Severity { get; set; }

        public List<object> Parameters { get; } = new List<object>();

        public void AddParameter(object parameter)
        {
            Parameters.Add(parameter);
        }
    }

    /// <summary>
    /// The message text is the host's catalogue's; the stand-in gives back what the message holds.
    /// </summary>
    public partial class BaseMessage
    {
        public string GetMessageText()
        {
            return string.Format("{0} {1}/{2} #{3}: {4}", ModuleName, MainModuleNumber, SubModuleNumber, MessageCode, string.Join(", ", Parameters));
        }
    }

    public partial interface IMessageHandler
    {
        BaseMessage SubmitChildMessage(int messageCode, Severity severity, DialogFormat dialogFormat, List<object> parameters);

        DialogResultCode DisplayMessages(IntPtr ownerWindow, BaseMessage message);
    }

    public static partial class MessageHandlerFactory
    {
        /// <summary>The host's part: the message handler it hands out to every module; without one each module gets a recorder.</summary>
        public static IMessageHandler Handler { get; set; }

        public static IMessageHandler CreateMessageHandler(int mainModuleNumber, int subModuleNumber, string moduleName)
        {
            return Handler ?? new RecordingMessageHandler(mainModuleNumber, subModuleNumber, moduleName);
        }
    }

    /// <summary>
    /// The host's message handler as a plain recorder: every submitted message (with its module, code, severity,
    /// format and parameters) and every message shown in a dialog, so a test can read them back. A dialog is
    /// answered with <see cref="Answer"/>, which the host's part sets.
    /// </summary>
    public partial class RecordingMessageHandler : IMessageHandler
    {
        public RecordingMessageHandler(int mainModuleNumber, int subModuleNumber, string moduleName)
        {
            MainModuleNumber = mainModuleNumber;
            SubModuleNumber = subModuleNumber;
            ModuleName = moduleName;
        }

        public int MainModuleNumber { get; }

        public int SubModuleNumber { get; }

        public string ModuleName { get; }

        public DialogResultCode Answer { get; set; }

        public List<BaseMessage> Submitted { get; } = new List<BaseMessage>();

        public List<BaseMessage> Displayed { get; } = new List<BaseMessage>();

        public BaseMessage SubmitChildMessage(int messageCode, Severity severity, DialogFormat dialogFormat, List<object> parameters)
        {
            var message = new BaseMessage(severity)
            {
                ModuleName = ModuleName,
                MainModuleNumber = MainModuleNumber,
                SubModuleNumber = SubModuleNumber,
                MessageCode = messageCode,
                DialogFormat = dialogFormat,
            };
            message.Parameters.AddRange(parameters);
            Submitted.Add(message);
            return message;
        }

        public DialogResultCode DisplayMessages(IntPtr ownerWindow, BaseMessage message)
        {
            Displayed.Add(message);
            return Answer;
        }
    }
}
