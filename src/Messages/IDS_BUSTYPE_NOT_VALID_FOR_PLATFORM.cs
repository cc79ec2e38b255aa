/*
 * Defines an error message with no parameters, code 2024, under module numbers 71 and 510, shown
 * in an OK dialog.
 */
using torneTec.Common.MessageHandler;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Messages
{
	public class IDS_BUSTYPE_NOT_VALID_FOR_PLATFORM : BaseMessage
	{
		public IDS_BUSTYPE_NOT_VALID_FOR_PLATFORM()
			: base(Severity.Error)
		{
			base.ModuleName = "BusNavigatorConfigurationAdapter";
			base.MainModuleNumber = 71;
			base.SubModuleNumber = 510;
			base.MessageCode = 2024;
			base.DialogFormat = DialogFormat.OK;
		}
	}
}
