// Stand-in for the host application's library torneTec.BusNavigator.Services: the service interfaces the adapter implements.
using System.Collections.Generic;
using System;
using torneTec.BusNavigator.Business.Enums;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Enums;
using torneTec.BusNavigator.Data.Model.Configuration.Interfaces;
using torneTec.BusNavigator.Data.Model.Features.Interfaces;
using torneTec.BusNavigator.Internal.MonitoringViewSettings;
using torneTec.Common.MessageHandler;
using DialogResultCode = torneTec.BusNavigator.Business.Enums.DialogResultCode;

namespace torneTec.BusNavigator.Services.ConfigurationService
{
    public delegate void ConfigurationEventHandler(object sender, ConfigurationEventHandlerArgs args);

    public partial class ConfigurationEventHandlerArgs : EventArgs
    {
        public ConfigurationEventHandlerArgs(IBusConfiguration configuration)
        {
            Configuration = configuration;
        }

        public IBusConfiguration Configuration { get; }
    }

    public partial interface IConfigurationService
    {
        IBusNavigator Root { get; }

        bool AddBusConfiguration(IBusConfiguration busConfiguration);

        bool RemoveBusConfiguration(IBusConfiguration busConfiguration);

        IBusConfiguration GetBusConfigWrapperByBusConfiguration(IBusConfiguration busConfiguration);
    }
}

namespace torneTec.BusNavigator.Services.ErrorService
{
    public partial interface IErrorMessageService
    {
        void SetStackTraceMessage(string stackTraceMessage);

        torneTec.BusNavigator.Business.Enums.DialogResultCode Show(int messageCode, Severity severity, DialogFormat dlgFormat, string[] messageParamenter);
    }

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
        Classic = OK,
        Common = OK,
        Extended = OK,
        Message = OK,
        OkOnly = OK,
        Standard = OK,
        Text = OK,
        Unknown = None,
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

    public partial interface IErrorMessage
    {
        IErrorMessage Parent { get; set; }
    }
}

namespace torneTec.BusNavigator.Services.GlobalSettingsService
{
    public partial class ColumnSetNameEventArgs : EventArgs
    {
        public ColumnSetNameEventArgs(string guid, string oldName, string newName)
        {
            Guid = guid;
            OldName = oldName;
            NewName = newName;
        }

        public string Guid { get; }

        public string OldName { get; }

        public string NewName { get; }
    }

    public partial interface IGlobalSettingsService
    {
        bool EnableDelayedLoad { get; }

        IMonitorDefaultSettings MonitorDefaultSettings { get; set; }

        IEnumerable<ushort> DefaultSomeIpPorts { get; }

        bool AlwaysShowExternalDecoderDisclaimer { get; set; }

        IEnumerable<Tuple<string, string>> PredefinedEthernetFilters { get; }

        IEnumerable<Tuple<string, string>> CustomEthernetFilters { get; set; }

        event EventHandler<string> ColumnSetDefaultGuidChanged;

        event EventHandler<ColumnSetNameEventArgs> ColumnSetRenamed;

        void SetMonitoringViewDefaultSettingsByXml(string value);

        IObservableList<IColumnSet> GetColumnSets(BusType busType);

        void SetColumnSets(BusType busType, IObservableList<IColumnSet> addColumnSets, string guidOfDefaultColumnSet);

        bool ReadColumnSetsFromFile(BusType busType, string filePath, out IList<IColumnSet> columnSets);

        void WriteColumnSetsToFile(BusType busType, string filePath, IList<IColumnSet> columnSets);

        void SetColumnSet(BusType busType, IColumnSet newColumnSet);

        string GetDefaultGuid(BusType busType);

        void SetDefaultGuid(BusType busType, string guidOfNewDefault);
    }
}

namespace torneTec.BusNavigator.Services.LocalExperimentSettingsService
{
    public partial interface ILocalExperimentSettingsService
    {
        bool HideWindows { get; }

        Dictionary<string, string> WindowPlacements { get; set; }

        void SetWindowPlacement(string key, string placement);

        void RemoveWindowPlacement(string key);
    }
}

namespace torneTec.BusNavigator.Services.UniqueObjectIdentifierService
{
    public delegate void UniqueObjectIdentifierEventHandler(object sender, UniqueObjectIdentifierEventHandlerArgs args);

    public partial class UniqueObjectIdentifierEventHandlerArgs : EventArgs
    {
        public UniqueObjectIdentifierEventHandlerArgs(IBnUniqueIdentifier affectedObject)
        {
            AffectedObject = affectedObject;
        }

        public IBnUniqueIdentifier AffectedObject { get; }
    }

    public partial interface IUniqueObjectIdentifierService
    {
        event UniqueObjectIdentifierEventHandler UniqueObjectIdentifierAdvised;

        event UniqueObjectIdentifierEventHandler UniqueObjectIdentifierUnadvised;

        Guid AdviseUniqueObjectIdentifier(IBnUniqueIdentifier o);

        void UnadviseUniqueObjectIdentifier(IBnUniqueIdentifier o, Guid g);
    }
}
