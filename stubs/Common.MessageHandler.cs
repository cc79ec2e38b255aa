// Stand-in for the host application's library torneTec.Common.MessageHandler: the message base class and its enums.
using System.Collections.Generic;

namespace torneTec.Common.MessageHandler
{
    public enum Severity
    {
        Error,
        Warning,
    }

    public enum DialogFormat
    {
        OK,
        OKOnly,
        MessageBox,
        Old,
        MessageLink,
    }

    public partial class BaseMessage
    {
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
}
