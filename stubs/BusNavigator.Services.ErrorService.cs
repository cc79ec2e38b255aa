// Stand-in for the host application's library torneTec.BusNavigator.Services.ErrorService: the error service interface, its enums and error codes.
using System;
using torneTec.Common.MessageHandler;

namespace torneTec.BusNavigator.Services.ErrorService
{
    public partial interface IErrorMessageService
    {
        void CommitMessage(BaseMessage message);
    }

    public partial class ErrorMessageServiceException : Exception
    {
    }
}
