/*
 * Defines an error message, code 2072, under module numbers 71 and 510, shown in an OK dialog.
 */
using torneTec.Common.MessageHandler;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Messages
{
	public class IDS_CONTROLDESK_BNV_ONLY_EXPERIMENT_CANNOT_BE_ACTIVATED_IN_OPERATOR : BaseMessage
	{
		public IDS_CONTROLDESK_BNV_ONLY_EXPERIMENT_CANNOT_BE_ACTIVATED_IN_OPERATOR(string ExperimentName)
			: base(Severity.Error)
		{
			base.ModuleName = "BusNavigatorConfigurationAdapter";
			base.MainModuleNumber = 71;
			base.SubModuleNumber = 510;
			base.MessageCode = 2072;
			base.DialogFormat = DialogFormat.OK;
			// The experiment name passed in becomes the message's only parameter.
			AddParameter(ExperimentName);
		}
	}
}
