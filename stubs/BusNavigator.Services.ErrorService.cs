// Stand-in for the host application's library torneTec.BusNavigator.Services.ErrorService: the error service interface, its enums and error codes.
using torneTec.BusNavigator.Business.Enums;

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
    }

    public enum Severity
    {
        Error,
        Warning,
    }

    public partial interface IErrorMessageService
    {
    }
}
