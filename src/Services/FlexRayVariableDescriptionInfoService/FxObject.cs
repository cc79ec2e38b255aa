/*
 * Holds a parent link for objects in a tree and walks that chain upward to find the nearest
 * ancestor of a given type.
 */
using torneTec.BusNavigator.BusConfigurationManager.Interfaces;


namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.FlexRayVariableDescriptionInfoService
{
    public abstract class FxObject
    {
        private IFxObject _parent;

        public IFxObject Parent
        {
            get 
            {
                return _parent;
            }
        }

        public FxObject(IFxObject parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// Starts at the parent, not this object, and returns default(T) when no ancestor matches.
        /// </summary>
        public T GetParent<T>()
        {
            // Throws at runtime unless the concrete subclass also implements IFxObject.
            IFxObject parent = (IFxObject)this;
            while (parent != null)
            {
                parent = parent.Parent;
                if (parent != null && parent is T)
                {
                    return (T)parent;
                }
            }
            return default(T);
        }
    }
}
