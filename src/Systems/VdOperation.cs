/*
 * Lists variable-description operations; AddInitial is 0 and therefore the default value.
 */
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems
{
	internal enum VdOperation
	{
		AddInitial,
		Add,
		Activate,
		Reload,
		Load
	}
}
