/*
 * Tests ErrorMessageService against a recording message handler that an AdapterHost fixture
 * installs. Each test checks the message that every call submits and which of those messages are
 * passed on for display. Submitted holds every message handed to the handler, Displayed holds
 * those passed to its display, and Answer supplies the user's reply. The service is fetched from
 * the global service provider. Two tests switch on automation to check that dialogs are answered
 * without being shown and that non-dialog formats throw.
 */
using System;
using System.Collections.Generic;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Messages;
using torneTec.BusNavigator.Services.ErrorService;
using BusNavigatorConfigurationAdapter.Tests;
using torneTec.Common.Automation;
using torneTec.Common.MessageHandler;
using Xunit;
using DialogFormat = torneTec.BusNavigator.Services.ErrorService.DialogFormat;
using DialogResultCode = torneTec.BusNavigator.Business.Enums.DialogResultCode;
using Severity = torneTec.BusNavigator.Services.ErrorService.Severity;
using CommonFormat = torneTec.Common.MessageHandler.DialogFormat;
using CommonSeverity = torneTec.Common.MessageHandler.Severity;

namespace Tests
{
    /// <summary>Error reporting through ErrorMessageService to the host's message handler.</summary>
    [Collection("Host")]
    public class ErrorMessageTests : IDisposable
    {
        /// <summary>
        /// Field initializers run in textual order, so the host exists before the service is looked
        /// up on the next line.
        /// </summary>
        private readonly AdapterHost host = new AdapterHost();
        private readonly IErrorMessageService service = BusNavigatorServiceProvider.GetService<IErrorMessageService>();

        private RecordingMessageHandler handler => host.Messages;

        /// <summary>
        /// xUnit creates a new instance of the class per test, so each test gets a new host with
        /// empty Submitted and Displayed lists.
        /// </summary>
        public void Dispose() => host.Dispose();

        [Fact]
        public void ShownErrorReachesTheHandlerAndTheUsersAnswerComesBack()
        {
            // The handler answers with the common Yes code, which the service must turn back into
            // its own DialogResultCode.Yes.
            handler.Answer = torneTec.Common.MessageHandler.DialogResultCode.Yes;

            var result = service.ShowError(2073, DialogFormat.YesNo, new[] { "Monitor 1" });

            var message = Assert.Single(handler.Submitted);
            Assert.Equal(2073, message.MessageCode);
            Assert.Equal(CommonSeverity.Error, message.Severity);
            Assert.Equal(CommonFormat.YesNo, message.DialogFormat);
            // One parameter is padded to three.
            Assert.Equal(new object[] { "Monitor 1", "", "" }, message.Parameters);
            Assert.Same(message, Assert.Single(handler.Displayed));
            Assert.Equal(DialogResultCode.Yes, result);

            // A catalogue message is shown in its own format.
            Assert.Equal(DialogResultCode.Yes, service.CommitMessage(new IDS_NO_TX_MESSAGES_AVAILABLE()));
            // Displayed[1] is the catalogue message, because the ShowError message took index 0.
            Assert.Equal(7, handler.Displayed[1].MessageCode);
        }

        [Fact]
        public void QuestionsAndInformationAreMappedInsteadOfThrowing()
        {
            // Question and information calls submit with Question and Info severity; Ok maps to
            // the common OK format, and a null parameter array is accepted.
            service.ShowQuestion(1124, DialogFormat.YesNo, new[] { "a", "b" });
            service.ShowInformation(1001, DialogFormat.Ok, null);

            Assert.Equal(new List<CommonSeverity> { CommonSeverity.Question, CommonSeverity.Info }, handler.Submitted.ConvertAll(m => m.Severity));
            Assert.Equal(CommonFormat.OK, handler.Submitted[1].DialogFormat);
            Assert.Equal(2, handler.Displayed.Count);
        }

        [Fact]
        public void LogOnlyCallsAreLoggedAndNotShown()
        {
            // AddToLogView returns DialogResultCode.None and submits with AddToLogViewerOnly,
            // while AddToLogFile submits with AddToLogFileAndViewer.
            var result = service.AddToLogView(1002, Severity.Warning, new[] { "x" });
            service.AddToLogFile(1003, Severity.Error, new[] { "y" });

            Assert.Equal(DialogResultCode.None, result);
            Assert.Equal(new List<CommonFormat> { CommonFormat.AddToLogViewerOnly, CommonFormat.AddToLogFileAndViewer },
                handler.Submitted.ConvertAll(m => m.DialogFormat));
            // Only the file-and-viewer entry is handed to the handler's display, which writes the log file.
            Assert.Equal(1003, Assert.Single(handler.Displayed).MessageCode);
        }

        [Fact]
        public void AutomationLogsToTheViewerAndAnswersDialogsWithoutShowingThem()
        {
            // With automation on, the warning is expected to be submitted as viewer-only, nothing
            // is displayed, and CancelOK is answered with OK.
            AutomationFlag.IsAutomated = true;

            var result = service.ShowWarning(1004, DialogFormat.CancelOK, new[] { "p" });

            var message = Assert.Single(handler.Submitted);
            Assert.Equal(CommonFormat.AddToLogViewerOnly, message.DialogFormat);
            Assert.Equal(CommonSeverity.Warning, message.Severity);
            Assert.Empty(handler.Displayed);
            Assert.Equal(DialogResultCode.OK, result);
        }

        [Fact]
        public void AutomationThrowsForANonDialogFormatUnlessSuppressed()
        {
            AutomationFlag.IsAutomated = true;

            // Under automation, an AbortRetryIgnore error without suppression throws, and the
            // exception text carries the parameter.
            var thrown = Assert.Throws<ErrorMessageServiceException>(
                () => service.Show(1005, Severity.Error, DialogFormat.AbortRetryIgnore, new[] { "disk full" }));
            Assert.Contains("disk full", thrown.Message);

            // Passing true as the last argument suppresses the throw and returns Retry instead.
            Assert.Equal(DialogResultCode.Retry, service.Show(1005, Severity.Error, DialogFormat.AbortRetryIgnore, null, true));
            // Log-only calls never throw.
            service.AddToLogView(1006, Severity.Error, null);
            // Three submissions for three calls show that the call which threw had still submitted
            // its message; under automation none is displayed.
            Assert.Equal(3, handler.Submitted.Count);
            Assert.Empty(handler.Displayed);
        }
    }
}
