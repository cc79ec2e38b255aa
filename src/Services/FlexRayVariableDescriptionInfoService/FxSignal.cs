/*
 * Wraps an IVDVariable as a signal, copying its name and using its unique name both as ID and as
 * the starting trace path. During construction it builds an FxCoding from the variable's scaling
 * and typedef, with the signal itself as parent, so a scaling that FxCoding rejects makes the
 * signal constructor fail too. BusSignal reads the variable's format-specific object on each
 * access.
 */
using torneTec.BusNavigator.BusConfigurationDocument;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces;
using torneTec.Common.BasicVarDesc;
using torneTec.Common.ManagedResources;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.FlexRayVariableDescriptionInfoService
{
    public class FxSignal : FxObject, IFxSignal
    {
        private IVDVariable _variable;

        public FxSignal(IFxObject parent, IVDVariable variable)
            : base(parent)
        {
            _variable = variable;

            Name = variable.Name;
            ID = variable.UniqueName;
            // Starts equal to UniqueName, but the public setter lets callers replace it later.
            TrcPath = variable.UniqueName;

            Init();
        }

        public string TrcPath { get; set; }
        public string Name { get; private set; }
        public string ID { get; private set; }
        public IFxCoding Coding { set; get; }
        /// <summary>
        /// The cast throws InvalidCastException when the object is not an IVDBusSignal; a null
        /// object is returned as null.
        /// </summary>
        public IVDBusSignal BusSignal
        {
            get
            {
                return (IVDBusSignal)_variable.FormatSpecificObject;
            }
        }
        private void Init()
        {
            Coding = new FxCoding(this, _variable.Scaling, _variable.Typedef);
        }
    }
}
