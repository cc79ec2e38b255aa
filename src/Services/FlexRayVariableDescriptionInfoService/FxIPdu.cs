/*
 * Wraps one IPDU block group. It copies the name and ID, takes the static, startup and sync flags
 * from the enclosing frame, and reads byte order, bit positions and multiplex type from the IPDU
 * object. It then builds its sub-IPDUs and signals into dictionaries keyed by name. BusIPDU casts
 * the block group's format-specific object on every access, so the group must hold an IVDBusIPDU.
 */
using torneTec.BusNavigator.BusConfigurationManager.Interfaces;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces;
using torneTec.Common.BasicVarDesc;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.FlexRayVariableDescriptionInfoService
{
  internal class FxIPdu : FxObject, IFxIPdu, IFxObject
  {
    protected IVDBlockGroup _blockGroup;
    public string Name { get; private set; }
    public string ID { get; private set; }

    public Dictionary<string, IFxSignal> Signals { get; private set; }
    public Dictionary<string, IFxIPdu> SubIPdus { get; private set; }

    public bool IsStatic { get; private set; }
    public bool IsStartUp { get; private set; }
    public bool IsSync { get; private set; }

    public int SlotID
    {
      get; private set;
    }

    public bool IsHighLowByteOrder { get; private set; }

    public ushort BitPosition { get; private set; }

    public bool UpdateBitPositionSpecified { get; private set; }
    public uint UpdateBitPosition { get; private set; }   
    

    public bool IsMultiplexor { get; private set; }

    public IFxPduCyclicTiming CyclicTiming { get; private set; }

    public IFxEventControlledTiming EventControlledTiming { get; private set; }

    public IFxRequestControlledTiming RequestControlledTiming { get; private set; }

    public FxIPdu(IFxObject parent, IVDBlockGroup blockGroup)
      : base(parent)
    {
      _blockGroup = blockGroup;
      Name = _blockGroup.Name;
      // BusIPDU reads _blockGroup, so that field is assigned first.
      ID = BusIPDU.ID;

      Signals = new Dictionary<string, IFxSignal>();
      SubIPdus = new Dictionary<string, IFxIPdu>();

      IsStatic = false;
      IsStartUp = false;
      IsSync = false;

      SlotID = -1;
     
      Init();
    }

    public IVDBusIPDU BusIPDU
    {
      get { return (IVDBusIPDU)_blockGroup.FormatSpecificObject; }
    }
    private void Init()
    {
      ID = BusIPDU.ID;
      Name = _blockGroup.Name;

      // The result is dereferenced right away, so this IPdu has to sit under a frame in its parent
      // chain.
      IFxFrame frame = GetParent<IFxFrame>();
      IsStatic = frame.IsStatic;
      IsStartUp = frame.IsStartUp;
      IsSync = frame.IsSync;

      IsHighLowByteOrder = BusIPDU.ByteOrder == VDByteOrderConstants.vdByteOrderHighLow;
      BitPosition = (ushort)BusIPDU.BitPosition;
      // The flag records whether the update-bit item exists. The value on the next line is stored
      // either way.
      UpdateBitPositionSpecified = BusIPDU.CheckIfDataItemExist("PDU-UPDATE-BIT-POSITION");
      UpdateBitPosition = BusIPDU.GetIfDataItem<uint>("PDU-UPDATE-BIT-POSITION");
      IsMultiplexor = BusIPDU.MultiplexType == VDBusMultiplexTypeConstants.vdBusMultiplexStatic;

      IVDBlockGroups subGroups = _blockGroup.SubGroups;
      // With no subgroups, SubIPdus keeps the empty dictionary set in the constructor.
      if (subGroups != null)
      {
        var ipdus = subGroups.Enumerate()
                             .Where(g => g.Type == VDBlockGroupTypeConstants.vdIPDU);
        // Keyed by name, so two sub-IPDUs with the same name make ToDictionary throw. The same
        // holds for signals below.
        SubIPdus = ipdus.Select(g => (IFxIPdu)new FxSubIPdu(this, g))
                        .ToDictionary(h => h.Name);
      }

      // Only variables of the bus-signal type become FxSignal objects, and each one gets this IPdu
      // as its parent.
      Signals = _blockGroup.Variables
                           .Enumerate()
                           .Where(g => g.Type == VDVariableTypeConstants.vdBusSignal)
                           .Select(g => (IFxSignal)new FxSignal(this, g))
                           .ToDictionary(h => h.Name);
    }
  }
}
