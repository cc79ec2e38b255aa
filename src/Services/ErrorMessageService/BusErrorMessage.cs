/*
 * Plain mutable message data whose defaults are code -1, severity Error and an Ok dialog until a
 * caller sets them.
 */
using torneTec.BusNavigator.Services.ErrorService;
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ErrorMessageService
{
    public class BusErrorMessage : IErrorMessage
    {
        public int MessageCode { get; set; } = -1;

        public string[] MessageParameter { get; set; }

        public Severity Severity { get; set; } = Severity.Error;

        public DialogFormat DialogInfo { get; set; } = DialogFormat.Ok;

        public IErrorMessage Parent { get; set; }
    }
}
