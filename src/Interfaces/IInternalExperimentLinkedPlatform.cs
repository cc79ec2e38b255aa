namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces
{
    /// <summary>
    /// An internal app platform interface derived from Platform.
    /// The same interface as IInternalExperimentPlatform, which holds its members
    /// (LoadGenericVariableDescriptionForPlatform and Save); this name is kept for the linked platforms.
    /// </summary>
    public interface IInternalExperimentLinkedPlatform : IInternalExperimentPlatform
    {
    }
}
