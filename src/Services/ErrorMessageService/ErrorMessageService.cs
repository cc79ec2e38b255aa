/*
 * Routes numbered error, warning, question and information messages to the common message handler.
 * In interactive use they become dialogs; in automated runs they become log entries that may
 * throw. Each public Show and logging method builds a BusErrorMessage and maps it to a BaseMessage
 * through MessageModuleMapper. It then passes that message to CommitMessageInternal, which asks
 * the automation flag function on every call which path to take. The handler, help desk and flag
 * function are supplied once in the constructor, which also registers the instance as the
 * IErrorMessageService, and DeInit drops the handler.
 */
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.BusNavigator.Business.Enums;
using torneTec.BusNavigator.Services.ErrorService;
using torneTec.Common.Help;
using torneTec.Common.MessageHandler;
using System;
using Severity = torneTec.BusNavigator.Services.ErrorService.Severity;
using DialogFormat = torneTec.BusNavigator.Services.ErrorService.DialogFormat;
using DialogResultCode = torneTec.BusNavigator.Business.Enums.DialogResultCode;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ErrorMessageService
{
    using Common = global::torneTec.Common;

    public class ErrorMessageService : IErrorMessageService
    {
        public ErrorMessageService(
            IMessageHandler messageHandler,
            IHelpDesk helpManager,
            Func<bool> isAutomatedFlagFunc)
        {
            // All three dependencies are required; a null one throws ArgumentNullException before
            // the service registers itself.
            this.MessageHandler = messageHandler ?? throw new ArgumentNullException("messageHandler");
            this.HelpManager = helpManager ?? throw new ArgumentNullException("helpManager");
            this.IsAutomatedFlagFunc = isAutomatedFlagFunc ?? throw new ArgumentNullException("isAutomatedFlagFunc");
            BusNavigatorServiceProvider provider = new BusNavigatorServiceProvider();
            provider.TryAddService(this, typeof(IErrorMessageService));
        }

        internal IHelpDesk HelpManager { get; set; }

        internal Func<bool> IsAutomatedFlagFunc { get; }

        internal IMessageHandler MessageHandler { get; set; }

        /// <summary>
        /// Both logging helpers suppress the exception, so in automated runs they never throw, even
        /// for log-only formats.
        /// </summary>
        public DialogResultCode AddToLogFile(int messageCode, Severity severity, string[] messageParameter)
        {
            return this.Show(messageCode, severity, DialogFormat.AddToLogFileAndViewer, messageParameter, suppressException: true);
        }

        public DialogResultCode AddToLogView(int messageCode, Severity severity, string[] messageParameter)
        {
            return this.Show(messageCode, severity, DialogFormat.AddToLogViewerOnly, messageParameter, suppressException: true);
        }

        /// <summary>
        /// Unlike the BaseMessage overload, this one doesn't suppress exceptions, so an automated
        /// run can throw for a log-only format.
        /// </summary>
        public DialogResultCode CommitMessage(IErrorMessage errorMessage)
        {
            BaseMessage message = MessageModuleMapper.MapErrorToMessage(errorMessage);
            return this.CommitMessageInternal(message);
        }

        public DialogResultCode CommitMessage(BaseMessage message)
        {
            return this.CommitMessageInternal(message, suppressException: true);
        }

        public IErrorMessage CreateMessage()
        {
            return new BusErrorMessage();
        }

        /// <summary>
        /// Afterwards the handler is null, so this must be the last call on the service.
        /// </summary>
        public void DeInit()
        {
            if (this.MessageHandler != null)
            {
                this.MessageHandler = null;
            }
        }

        public void SetStackTraceMessage(string stackTraceMessage)
        {
        }

        /// <summary>
        /// This overload, ShowError, ShowQuestion and ShowWarning let automated runs throw;
        /// ShowInformation and the logging helpers do not.
        /// </summary>
        public DialogResultCode Show(int messageCode, Severity severity, DialogFormat dlgFormat, string[] messageParamenter)
        {
            return this.Show(messageCode, severity, dlgFormat, messageParamenter, suppressException: false);
        }

        public DialogResultCode Show(int messageCode, Severity severity, DialogFormat dlgFormat, string[] messageParamenter, bool suppressException)
        {
            IErrorMessage error = this.CreateMessage();
            error.MessageCode = messageCode;
            error.DialogInfo = dlgFormat;
            error.Severity = severity;
            error.MessageParameter = messageParamenter;
            BaseMessage message = MessageModuleMapper.MapErrorToMessage(error);
            return this.CommitMessageInternal(message, suppressException);
        }

        public DialogResultCode ShowError(int messageCode, DialogFormat dlgFormat, string[] messageParameter)
        {
            return this.Show(messageCode, Severity.Error, dlgFormat, messageParameter);
        }

        public void ShowHelp(int windowHandle, int helpId)
        {
            try
            {
                // The numeric help ID is passed on as its decimal string, and any failure from the
                // help desk is swallowed rather than reaching the caller.
                this.HelpManager.Open(string.Empty, helpId.ToString());
            }
            catch (Exception)
            {
            }
        }

        public void ShowHelp(string helpId)
        {
            try
            {
                this.HelpManager.Open(string.Empty, helpId);
            }
            catch (Exception)
            {
            }
        }

        public DialogResultCode ShowInformation(int messageCode, DialogFormat dlgFormat, string[] messageParameter)
        {
            return this.Show(messageCode, Severity.Information, dlgFormat, messageParameter, suppressException: true);
        }

        public DialogResultCode ShowQuestion(int messageCode, DialogFormat dlgFormat, string[] messageParameter)
        {
            return this.Show(messageCode, Severity.Question, dlgFormat, messageParameter);
        }

        public DialogResultCode ShowWarning(int messageCode, DialogFormat dlgFormat, string[] messageParameter)
        {
            return this.Show(messageCode, Severity.Warning, dlgFormat, messageParameter);
        }

        /// <summary>
        /// The flag function is called for each message, so a switch between automated and
        /// interactive mode takes effect on the next commit; either path's result is mapped back to
        /// the bus navigator's DialogResultCode.
        /// </summary>
        internal DialogResultCode CommitMessageInternal(BaseMessage error, bool suppressException = false)
        {
            var result = this.IsAutomatedFlagFunc()
                ? this.CommitMessageInternalAutomation(error, suppressException)
                : this.CommitMessageInternalGui(error);
            return MessageModuleMapper.MapCommonDialogResultCode(result);
        }

        /// <summary>
        /// True for the dialog-style formats; both log formats used in this file,
        /// AddToLogFileAndViewer and AddToLogViewerOnly, fall outside this set.
        /// </summary>
        private static bool IsGuiDialogFormat(Common.MessageHandler.DialogFormat dialogFormat)
        {
            return dialogFormat == Common.MessageHandler.DialogFormat.None
                   || dialogFormat == Common.MessageHandler.DialogFormat.Ok
                   || dialogFormat == Common.MessageHandler.DialogFormat.OkCancel
                   || dialogFormat == Common.MessageHandler.DialogFormat.RetryCancel
                   || dialogFormat == Common.MessageHandler.DialogFormat.YesNo
                   || dialogFormat == Common.MessageHandler.DialogFormat.YesNoCancel;
        }

        private Common.MessageHandler.DialogResultCode CommitMessageInternalAutomation(BaseMessage error, bool suppressException = false)
        {
            // In automation every message goes to the log viewer only, whatever format was asked
            // for.
            var message = this.MessageHandler.SubmitChildMessage(
                error.MessageCode,
                error.Severity,
                Common.MessageHandler.DialogFormat.AddToLogViewerOnly,
                error.Parameters);

            // Dialog formats never throw here. For example, ShowError with Ok returns the code
            // mapped from Ok, while Show with AddToLogFileAndViewer and suppressException false
            // throws ErrorMessageServiceException carrying the message text.
            suppressException |= IsGuiDialogFormat(error.DialogFormat);

            if (!suppressException)
            {
                throw new ErrorMessageServiceException(message?.GetMessageText() ?? string.Empty);
            }

            // The result is derived only from the requested format.
            return MessageModuleMapper.MapCommonDialogFormatToCommonDialogResultCode(error.DialogFormat);
        }

        private Common.MessageHandler.DialogResultCode CommitMessageInternalGui(BaseMessage error)
        {
            var message = this.MessageHandler.SubmitChildMessage(
                error.MessageCode,
                error.Severity,
                error.DialogFormat,
                error.Parameters);

            // Dialog formats and AddToLogFileAndViewer are displayed, and DisplayMessages gives
            // the result. Any other format, such as AddToLogViewerOnly, is only submitted and
            // returns the code mapped from the format.
            return IsGuiDialogFormat(error.DialogFormat) || error.DialogFormat == Common.MessageHandler.DialogFormat.AddToLogFileAndViewer
                ? this.MessageHandler.DisplayMessages(IntPtr.Zero, message)
                : MessageModuleMapper.MapCommonDialogFormatToCommonDialogResultCode(error.DialogFormat);
        }
    }
}
