/*
 * Converts error-service messages and enums into the common message handler's types, and maps
 * common dialog results into business result codes. MapErrorToMessage builds a BaseMessage from an
 * IErrorMessage, using MapDialogFormat and MapSeverity for its two enum fields and padding its
 * parameter list. The enum mappers are plain switch tables with no shared state. The two
 * service-enum mappers throw on values they do not list, while the two common-enum mappers fall
 * back to a default result.
 */
using System;
using torneTec.Common.MessageHandler;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper
{
    using Services = global::torneTec.BusNavigator.Services;

    public class MessageModuleMapper
    {
        public static BaseMessage MapErrorToMessage(Services.ErrorService.IErrorMessage errorMessage)
        {
            // The constructor's Severity.Error does not last: the object initializer runs after
            // the constructor, so the mapped severity is the one kept.
            var ret = new BaseMessage(Severity.Error)
            {
                MessageCode = errorMessage.MessageCode,
                DialogFormat = MapDialogFormat(errorMessage.DialogInfo),
                Severity = MapSeverity(errorMessage.Severity)
            };

            // A null or empty parameter array takes the else branch; otherwise each string is
            // appended in array order.
            if (errorMessage.MessageParameter != null
                && errorMessage.MessageParameter.Length > 0)
            {
                foreach (string parameter in errorMessage.MessageParameter)
                {
                    ret.AddParameter(parameter);
                }
            }
            else
            {
                // With no parameters, three empty strings are added so the message still has three
                // parameter slots.
                ret.AddParameter(string.Empty);
                ret.AddParameter(string.Empty);
                ret.AddParameter(string.Empty);
            }

            // A single parameter is padded with two empty strings, e.g. ["x"] becomes ["x", "",
            // ""]; any other count, such as two, is left unchanged.
            if (ret.Parameters.Count == 1)
            {
                ret.AddParameter(string.Empty);
                ret.AddParameter(string.Empty);
            }

            return ret;
        }

        /// <summary>
        /// Maps each listed service dialog format to the common enum member of the same name.
        /// </summary>
        public static DialogFormat MapDialogFormat(Services.ErrorService.DialogFormat dialogFormat)
        {
            switch (dialogFormat)
            {
                case Services.ErrorService.DialogFormat.None:
                    return DialogFormat.None;
                case Services.ErrorService.DialogFormat.OK:
                    return DialogFormat.OK;
                case Services.ErrorService.DialogFormat.AbortContinueIgnoreSkipRetryCancel:
                    return DialogFormat.AbortContinueIgnoreSkipRetryCancel;
                case Services.ErrorService.DialogFormat.AbortContinueIgnoreSkipRetryCancel_ForCurrentExecutedScript:
                    return DialogFormat.AbortContinueIgnoreSkipRetryCancel_ForCurrentExecutedScript;
                case Services.ErrorService.DialogFormat.AbortRetryIgnore:
                    return DialogFormat.AbortRetryIgnore;
                case Services.ErrorService.DialogFormat.CancelOK:
                    return DialogFormat.CancelOK;
                case Services.ErrorService.DialogFormat.RetryCancel:
                    return DialogFormat.RetryCancel;
                case Services.ErrorService.DialogFormat.YesNo:
                    return DialogFormat.YesNo;
                case Services.ErrorService.DialogFormat.YesNoCancel:
                    return DialogFormat.YesNoCancel;
                case Services.ErrorService.DialogFormat.AddToLogViewerOnly:
                    return DialogFormat.AddToLogViewerOnly;
                case Services.ErrorService.DialogFormat.AddToLogFileAndViewer:
                    return DialogFormat.AddToLogFileAndViewer;
                default:
                    // A value not listed above, such as an integer cast to the enum, throws with
                    // the value attached instead of being mapped.
                    throw new ArgumentOutOfRangeException("dialogFormat", dialogFormat, null);
            }
        }

        /// <summary>
        /// Maps each listed service severity to the common enum member of the same name, throwing
        /// for any other value.
        /// </summary>
        public static Severity MapSeverity(Services.ErrorService.Severity severity)
        {
            switch (severity)
            {
                case Services.ErrorService.Severity.Error:
                    return Severity.Error;
                case Services.ErrorService.Severity.Info:
                    return Severity.Info;
                case Services.ErrorService.Severity.Panic:
                    return Severity.Panic;
                case Services.ErrorService.Severity.Stop:
                    return Severity.Stop;
                case Services.ErrorService.Severity.Warning:
                    return Severity.Warning;
                case Services.ErrorService.Severity.Yes:
                    return Severity.Yes;
                case Services.ErrorService.Severity.No:
                    return Severity.No;
                case Services.ErrorService.Severity.Question:
                    return Severity.Question;
                default:
                    throw new ArgumentOutOfRangeException("severity", severity, null);
            }
        }

        /// <summary>
        /// Unlike the two mappers above, an unlisted code returns None rather than throwing, so
        /// callers always get a value back.
        /// </summary>
        public static Business.Enums.DialogResultCode MapCommonDialogResultCode(DialogResultCode code)
        {
            switch (code)
            {
                case DialogResultCode.None:
                    return Business.Enums.DialogResultCode.None;
                case DialogResultCode.OK:
                    return Business.Enums.DialogResultCode.OK;
                case DialogResultCode.Yes:
                    return Business.Enums.DialogResultCode.Yes;
                case DialogResultCode.No:
                    return Business.Enums.DialogResultCode.No;
                case DialogResultCode.Cancel:
                    return Business.Enums.DialogResultCode.Cancel;
                case DialogResultCode.Abort:
                    return Business.Enums.DialogResultCode.Abort;
                case DialogResultCode.Retry:
                    return Business.Enums.DialogResultCode.Retry;
                case DialogResultCode.Ignore:
                    return Business.Enums.DialogResultCode.Ignore;
                case DialogResultCode.Help:
                    return Business.Enums.DialogResultCode.Help;
                default:
                    return Business.Enums.DialogResultCode.None;
            }
        }

        /// <summary>
        /// Chooses one result code per common dialog format; formats in the same group share a
        /// result, e.g. both YesNo and YesNoCancel yield Cancel.
        /// </summary>
        public static DialogResultCode MapCommonDialogFormatToCommonDialogResultCode(DialogFormat dialogFormat)
        {
            switch (dialogFormat)
            {
                case DialogFormat.None:
                    return DialogResultCode.Help;
                case DialogFormat.OK:
                case DialogFormat.CancelOK:
                    return DialogResultCode.OK;
                case DialogFormat.YesNoCancel:
                case DialogFormat.YesNo:
                    return DialogResultCode.Cancel;
                case DialogFormat.RetryCancel:
                case DialogFormat.AbortRetryIgnore:
                    return DialogResultCode.Retry;
                case DialogFormat.AbortContinueIgnoreSkipRetryCancel:
                case DialogFormat.AbortContinueIgnoreSkipRetryCancel_ForCurrentExecutedScript:
                    return DialogResultCode.OK;
                default:
                    // AddToLogViewerOnly and AddToLogFileAndViewer have no case of their own and
                    // land here, returning None.
                    return DialogResultCode.None;
            }

        }
    }
}
