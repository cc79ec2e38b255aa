namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces
{
    /// <summary>
    /// Defines a interface for items which can be deleteted
    /// </summary>
	public interface IDeleteable
	{
        /// <summary>
        /// Deletes this instance.
        /// </summary>
         void Delete();
	}
}
