/*
 * Describes one FlexRay bus controller built from a variable-description block group. The
 * constructor sets defaults, takes the name from the group and the ID from the group's bus
 * controller. Init then reads the slot usage and creates a channel object for each channel
 * subgroup. Startup and sync slot IDs come from the KEY-SLOT-USAGE entry of the controller's
 * "flexray" interface data. Channels are stored by name, with this controller as their parent.
 */
using System.Collections.Generic;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces;
using IVDBlockGroup = torneTec.Common.BasicVarDesc.IVDBlockGroup;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.FlexRayVariableDescriptionInfoService
{
    public class FxController : FxObject, IFxController
    {
        private IVDBlockGroup _blockGroup;

        public FxController(IFxObject parent, IVDBlockGroup blockGroup)
            : base(parent)
        {
            _blockGroup = blockGroup;
            // The defaults of false and -1 remain when the interface data has no slot usage entry.
            IsStartUpPresent = false;
            IsSyncPresent = false;
            StartUpSlotID = -1;
            SyncSlotID = -1;

            Name = _blockGroup.Name;
            ID = BusController.ID;
            Channels = new Dictionary<string, IFxChannel>();
            // Init must run last, after _blockGroup is set, since BusController and the channel
            // loop both read it.
            Init();
        }

        public bool IsStartUpPresent { get; private set; }
        public bool IsSyncPresent { get; private set; }
        public int StartUpSlotID { get; private set; }
        public int SyncSlotID { get; private set; }
        public string Name { get; private set; }
        public string ID { get; private set; }

        public Dictionary<string, IFxChannel> Channels { get; private set; }

        public Common.BasicVarDesc.IVDBusController BusController
        {
            get
            {
                // Casts on each access, so a format-specific object of another type throws
                // InvalidCastException.
                return (Common.BasicVarDesc.IVDBusController)_blockGroup.FormatSpecificObject;
            }
        }

        private void Init()
        {
            var ifDataObject = BusController.IFDataObjects.Item(("flexray"));
            if (ifDataObject != null)
            {
                var subRetineObject = ifDataObject.SubObjects.Item("KEY-SLOT-USAGE");
                if (subRetineObject != null)
                {
                    // A STARTUP-SYNC entry sets both slots to one value, for example 5 for both.
                    // SYNC is read only when that entry is absent, and it then leaves the startup
                    // slot unset.
                    var key_slot_usage_startup_item = subRetineObject.Items.Item("STARTUP-SYNC");
                    if (key_slot_usage_startup_item != null)
                    {
                        IsStartUpPresent = true;
                        StartUpSlotID = (int)key_slot_usage_startup_item.Value;
                        IsSyncPresent = true;
                        SyncSlotID = (int)key_slot_usage_startup_item.Value;
                    }
                    else
                    {
                        var key_slot_usage_sync_item = subRetineObject.Items.Item("SYNC");
                        if (key_slot_usage_sync_item != null)
                        {
                            IsSyncPresent = true;
                            SyncSlotID = (int)key_slot_usage_sync_item.Value;
                        }
                    }
                }
            }
            // Built in a local dictionary and assigned at the end. Dictionary.Add throws on two
            // channels with the same name, which leaves the empty dictionary from the constructor
            // in place.
            var channels = new Dictionary<string, IFxChannel>();
            foreach (IVDBlockGroup channel in Extensions.Enumerate(_blockGroup.SubGroups))
            {
                if (channel.Type == Common.BasicVarDesc.VDBlockGroupTypeConstants.VDBlockGroupTypeChannel)
                {
                    var dsChannel = new FxChannel(this, channel);
                    channels.Add(dsChannel.Name, dsChannel);
                }
            }
            Channels = channels;
        }
    }
}
