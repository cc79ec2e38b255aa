/*
 * Defines a parameterless error message, code 2023, with the same module name and numbers as the
 * other messages here, shown in an OK dialog.
 */
using torneTec.Common.MessageHandler;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Messages
{
	public class IDS_ERROR_FEATURE_NOT_AVAILABLE_FOR_PLATFORM : BaseMessage
	{
		public IDS_ERROR_FEATURE_NOT_AVAILABLE_FOR_PLATFORM()
			: base(Severity.Error)
		{
			base.ModuleName = "BusNavigatorConfigurationAdapter";
			base.MainModuleNumber = 71;
			base.SubModuleNumber = 510;
			base.MessageCode = 2023;
			base.DialogFormat = DialogFormat.OK;
		}
	}
}
