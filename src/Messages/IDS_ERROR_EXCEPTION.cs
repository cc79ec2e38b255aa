/*
 * Defines error message code 1 under module numbers 71 and 510 in an OK dialog, carrying the
 * caller's single string as its parameter.
 */
using torneTec.Common.MessageHandler;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Messages
{
	public class IDS_ERROR_EXCEPTION : BaseMessage
	{
		public IDS_ERROR_EXCEPTION(string param1)
			: base(Severity.Error)
		{
			base.ModuleName = "BusNavigatorConfigurationAdapter";
			base.MainModuleNumber = 71;
			base.SubModuleNumber = 510;
			base.MessageCode = 1;
			base.DialogFormat = DialogFormat.OK;
			AddParameter(param1);
		}
	}
}
