/*
 * Carries a variable description and a device name to event handlers; the constructor stores both
 * arguments as given, null included, in public fields.
 */
using torneTec.Common.BasicVarDesc;
using System;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers
{
	public class VariableDescriptionEventArgs : EventArgs
	{
		public IVDVariableDescription variableDescription;

		public string deviceName;

		public VariableDescriptionEventArgs(IVDVariableDescription VariableDescription, string DeviceName)
		{
			variableDescription = VariableDescription;
			deviceName = DeviceName;
		}
	}
}
