/*
 * Base class for Fx objects, holding the parent link, name and ID, all fixed at construction.
 */
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableDescriptionInfoService
{
    public abstract class FxObject : IFxObject
    {
        protected FxObject(IFxObject parent, string name, string id)
        {
            this.Parent = parent;
            this.Name = name;
            this.ID = id;
        }

        #region torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService.IFxObject
        public IFxObject Parent { get; }

        public string Name { get; }

        public string ID { get; }

        /// <summary>
        /// The walk starts at Parent, never at this object, and returns the nearest ancestor that
        /// is a T. If none matches, the walk ends at null and null is returned.
        /// </summary>
        public T GetParent<T>()
        {
            IFxObject fxObj = this;

            while (fxObj != null)
            {
                fxObj = fxObj.Parent;

                if (fxObj is T)
                {
                    break;
                }
            }
            
            return (T)fxObj;
        }
        #endregion
    }
}
