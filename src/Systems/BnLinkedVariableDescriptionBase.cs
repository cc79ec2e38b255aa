namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems
{
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces;
    using torneTec.Common.BasicVarDesc;

    /// <summary>
    /// All methods and propterties are relay functions to forward the call to the "real" variable description.
    /// This class provides the possibility to update a variable description (when activated) without breaking the connection from the platforms to their associated variable descriptions.
    /// </summary>
    /// <remarks>Keep in mind that a variable description could be available in a platform when no "real" variable description is available, e.g. after initial addition.</remarks>
    public class BnLinkedVariableDescriptionBase : IInternalVariableDescription
    {
        #region Properties

        /// <summary>
        /// Gets or sets the referenced instance of the "real" variable description.
        /// </summary>
        internal IInternalVariableDescription InternalVariableDescription { get; set; }

        #endregion

        /// <summary>
        /// Creates a new instance that forwards calls to the provided <see cref="IInternalVariableDescription"/> object.
        /// </summary>
        /// <param name="internalVariableDescription">The instance to be called.</param>
        protected BnLinkedVariableDescriptionBase(IInternalVariableDescription internalVariableDescription)
        {
            // The link may hold no real description at this point. Every member below forwards
            // without a null check, so it would throw in that state.
            this.InternalVariableDescription = internalVariableDescription;
        }

        #region IInternalVariableDescription Members

        /// <summary>
        /// Provides the configuration data of the linked variable description.
        /// </summary>
        public string Configuration
        {
            // The configuration is fetched each time from the current target. Retargeting
            // InternalVariableDescription therefore changes what later callers get, without any
            // change to the platform's link.
            get { return this.InternalVariableDescription.Configuration; }
        }

        /// <summary>
        /// Provides thedisplay name of the linked variable description.
        /// </summary>
        public string DisplayName
        {
            get { return this.InternalVariableDescription.DisplayName; }
        }

        /// <summary>
        /// Gets the unique name of the linked variable description.
        /// </summary>
        public string Name
        {
            get { return this.InternalVariableDescription.Name; }
        }

        /// <summary>
        /// Gets the variable description wrapper of the linked variable description.
        /// </summary>
        public IVDVariableDescription VariableDescription
        {
            get { return this.InternalVariableDescription.VariableDescription; }
        }

        /// <summary>
        /// Indicates if the linked variable description contains only the necessary information to add a generic platform for this service, but not the variable description information.
        /// </summary>
        public bool IsGeneric
        {
            get { return this.InternalVariableDescription.IsGeneric; }
        }

        /// <summary>
        /// Gets the name of the platform of the linked variable description.
        /// </summary>
        public string PlatformName
        {
            get { return this.InternalVariableDescription.PlatformName; }
        }

        /// <summary>
        /// Gets the platform's display name of the linked variable description, read from the variable description. The actual platform display name can be different.
        /// </summary>
        public string PlatformDisplayName
        {
            // This value comes from the description, not from the platform. It may be out of date
            // after a platform rename.
            get { return this.InternalVariableDescription.PlatformDisplayName; }
        }

        /// <summary>
        /// Gets the platform's service id of the linked variable description .
        /// </summary>
        public int ServiceId
        {
            get { return this.InternalVariableDescription.ServiceId; }
        }

        /// <summary>
        /// Forwards the save request to the linked variable description.
        /// </summary>
        public void Save()
        {
            // Save and Delete act on the linked target, not on this wrapper. After retargeting
            // they reach the new description.
            this.InternalVariableDescription.Save();
        }

        /// <summary>
        /// Forwards the delete request to the linked variable description.
        /// </summary>
        public void Delete()
        {
            this.InternalVariableDescription.Delete();
        }
        #endregion
    }
}
