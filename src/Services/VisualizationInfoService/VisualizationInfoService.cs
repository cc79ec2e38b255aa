/*
 * Holds the display settings for bus-monitoring views (data byte format, identifier format and
 * alternating row color) and raises PropertyChanged only when a value actually changes. The
 * constructor registers the instance with a BusNavigatorServiceProvider as
 * IVisualizationInfoService. Connect subscribes to option changes of the IVariablesManagement
 * service, Refresh copies that service's alternating row color into RowColorAlternate, and
 * Disconnect removes the subscription; all three skip their work when Options is null.
 */
using torneTec.Common.Types.Utilities;
using torneTec.ControlDesk.VariablesManagementInterfaces;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using torneTec.BusNavigator.Internal.MonitoringViewSettings;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using Color = System.Drawing.Color;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VisualizationInfoService
{
    public class VisualizationInfoService : IVisualizationInfoService, INotifyPropertyChanged
    {
        #region Members

        private VisualType dataByteFormat;
        private VisualType identifierFormat;
        /// <summary>
        /// Only Refresh assigns this value, copying it from the variables-management options.
        /// </summary>
        private Color rowColorAlternate;

        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Constructor

        public VisualizationInfoService()
        {
            var serviceProvider = new BusNavigatorServiceProvider();

            // Registration happens during construction, so each new instance offers itself under
            // IVisualizationInfoService; the result of TryAddService is not checked.
            serviceProvider.TryAddService(this, typeof(IVisualizationInfoService));
        }

        #endregion

        #region Properties

        public VisualType DataByteFormat
        {
            get
            { 
                return dataByteFormat; 
            }

            set
            {
                // Assigning the current value raises nothing; for example, setting DataByteFormat
                // twice to the same VisualType notifies only once.
                if (dataByteFormat != value)
                {
                    dataByteFormat = value;
                    // The name is passed explicitly rather than through CallerMemberName, so it
                    // must stay equal to the property name for bindings to react.
                    OnPropertyChanged("DataByteFormat");
                }
            }
        }

        public VisualType IdFormat
        {
            get
            {
                return identifierFormat;
            }

            set
            {
                if (identifierFormat != value)
                {
                    identifierFormat = value;
                    OnPropertyChanged("IdFormat");
                }
            }
        }

        public Color RowColorAlternate
        {
            get
            {
                return rowColorAlternate;
            }

            // Because the setter is private, outside code cannot change the color; it only follows
            // the options through Refresh.
            private set
            {
                if (rowColorAlternate != value)
                {
                    rowColorAlternate = value;
                    OnPropertyChanged("RowColorAlternate");
                }
            }
        }

        #endregion

        #region Protected Methods

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The null-conditional call makes raising the event with no subscribers a no-op.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion


        #region Internal Methods

        /// <summary>
        /// Connect does not read the current color itself; Refresh is needed to pick up the value
        /// that is already set.
        /// </summary>
        internal void Connect()
        {
            var variablesManagement = ServiceAccess.GetService<IVariablesManagement>();

            if (variablesManagement.Options != null)
            {
                variablesManagement.Options.OptionChanged += HandleVariablesManagementOptionChanged;
            }
        }

        /// <summary>
        /// The service is looked up again and the same handler method is removed, undoing what
        /// Connect added.
        /// </summary>
        internal void Disconnect()
        {
            var variablesManagement = ServiceAccess.GetService<IVariablesManagement>();

            if (variablesManagement.Options != null)
            {
                variablesManagement.Options.OptionChanged -= HandleVariablesManagementOptionChanged;
            } 
        }

        internal void Refresh()
        {
            var variablesManagement = ServiceAccess.GetService<IVariablesManagement>();

            if (variablesManagement.Options != null)
            {
                RowColorAlternate = variablesManagement.Options.AlternatingRowColor;            
            }
        }

        #endregion

        #region Private Methods

        private void HandleVariablesManagementOptionChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other option changes are ignored, because only the alternating row color is mirrored
            // here.
            if (e.PropertyName == "AlternatingRowColor")
            {
                Refresh();
            }
        }

        #endregion
    }
}
