/*
 * Defines a parameterless error message, code 5, under module numbers 71 and 510, displayed in an
 * OK dialog.
 */
using torneTec.Common.MessageHandler;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Messages
{
	public class IDS_LICENSE_NOT_VALID : BaseMessage
	{
		public IDS_LICENSE_NOT_VALID()
			: base(Severity.Error)
		{
			base.ModuleName = "BusNavigatorConfigurationAdapter";
			base.MainModuleNumber = 71;
			base.SubModuleNumber = 510;
			base.MessageCode = 5;
			base.DialogFormat = DialogFormat.OK;
		}
	}
}
