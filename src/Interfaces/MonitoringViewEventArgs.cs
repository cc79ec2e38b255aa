namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces
{
    /// <summary>
    /// Represents the event parameters for opening monitoring views.
    /// </summary>
    public class MonitoringViewEventArgs
	{
        /// <summary>
        /// Gets or sets the device name where the Monitoring view should be opened.
        /// </summary>
        public string DeviceName { get; set; }

        /// <summary>
        /// The caption of the Monitoring View.
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// Gets or sets the handle of the Monitoring view.
        /// </summary>
        public nint Handle { get; set; }

        /// <summary>
        /// The identifier of the object for which the Monitoring view is opened.
        /// </summary>
        public string ObjectIdentifier { get; set; }

		/// <summary>
		/// Caption and object identifier default to empty strings rather than null, so only the
		/// device name and handle must be supplied.
		/// </summary>
		public MonitoringViewEventArgs(string deviceName, nint handle, string caption = "", string objectIdentifier = "")
		{
			DeviceName = deviceName;
			Caption = caption;
			Handle = handle;
			ObjectIdentifier = objectIdentifier;
        }
    }
}
