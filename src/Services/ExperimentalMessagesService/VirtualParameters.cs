/*
 * Makes sure named helper variables exist in a block group, creating each on first request and
 * returning the stored one afterwards. Every getter looks the name up in blockGroup.Variables,
 * builds a ScalarClass only when that gives null, adds it, and returns what Add hands back, so
 * repeated calls for one block group are idempotent. Every created variable gets the description
 * "BNV Generated", emulator read-as-physical access, flag value 2 and the custom property
 * ignorecirc set to 1. The fixed getters use MSB byte order, the Identical scaling and a typedef
 * looked up by name, while the signal getter uses LSB and derives scaling, typedef, limits and
 * width from the signal.
 */
using torneTec.BusNavigator.Automation.Internal;
using torneTec.Common.BasicVarDesc;


namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ExperimentalMessagesService
{
  /// <summary>
  /// This class should not be implicit shared. If some BN adapter would desire
  /// also this creation scheme then it should implement everything on its
  /// own because also the upper stage of the varDescs could be another one.
  /// </summary>
  public class VirtualParameters
  {
    /// <summary>
    /// Creates a 64-bit floating-point variable starting at bit 0 with a lower limit of 0; its
    /// limits are set after the initializer rather than inside it.
    /// </summary>
    public static IVDVariable GetCycleTime(IVDBlockGroup blockGroup)
    {
      string scName = "VP_CycleTime";
      IVDVariableDescription desc = blockGroup.VariableDescription;

      // A null lookup result is the only case that builds a new variable; an existing one is
      // returned untouched, even if its settings differ from those below.
      IVDVariable sc = blockGroup.Variables.Item(scName);
      if (sc == null)
      {
        sc = new ScalarClass
        {
          Name = scName,
          Description = "BNV Generated",
          ByteOrder = VDByteOrderConstants.VDByteOrderMSB,
          Scaling = desc.Scalings.Item("Identical"),
          Typedef = desc.Typedefs.Item("FltIeee64Type"),
          Accessibility = VDAccessibilityConstants.VDEmulatorReadAsPhysValue,
          FlagsBitfield = 0
        };

        // Hard and weak limits get the same values, 0 at the bottom and one shared upper value at
        // the top.
        sc.LimitInfo.Min = 0;
        sc.LimitInfo.MinWeak = 0;
        sc.LimitInfo.MaxWeak = 3.4028234663852886E+38;
        sc.LimitInfo.Max = 3.4028234663852886E+38;

        sc.BitOffset = 0;
        sc.BitCount = 64;

        // FlagsBitfield was just set to 0, so this OR leaves it at exactly 2; every getter in this
        // class repeats these two steps.
        sc.FlagsBitfield |= 2u;
        sc.SetCustomProperty("ignorecirc", 1);
        // The variable returned is the one Add gives back rather than the local object built
        // above.
        sc = blockGroup.Variables.Add(sc);
      }

      return sc;
    }

    /// <summary>
    /// A one-bit switch: UInt8 storage limited to 0..1 with BitCount 1, the same layout the enable,
    /// ID format, kickout, raw switch, dummy and check-enable getters use.
    /// </summary>
    public static IVDVariable GetCyclic(IVDBlockGroup blockGroup)
    {
      string scName = "VP_Cyclic";
      IVDVariableDescription desc = blockGroup.VariableDescription;

      IVDVariable sc = blockGroup.Variables.Item(scName);
      if (sc == null)
      {
        sc = new ScalarClass
        {
          Name = scName,
          Description = "BNV Generated",
          ByteOrder = VDByteOrderConstants.VDByteOrderMSB,
          Scaling = desc.Scalings.Item("Identical"),
          Typedef = desc.Typedefs.Item("UInt8Type"),
          LimitInfo = { Min = 0, MinWeak = 0, Max = 1, MaxWeak = 1 },
          Accessibility = VDAccessibilityConstants.VDEmulatorReadAsPhysValue,
          FlagsBitfield = 0
        };

        // Bit offset and count are assigned after construction here; GetRawSwitch and the later
        // getters set them inside the initializer instead.
        sc.BitOffset = 0;
        sc.BitCount = 1;

        sc.FlagsBitfield |= 2u;
        sc.SetCustomProperty("ignorecirc", 1);
        sc = blockGroup.Variables.Add(sc);
      }

      return sc;
    }

    /// <summary>
    /// Same shape as GetCyclic, differing only in the name VP_Enable.
    /// </summary>
    public static IVDVariable GetEnable(IVDBlockGroup blockGroup)
    {
      string scName = "VP_Enable";
      IVDVariableDescription desc = blockGroup.VariableDescription;

      IVDVariable sc = blockGroup.Variables.Item(scName);
      if (sc == null)
      {
        sc = new ScalarClass
        {
          Name = scName,
          Description = "BNV Generated",
          ByteOrder = VDByteOrderConstants.VDByteOrderMSB,
          Scaling = desc.Scalings.Item("Identical"),
          Typedef = desc.Typedefs.Item("UInt8Type"),
          LimitInfo = { Min = 0, MinWeak = 0, Max = 1, MaxWeak = 1 },
          Accessibility = VDAccessibilityConstants.VDEmulatorReadAsPhysValue,
          FlagsBitfield = 0
        };

        sc.BitOffset = 0;
        sc.BitCount = 1;

        sc.FlagsBitfield |= 2u;
        sc.SetCustomProperty("ignorecirc", 1);

        sc = blockGroup.Variables.Add(sc);
      }

      return sc;
    }

    /// <summary>
    /// Uses a 32-bit typedef but only 29 bits of it; the upper limit 0x1FFFFFFF equals 2^29 - 1 =
    /// 536870911, the largest value those 29 bits can hold.
    /// </summary>
    public static IVDVariable GetID(IVDBlockGroup blockGroup)
    {
      string scName = "VP_ID";
      IVDVariableDescription desc = blockGroup.VariableDescription;

      // Typedef 32 bits, identical scaling
      IVDVariable sc = blockGroup.Variables.Item(scName);
      if (sc == null)
      {
        sc = new ScalarClass
        {
          Name = scName,
          Description = "BNV Generated",
          ByteOrder = VDByteOrderConstants.VDByteOrderMSB,
          Scaling = desc.Scalings.Item("Identical"),
          Typedef = desc.Typedefs.Item("UInt32Type"),
          LimitInfo = { Min = 0, MinWeak = 0, Max = 0x1FFFFFFF, MaxWeak = 0x1FFFFFFF },
          Accessibility = VDAccessibilityConstants.VDEmulatorReadAsPhysValue,
          FlagsBitfield = 0
        };

        sc.BitOffset = 0;
        sc.BitCount = 29;

        sc.FlagsBitfield |= 2u;
        sc.SetCustomProperty("ignorecirc", 1);
        sc = blockGroup.Variables.Add(sc);
      }

      return sc;
    }

    /// <summary>
    /// Another 0..1 switch stored in one bit of a UInt8.
    /// </summary>
    public static IVDVariable GetIDFormat(IVDBlockGroup blockGroup)
    {
      string scName = "VP_IDFormat";
      IVDVariableDescription desc = blockGroup.VariableDescription;

      IVDVariable sc = blockGroup.Variables.Item(scName);
      if (sc == null)
      {
        sc = new ScalarClass
        {
          Name = scName,
          Description = "BNV Generated",
          ByteOrder = VDByteOrderConstants.VDByteOrderMSB,
          Scaling = desc.Scalings.Item("Identical"),
          Typedef = desc.Typedefs.Item("UInt8Type"),
          LimitInfo = { Min = 0, MinWeak = 0, Max = 1, MaxWeak = 1 },
          Accessibility = VDAccessibilityConstants.VDEmulatorReadAsPhysValue,
          FlagsBitfield = 0
        };

        sc.BitOffset = 0;
        sc.BitCount = 1;

        sc.FlagsBitfield |= 2u;
        sc.SetCustomProperty("ignorecirc", 1);
        sc = blockGroup.Variables.Add(sc);
      }

      return sc;
    }

    /// <summary>
    /// Same one-bit layout as the other switches, under the name VP_Kickout.
    /// </summary>
    public static IVDVariable GetKickout(IVDBlockGroup blockGroup)
    {
      string scName = "VP_Kickout";
      IVDVariableDescription desc = blockGroup.VariableDescription;

      IVDVariable sc = blockGroup.Variables.Item(scName);
      if (sc == null)
      {
        sc = new ScalarClass
        {
          Name = scName,
          Description = "BNV Generated",
          ByteOrder = VDByteOrderConstants.VDByteOrderMSB,
          Scaling = desc.Scalings.Item("Identical"),
          Typedef = desc.Typedefs.Item("UInt8Type"),
          LimitInfo = { Min = 0, MinWeak = 0, Max = 1, MaxWeak = 1 },
          Accessibility = VDAccessibilityConstants.VDEmulatorReadAsPhysValue,
          FlagsBitfield = 0
        };

        sc.BitOffset = 0;
        sc.BitCount = 1;

        sc.FlagsBitfield |= 2u;
        sc.SetCustomProperty("ignorecirc", 1);
        sc = blockGroup.Variables.Add(sc);
      }

      return sc;
    }

    /// <summary>
    /// Four bits could carry 0..15, but the limits stop at 8, so values 9 to 15 fit the field yet
    /// fall outside the declared range.
    /// </summary>
    public static IVDVariable GetLength(IVDBlockGroup blockGroup)
    {
      string scName = "VP_Length";
      IVDVariableDescription desc = blockGroup.VariableDescription;

      IVDVariable sc = blockGroup.Variables.Item(scName);
      if (sc == null)
      {
        sc = new ScalarClass
        {
          Name = scName,
          Description = "BNV Generated",
          ByteOrder = VDByteOrderConstants.VDByteOrderMSB,
          Scaling = desc.Scalings.Item("Identical"),
          Typedef = desc.Typedefs.Item("UInt8Type"),
          LimitInfo = { Min = 0, MinWeak = 0, Max = 8, MaxWeak = 8 },
          Accessibility = VDAccessibilityConstants.VDEmulatorReadAsPhysValue,
          FlagsBitfield = 0
        };

        sc.BitOffset = 0;
        sc.BitCount = 4;

        sc.FlagsBitfield |= 2u;
        sc.SetCustomProperty("ignorecirc", 1);
        sc = blockGroup.Variables.Add(sc);
      }

      return sc;
    }

    /// <summary>
    /// Sets BitOffset and BitCount inside the initializer, with the same one-bit values as
    /// GetCyclic.
    /// </summary>
    public static IVDVariable GetRawSwitch(IVDBlockGroup blockGroup)
    {
      string scName = "VP_RawSwitch";
      IVDVariableDescription desc = blockGroup.VariableDescription;
      IVDVariable sc = blockGroup.Variables.Item(scName);

      if (sc == null)
      {
        sc = new ScalarClass
        {
          Name = scName,
          Description = "BNV Generated",
          ByteOrder = VDByteOrderConstants.VDByteOrderMSB,
          Scaling = desc.Scalings.Item("Identical"),
          Typedef = desc.Typedefs.Item("UInt8Type"),
          LimitInfo = { Min = 0, MinWeak = 0, Max = 1, MaxWeak = 1 },
          BitOffset = 0,
          BitCount = 1,
          Accessibility = VDAccessibilityConstants.VDEmulatorReadAsPhysValue,
          FlagsBitfield = 0
        };

        sc.FlagsBitfield |= 2u;
        sc.SetCustomProperty("ignorecirc", 1);
        sc = blockGroup.Variables.Add(sc);
      }
      return sc;
    }

    /// <summary>
    /// Shared builder behind the eight raw-byte getters: the name is "VP_" plus the postfix, so
    /// "RAW_Byte_3" becomes "VP_RAW_Byte_3", and the field spans all 8 bits with limits 0..0xFF
    /// (0..255).
    /// </summary>
    static IVDVariable getRawByte(IVDBlockGroup blockGroup, string postFixName)
    {
      string scName = string.Concat("VP_", postFixName);
      IVDVariableDescription desc = blockGroup.VariableDescription;
      IVDVariable sc = blockGroup.Variables.Item(scName);

      if (sc == null)
      {
        sc = new ScalarClass
        {
          Name = scName,
          Description = "BNV Generated",
          ByteOrder = VDByteOrderConstants.VDByteOrderMSB,
          Scaling = desc.Scalings.Item("Identical"),
          Typedef = desc.Typedefs.Item("UInt8Type"),
          LimitInfo = { Min = 0, MinWeak = 0, Max = 0xFF, MaxWeak = 0xFF },
          Accessibility = VDAccessibilityConstants.VDEmulatorReadAsPhysValue,
          FlagsBitfield = 0,
          BitOffset = 0,
          BitCount = 8
        };

        sc.FlagsBitfield |= 2u;
        sc.SetCustomProperty("ignorecirc", 1);
        sc = blockGroup.Variables.Add(sc);
      }
      return sc;
    }

    /// <summary>
    /// The eight raw-byte getters differ only in the postfix they pass on, numbered 1 to 8; each
    /// name maps to its own stored variable.
    /// </summary>
    public static IVDVariable GetRaw_Byte_1(IVDBlockGroup blockGroup)
    {
      return getRawByte(blockGroup, "RAW_Byte_1");
    }

    public static IVDVariable GetRaw_Byte_2(IVDBlockGroup blockGroup)
    {
      return getRawByte(blockGroup, "RAW_Byte_2");
    }

    public static IVDVariable GetRaw_Byte_3(IVDBlockGroup blockGroup)
    {
      return getRawByte(blockGroup, "RAW_Byte_3");
    }

    public static IVDVariable GetRaw_Byte_4(IVDBlockGroup blockGroup)
    {
      return getRawByte(blockGroup, "RAW_Byte_4");
    }

    public static IVDVariable GetRaw_Byte_5(IVDBlockGroup blockGroup)
    {
      return getRawByte(blockGroup, "RAW_Byte_5");
    }

    public static IVDVariable GetRaw_Byte_6(IVDBlockGroup blockGroup)
    {
      return getRawByte(blockGroup, "RAW_Byte_6");
    }

    public static IVDVariable GetRaw_Byte_7(IVDBlockGroup blockGroup)
    {
      return getRawByte(blockGroup, "RAW_Byte_7");
    }

    /// <summary>
    /// Last of the raw-byte getters; its variable is VP_RAW_Byte_8.
    /// </summary>
    public static IVDVariable GetRaw_Byte_8(IVDBlockGroup blockGroup)
    {
      return getRawByte(blockGroup, "RAW_Byte_8");
    }

    #region Signals
    /// <summary>
    /// Builds one variable per signal name, e.g. a signal named Speed gives VP_Speed. Because the
    /// lookup is by name alone, a variable made earlier is returned as stored, without refreshing
    /// scaling, typedef or limits from the signal passed now.
    /// </summary>
    public static IVDVariable GetPhysicalSignal(IVDBlockGroup blockGroup, IBnMessage message, IBnPhysicalSignal signal)
    {
      string scName = "VP_" + signal.Name;
      IVDVariableDescription desc = blockGroup.VariableDescription;

      IVDVariable sc = blockGroup.Variables.Item(scName);
      if (sc == null)
      {
        // Unlike the fixed getters, byte order is LSB, scaling is chosen from the message name and
        // signal, and the width is the signal's Length cast to uint.
        sc = new ScalarClass
        {
          Name = scName,
          Description = "BNV Generated",
          ByteOrder = VDByteOrderConstants.VDByteOrderLSB,
          Scaling = Scalings.GetScalingForSignal(message.Name, signal, blockGroup),
          Typedef = (Typedef)TypeDefs.GetTypeDefForSignal(signal, blockGroup),
          LimitInfo = { Min = (double)ServiceHelper.GetMinForSignal(signal), 
            MinWeak = (double)ServiceHelper.GetMinForSignal(signal),
            Max = (double)ServiceHelper.GetMaxForSignal(signal),
            MaxWeak = (double)ServiceHelper.GetMaxForSignal(signal) },
          BitOffset = 0,
          BitCount = (uint)signal.Length,
          Accessibility = VDAccessibilityConstants.VDEmulatorReadAsPhysValue,
          FlagsBitfield = 0
        };

        sc.FlagsBitfield |= 2u;
        sc.SetCustomProperty("ignorecirc", 1);   
        // This is the only getter that calls ValidateObject, and it does so before Add, so Add is
        // not reached if validation throws.
        VariableDescriptionHelper.ValidateObject(sc);
        sc = blockGroup.Variables.Add(sc);
      }

      return sc;
    }
    #endregion

    #region Switches

    /// <summary>
    /// Another 0..1 one-bit switch, named VP_Dummy.
    /// </summary>
    public static IVDVariable GetDummyVariable(IVDBlockGroup blockGroup)
    {
      string scName = "VP_Dummy";
      IVDVariableDescription desc = blockGroup.VariableDescription;
      IVDVariable sc = blockGroup.Variables.Item(scName);

      if (sc == null)
      {
        sc = new ScalarClass
        {
          Name = scName,
          Description = "BNV Generated",
          ByteOrder = VDByteOrderConstants.VDByteOrderMSB,
          Scaling = desc.Scalings.Item("Identical"),
          Typedef = desc.Typedefs.Item("UInt8Type"),
          LimitInfo = { Min = 0, MinWeak = 0, Max = 1, MaxWeak = 1 },
          BitOffset = 0,
          BitCount = 1,
          Accessibility = VDAccessibilityConstants.VDEmulatorReadAsPhysValue,
          FlagsBitfield = 0
        };

        sc.FlagsBitfield |= 2u;
        sc.SetCustomProperty("ignorecirc", 1);
        sc = blockGroup.Variables.Add(sc);
      }
      return sc;
    }

    /// <summary>
    /// Last of the switch getters, identical in layout to GetDummyVariable apart from the name
    /// VP_CheckEnable.
    /// </summary>
    public static IVDVariable GetCheckEnable(IVDBlockGroup blockGroup)
    {
      string scName = "VP_CheckEnable";
      IVDVariableDescription desc = blockGroup.VariableDescription;
      IVDVariable sc = blockGroup.Variables.Item(scName);

      if (sc == null)
      {
        sc = new ScalarClass
        {
          Name = scName,
          Description = "BNV Generated",
          ByteOrder = VDByteOrderConstants.VDByteOrderMSB,
          Scaling = desc.Scalings.Item("Identical"),
          Typedef = desc.Typedefs.Item("UInt8Type"),
          LimitInfo = { Min = 0, MinWeak = 0, Max = 1, MaxWeak = 1 },
          BitOffset = 0,
          BitCount = 1,
          Accessibility = VDAccessibilityConstants.VDEmulatorReadAsPhysValue,
          FlagsBitfield = 0
        };

        sc.FlagsBitfield |= 2u;
        sc.SetCustomProperty("ignorecirc", 1);
        // As in every getter, the variable returned comes from the collection, so later calls find
        // it by name.
        sc = blockGroup.Variables.Add(sc);
      }
      return sc;
    }

    #endregion
  }
}
