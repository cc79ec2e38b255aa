/*
 * Shows objects in the shared property grid, which is looked up through ServiceAccess on every use
 * rather than held in a field. ShowObject replaces the selection and refreshes the grid, and
 * GetCurrentlyShownObject reads it back.
 */
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorPropertySupport.Interfaces;
using torneTec.Visualization.PropertyGrid;
using torneTec.Common.Types.Utilities;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.PropertyGridService
{
    internal class PropertyGridService : IPropertyGridService
    {
        public PropertyGridService()
        {
            BusNavigatorServiceProvider serviceProvider = new BusNavigatorServiceProvider();
            serviceProvider.TryAddService(this, typeof(IPropertyGridService));
        }

        public void Clear()
        {
            XGrid.SetSelectedObject(null, null);
        }

        public void ShowObject(object obj, bool ensureVisibility = false)
        {
            // The grid is reset to no selection before the new object is set.
            Clear();
            XGrid.SetSelectedObject(obj, null);
            XGrid.Refresh();
            if (ensureVisibility)
            {
                XGrid.BringToFront();
            }
        }

        public object GetCurrentlyShownObject()
        {
            // An object is returned only when the grid implements IXGrid2 and exactly one object
            // is selected; no selection or several selected objects give null.
            if (XGrid is IXGrid2 xGrid2 && xGrid2.SelectedObjects?.Length == 1)
            {
                return xGrid2.SelectedObjects[0];
            }

            return null;
        }

        private IXGrid XGrid
        {
            get
            {
                return ServiceAccess.GetService<IXGrid>();
            }
        }
    }
}
