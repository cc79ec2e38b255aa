/*
 * Wraps a FlexRay frame block group and exposes its name, ID, static and dynamic flags, startup
 * and sync role, byte length, triggering and PDUs. The constructor sets defaults, then Init
 * derives the real values from the IVDBusFrame behind the block group. The startup and sync role
 * comes from the enclosing controller, so the frame needs an IFxController in its parent chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter;
using torneTec.Common;
using torneTec.Common.BasicVarDesc;
using torneTec.BusNavigator;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.FlexRayVariableDescriptionInfoService
{
    public class FxFrame : FxObject, IFxFrame
    {
        private IVDBlockGroup _blockGroup;

        public FxFrame(IFxObject parent, IVDBlockGroup blockGroup) : base(parent)
        {
            _blockGroup = blockGroup;
            Name = _blockGroup.Name;
            ID = BusFrame.ID;
            IPdus = new Dictionary<string, IFxIPdu>();
            IsStatic = false;
            IsDynamic = false;
            IsStartUp = false;
            IsSync = false;
            ByteLength = 0;
            Init();
        }

        public string Name { get; private set; }
        public string ID { get; private set; }
        public Dictionary<string, IFxIPdu> IPdus { get; private set; }
        public bool IsStatic { get; private set; }
        public bool IsDynamic { get; private set; }
        public bool IsStartUp { get; private set; }
        public bool IsSync { get; private set; }
        public uint ByteLength { get; private set; }
        public IFxTriggering Triggering { get; set; }
        /// <summary>
        /// Casts on every access; a format object that is not an IVDBusFrame throws
        /// InvalidCastException.
        /// </summary>
        public IVDBusFrame BusFrame => (IVDBusFrame)_blockGroup.FormatSpecificObject;

        private void Init()
        {
            Name = _blockGroup.Name;
            ID = BusFrame.ID;
            // Bit 0 means static and bit 1 means dynamic. FlagsBitfield 0x3 sets both flags, while
            // 0x2 sets only IsDynamic.
            IsStatic = ((BusFrame.FlagsBitfield & 0x1) != 0 ? true : false);
            IsDynamic = ((BusFrame.FlagsBitfield & 0x2) != 0 ? true : false);
            // Triggering is built before the slot checks below because they read its timings.
            Triggering = new FxTriggering(this, BusFrame);

            IFxController controller = GetParent<IFxController>();
            // A startup slot also marks the frame as sync. The sync slot is only checked when no
            // startup slot is present or the timings lack it.
            if (controller.IsStartUpPresent && Triggering.Timings.ContainsSlotID(controller.StartUpSlotID))
            {
                IsStartUp = true;
                IsSync = true;
            }
            else if (controller.IsSyncPresent && Triggering.Timings.ContainsSlotID(controller.SyncSlotID))
            {
                IsStartUp = false;
                IsSync = true;
            }
            else
            {
                IsStartUp = false;
                IsSync = false;
            }
            // Only PDU_INSTANCE subgroups become PDUs, keyed by name; two PDUs with the same name
            // make ToDictionary throw.
            IPdus = ((IVDBlockGroups)_blockGroup.SubGroups).Enumerate().Where(g => (g.Type == VDBlockGroupTypeConstants.VDBlockGroupType_PDU_INSTANCE)).Select<IVDBlockGroup, IFxIPdu>(g => new FxIPdu(this, g)).ToDictionary(h => h.Name);
            ByteLength = BusFrame.GetIfDataItem<uint>("BYTE-LENGTH");
        }
    }
}
