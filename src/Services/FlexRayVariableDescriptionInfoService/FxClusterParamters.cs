/*
 * Reads FlexRay cluster timing and layout values once, at construction, taking one named data item
 * of the bus cluster per property. After that the values are fixed, while Name and ID start empty
 * and stay settable.
 */
using torneTec.BusNavigator.BusConfigurationManager.Interfaces;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces;
using torneTec.Common.BasicVarDesc;
using System;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.FlexRayVariableDescriptionInfoService
{
  public class FxClusterParamters : FxObject, IFxClusterParameters
  {
    public string Name { get; set; }

    public string ID { get; set; }

    public double MacroTick { get; private set; }

    public ushort StaticSlot { get; private set; }

    public ushort NumberOfStaticSlots { get; private set; }

    public ushort Cycle { get; private set; }

    public byte PayloadLengthStatic { get; private set; }

    public bool IsHighLowBitOrder { get; private set; }

    public FxEBitCountingPolicy BitCountingPolicy { get; private set; }

    public FxClusterParamters(IFxCluster parent, IVDBusCluster busCluster)
      : base(parent)
    {
      Name = string.Empty;
      ID = string.Empty;

      // Each item is requested as its property's own type, so a new key needs a type argument that
      // matches its property.
      MacroTick = busCluster.GetIfDataItem<double>("MACROTICK");
      StaticSlot = busCluster.GetIfDataItem<ushort>("STATIC-SLOT");
      NumberOfStaticSlots = busCluster.GetIfDataItem<ushort>("NUMBER-OF-STATIC-SLOTS");
      Cycle = busCluster.GetIfDataItem<ushort>("CYCLE");
      // This reads the "PAYLOAD-LENGTH-STATIC" item as a byte.
      PayloadLengthStatic = busCluster.GetIfDataItem<byte>("PAYLOAD-LENGTH-STATIC");
      IsHighLowBitOrder = busCluster.GetIfDataItem<bool>("IS-HIGH-LOW-BIT-ORDER");
      // The policy is read as an int, turned into text and parsed, so 1 becomes "1" and then the
      // FxEBitCountingPolicy value numbered 1. A number with no named member still parses.
      int bitCounting = busCluster.GetIfDataItem<Int32>("BIT-COUNTING-POLICY");
      BitCountingPolicy = (FxEBitCountingPolicy)Enum.Parse(typeof(FxEBitCountingPolicy), bitCounting.ToString());
    }
  }
}
