/*
 * Defines a parameterless error message, code 6, under the BusNavigatorConfigurationAdapter module
 * numbers 71 and 510, displayed with an OK dialog.
 */
using torneTec.Common.MessageHandler;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Messages
{
	public class IDS_FEATURE_NOT_SUPPORTED_FOR_VERSION : BaseMessage
	{
		public IDS_FEATURE_NOT_SUPPORTED_FOR_VERSION()
			: base(Severity.Error)
		{
			base.ModuleName = "BusNavigatorConfigurationAdapter";
			base.MainModuleNumber = 71;
			base.SubModuleNumber = 510;
			base.MessageCode = 6;
			base.DialogFormat = DialogFormat.OK;
		}
	}
}
