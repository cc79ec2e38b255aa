/*
 * Holds one timing entry under a parent object: a name and an ID fixed at construction, plus
 * freely settable cycle, repetition, slot and counter values.
 */
using torneTec.BusNavigator.BusConfigurationManager.Interfaces;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.FlexRayVariableDescriptionInfoService
{
    public class FxTiming : FxObject, IFxTiming
    {
        #region constructor

        public FxTiming(IFxObject parent, string name, string id)
            : base(parent)
        {
            this.Name = name;
            // The ID is prefixed with the parent's ID, e.g. parent "F1" and id "3" give
            // "F1_Timing_3"; a null parent throws here.
            this.ID = parent.ID + "_Timing_" + id;
        }

        #endregion

        #region IFxTiming Members

        public string Name
        {
            get;
            private set;
        }

        public string ID
        {
            get;
            private set;
        }

        public short BaseCycle
        {
            get;
            set;
        }

        public short CycleRepetition
        {
            get;
            set;
        }

        public string SlotID
        {
            get;
            set;
        }

        public short CycleCounter
        {
            get;
            set;
        }
        #endregion
    }
}
