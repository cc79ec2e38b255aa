/*
 * Builds ordered lists of variable path strings for one bus message's generated model variables
 * and for its free raw message counterpart. There are three orders (release, assign, deletion) and
 * a reset list for the free raw TX side. Each path is a base path, then "/RX/" or "/TX/", then
 * either an enum member's name or a fixed prefix plus a physical signal's Name. C# string
 * concatenation turns an enum member into its name, so the member names, not their numeric values,
 * decide the paths. The methods are static and share no state, so they can be called in any order,
 * and each call returns a new list.
 */
using System.Collections.Generic;
using torneTec.BusNavigator.Automation;
using torneTec.Common.MessageHandler;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ExperimentalMessagesService
{
  /// <summary>
  /// A callback handler for OnValueChanged event.
  /// </summary>
  /// <param name="sender">The sender.</param>
  /// <param name="args">The value changed arguments.</param>
  public delegate void OnValueChanged(object sender, ValueChangedArgs args);

  /// <summary>
  /// Suffixes for variables under the free raw RX path. Each member name is written into the path
  /// as it stands, so renaming a member changes every path built from it. The implicit numeric
  /// values (0 to 14) are not read by the methods below.
  /// </summary>
  public enum RxFreeRawMessage
  {
    #region Message signal enumerations
    DeltaTime,
    ID,
    IDFormat,
    Length,
    RAW_Byte_1,
    RAW_Byte_2,
    RAW_Byte_3,
    RAW_Byte_4,
    RAW_Byte_5,
    RAW_Byte_6,
    RAW_Byte_7,
    RAW_Byte_8,
    RXCounter,
    RXStatus,
    RXTime,
    #endregion
  };

  /// <summary>
  /// Suffixes for variables under the free raw TX path. The release and assign lists use every
  /// member except APPLIDX. The reset list uses APPLIDX but leaves out CheckEnable and DelayTime.
  /// </summary>
  public enum TxFreeRawMessage
  {
    #region Message signal enumerations
    APPLIDX,
    CheckEnable,
    CycleTime,
    Cyclic,
    DelayTime,
    Enable,
    ID,
    IDFormat,
    Kickout,
    Length,
    RAW_Byte_1,
    RAW_Byte_2,
    RAW_Byte_3,
    RAW_Byte_4,
    RAW_Byte_5,
    RAW_Byte_6,
    RAW_Byte_7,
    RAW_Byte_8,
    #endregion
  };

  /// <summary>
  /// Suffixes for fixed variables under the message's own RX path. Per-signal RX variables are not
  /// members here; they are built as "CV_" plus the signal's Name.
  /// </summary>
  public enum rxGeneratedVariableNames
  {
    CV_DeltaTime = 0,
    CV_ID,
    CV_IDFormat,
    CV_Length,
    CV_RXCounter,
    CV_RXStatus,
    CV_RXTime,
    SIGNALS,
    CV_Merged,
    CV_RAW_Byte_1,
    CV_RAW_Byte_2,
    CV_RAW_Byte_3,
    CV_RAW_Byte_4,
    CV_RAW_Byte_5,
    CV_RAW_Byte_6,
    CV_RAW_Byte_7,
    CV_RAW_Byte_8,
    CV_IntelFloatSignal,
  };

  /// <summary>
  /// Static helpers that turn one message and its base paths into ordered name lists. Each method
  /// walks message.PhysicalSignals, so a null message or a null signal collection throws before a
  /// list is returned.
  /// </summary>
  public class ExperimentalMessagesServiceEnums
  {
    /// <summary>
    /// Release order has three parts: the message's RX variables, then the free raw RX variables,
    /// then the TX variables. The TX variables are grouped per field, with the message and free raw
    /// entries side by side. Without signals the list has 16 + 15 + 50 = 81 entries. With three
    /// signals it has 19 + 15 + 50 + 2 + 6 = 92.
    /// </summary>
    public static List<string> GetNamesSortByReleaseOrder(IBnMessage message, string messageBasePath, string FreeRawMessageBasePath)
    {
      List<string> variableNameList = new List<string>();

      //RX
      string RXPart = messageBasePath + "/RX/";
      // The header variables come first, then per-signal entries, then the merged value and raw
      // bytes 1 to 8. For messageBasePath "Model/Msg" the first entry is
      // "Model/Msg/RX/CV_DeltaTime". A base path ending in "/" would give a doubled slash, since
      // no trimming is done.
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_DeltaTime);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_ID);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_IDFormat);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_Length);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_RXCounter);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_RXStatus);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_RXTime);
      // One entry per physical signal, in the collection's order. A signal named "Speed" gives
      // "Model/Msg/RX/CV_Speed". An empty collection adds nothing here.
      foreach (IBnPhysicalSignal rxSig in message.PhysicalSignals)
      {
        variableNameList.Add(RXPart + "CV_" + rxSig.Name);
      }
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_Merged);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_RAW_Byte_1);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_RAW_Byte_2);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_RAW_Byte_3);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_RAW_Byte_4);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_RAW_Byte_5);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_RAW_Byte_6);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_RAW_Byte_7);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_RAW_Byte_8);

      //RXFreeRaw
      string FreeRawRXPart = FreeRawMessageBasePath + "/RX/";
      // The free raw RX entries follow the enum's declaration order: DeltaTime, ID, IDFormat,
      // Length, the eight raw bytes, then the RX counter, status and time. They are built from the
      // separate free raw base path.
      variableNameList.Add(FreeRawRXPart + RxFreeRawMessage.DeltaTime);
      variableNameList.Add(FreeRawRXPart + RxFreeRawMessage.ID);
      variableNameList.Add(FreeRawRXPart + RxFreeRawMessage.IDFormat);
      variableNameList.Add(FreeRawRXPart + RxFreeRawMessage.Length);
      variableNameList.Add(FreeRawRXPart + RxFreeRawMessage.RAW_Byte_1);
      variableNameList.Add(FreeRawRXPart + RxFreeRawMessage.RAW_Byte_2);
      variableNameList.Add(FreeRawRXPart + RxFreeRawMessage.RAW_Byte_3);
      variableNameList.Add(FreeRawRXPart + RxFreeRawMessage.RAW_Byte_4);
      variableNameList.Add(FreeRawRXPart + RxFreeRawMessage.RAW_Byte_5);
      variableNameList.Add(FreeRawRXPart + RxFreeRawMessage.RAW_Byte_6);
      variableNameList.Add(FreeRawRXPart + RxFreeRawMessage.RAW_Byte_7);
      variableNameList.Add(FreeRawRXPart + RxFreeRawMessage.RAW_Byte_8);
      variableNameList.Add(FreeRawRXPart + RxFreeRawMessage.RXCounter);
      variableNameList.Add(FreeRawRXPart + RxFreeRawMessage.RXStatus);
      variableNameList.Add(FreeRawRXPart + RxFreeRawMessage.RXTime);

      //TX
      string TXPart = messageBasePath + "/TX/";

      //TXFreeRaw
      string FreeRawTXPart = FreeRawMessageBasePath + "/TX/";

      // Each TX field gets a small group that pairs the message's TX variables with the matching
      // free raw TX entry. DelayTime has only one message entry, CV_DelayTime. The fields run
      // CheckEnable, DelayTime, CycleTime, Cyclic, Enable, ID, IDFormat, Kickout, Length.
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_CheckEnable);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_Trans_CheckEnable);
      variableNameList.Add(FreeRawTXPart + TxFreeRawMessage.CheckEnable);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_DelayTime);
      variableNameList.Add(FreeRawTXPart + TxFreeRawMessage.DelayTime);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_Trans_VP_CycleTime);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_CycleTime);
      variableNameList.Add(FreeRawTXPart + TxFreeRawMessage.CycleTime);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_Trans_VP_Cyclic);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_Cyclic);
      variableNameList.Add(FreeRawTXPart + TxFreeRawMessage.Cyclic);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_Trans_VP_Enable);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_Enable);
      variableNameList.Add(FreeRawTXPart + TxFreeRawMessage.Enable);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_Trans_VP_ID);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_ID);
      variableNameList.Add(FreeRawTXPart + TxFreeRawMessage.ID);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_Trans_VP_IDFormat);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_IDFormat);
      variableNameList.Add(FreeRawTXPart + TxFreeRawMessage.IDFormat);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_Trans_VP_Kickout);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_Kickout);
      variableNameList.Add(FreeRawTXPart + TxFreeRawMessage.Kickout);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_Trans_VP_Length);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_Length);
      variableNameList.Add(FreeRawTXPart + TxFreeRawMessage.Length);
      // In each raw byte triple the free raw entry sits between the message's CV_VP and VP
      // entries, unlike the header fields, where it comes last.
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_VP_RAW_Byte_1);
      variableNameList.Add(FreeRawTXPart + TxFreeRawMessage.RAW_Byte_1);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_RAW_Byte_1);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_VP_RAW_Byte_2);
      variableNameList.Add(FreeRawTXPart + TxFreeRawMessage.RAW_Byte_2);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_RAW_Byte_2);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_VP_RAW_Byte_3);
      variableNameList.Add(FreeRawTXPart + TxFreeRawMessage.RAW_Byte_3);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_RAW_Byte_3);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_VP_RAW_Byte_4);
      variableNameList.Add(FreeRawTXPart + TxFreeRawMessage.RAW_Byte_4);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_RAW_Byte_4);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_VP_RAW_Byte_5);
      variableNameList.Add(FreeRawTXPart + TxFreeRawMessage.RAW_Byte_5);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_RAW_Byte_5);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_VP_RAW_Byte_6);
      variableNameList.Add(FreeRawTXPart + TxFreeRawMessage.RAW_Byte_6);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_RAW_Byte_6);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_VP_RAW_Byte_7);
      variableNameList.Add(FreeRawTXPart + TxFreeRawMessage.RAW_Byte_7);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_RAW_Byte_7);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_VP_RAW_Byte_8);
      variableNameList.Add(FreeRawTXPart + TxFreeRawMessage.RAW_Byte_8);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_RAW_Byte_8);

      // The fixed RawSwitch and Merged TX entries are added only when the message has at least one
      // physical signal. A message without signals gets no signal-related TX paths at all.
      if (message.PhysicalSignals.Count > 0)
      {
        variableNameList.Add(TXPart + txGeneratedVariableNames.VP_RawSwitch);
        variableNameList.Add(TXPart + txGeneratedVariableNames.CV_Merged);

        foreach (IBnPhysicalSignal txSig in message.PhysicalSignals)
        {
          // Two entries per signal, CV_64_ first and then VP_, in the collection's order. A signal
          // "Speed" gives ".../TX/CV_64_Speed" and then ".../TX/VP_Speed".
          variableNameList.Add(TXPart + "CV_64_" + txSig.Name);
          variableNameList.Add(TXPart + "VP_" + txSig.Name);
        }
      }

      // The list is returned as built, with no duplicate removal. Two signals with the same Name
      // would appear twice.
      return variableNameList;
    }

    /// <summary>
    /// Assign order keeps the same three parts (RX, free raw RX, TX). Within each part the items
    /// mostly run from the end of the release order back toward its start: raw bytes 8 down to 1
    /// come before the header fields. Per-signal entries are not reversed; they keep the
    /// collection's order.
    /// </summary>
    public static List<string> GetNamesSortByAssignOrder(IBnMessage message, string messageBasePath, string FreeRawMessageBasePath)
    {
      List<string> variableNameList = new List<string>();

      //RX
      string RXPart = messageBasePath + "/RX/";
      // The raw bytes are listed from 8 down to 1, then the merged value, then the signals.
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_RAW_Byte_8);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_RAW_Byte_7);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_RAW_Byte_6);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_RAW_Byte_5);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_RAW_Byte_4);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_RAW_Byte_3);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_RAW_Byte_2);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_RAW_Byte_1);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_Merged);
      // The signals are listed in the same forward order as in the release list, even though the
      // surrounding items run backwards.
      foreach (IBnPhysicalSignal rxSig in message.PhysicalSignals)
      {
        variableNameList.Add(RXPart + "CV_" + rxSig.Name);
      }
      // After the signals come the header variables, from RXTime back toward DeltaTime.
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_RXTime);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_RXStatus);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_RXCounter);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_Length);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_IDFormat);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_ID);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_IDFormat);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_DeltaTime);

      //RXFreeRaw
      string FreeRawRXPart = FreeRawMessageBasePath + "/RX/";
      // The free raw RX entries are the exact reverse of their release order: RXTime first,
      // DeltaTime last.
      variableNameList.Add(FreeRawRXPart + RxFreeRawMessage.RXTime);
      variableNameList.Add(FreeRawRXPart + RxFreeRawMessage.RXStatus);
      variableNameList.Add(FreeRawRXPart + RxFreeRawMessage.RXCounter);
      variableNameList.Add(FreeRawRXPart + RxFreeRawMessage.RAW_Byte_8);
      variableNameList.Add(FreeRawRXPart + RxFreeRawMessage.RAW_Byte_7);
      variableNameList.Add(FreeRawRXPart + RxFreeRawMessage.RAW_Byte_6);
      variableNameList.Add(FreeRawRXPart + RxFreeRawMessage.RAW_Byte_5);
      variableNameList.Add(FreeRawRXPart + RxFreeRawMessage.RAW_Byte_4);
      variableNameList.Add(FreeRawRXPart + RxFreeRawMessage.RAW_Byte_3);
      variableNameList.Add(FreeRawRXPart + RxFreeRawMessage.RAW_Byte_2);
      variableNameList.Add(FreeRawRXPart + RxFreeRawMessage.RAW_Byte_1);
      variableNameList.Add(FreeRawRXPart + RxFreeRawMessage.Length);
      variableNameList.Add(FreeRawRXPart + RxFreeRawMessage.IDFormat);
      variableNameList.Add(FreeRawRXPart + RxFreeRawMessage.ID);
      variableNameList.Add(FreeRawRXPart + RxFreeRawMessage.DeltaTime);

      //TX
      string TXPart = messageBasePath + "/TX/";

      //TXFreeRaw
      string FreeRawTXPart = FreeRawMessageBasePath + "/TX/";

      // The TX part starts with the per-signal variables, VP_ before CV_64_, the opposite of the
      // release order. An empty collection skips this.
      foreach (IBnPhysicalSignal txSig in message.PhysicalSignals)
      {
        variableNameList.Add(TXPart + "VP_" + txSig.Name);
        variableNameList.Add(TXPart + "CV_64_" + txSig.Name);
      }

      // Merged and RawSwitch follow the signal entries, again only when signals exist, and in the
      // opposite order to the release list.
      if (message.PhysicalSignals.Count > 0)
      {
        variableNameList.Add(TXPart + txGeneratedVariableNames.CV_Merged);
        variableNameList.Add(TXPart + txGeneratedVariableNames.VP_RawSwitch);
      }

      // The raw byte triples run from byte 8 down to byte 1. Each triple is VP, then free raw,
      // then CV_VP, the mirror of the release triple.
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_RAW_Byte_8);
      variableNameList.Add(FreeRawTXPart + TxFreeRawMessage.RAW_Byte_8);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_VP_RAW_Byte_8);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_RAW_Byte_7);
      variableNameList.Add(FreeRawTXPart + TxFreeRawMessage.RAW_Byte_7);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_VP_RAW_Byte_7);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_RAW_Byte_6);
      variableNameList.Add(FreeRawTXPart + TxFreeRawMessage.RAW_Byte_6);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_VP_RAW_Byte_6);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_RAW_Byte_5);
      variableNameList.Add(FreeRawTXPart + TxFreeRawMessage.RAW_Byte_5);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_VP_RAW_Byte_5);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_RAW_Byte_4);
      variableNameList.Add(FreeRawTXPart + TxFreeRawMessage.RAW_Byte_4);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_VP_RAW_Byte_4);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_RAW_Byte_3);
      variableNameList.Add(FreeRawTXPart + TxFreeRawMessage.RAW_Byte_3);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_VP_RAW_Byte_3);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_RAW_Byte_2);
      variableNameList.Add(FreeRawTXPart + TxFreeRawMessage.RAW_Byte_2);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_VP_RAW_Byte_2);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_RAW_Byte_1);
      variableNameList.Add(FreeRawTXPart + TxFreeRawMessage.RAW_Byte_1);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_VP_RAW_Byte_1);
      // The header fields then run Length, Kickout, IDFormat, ID, Enable, Cyclic, CycleTime,
      // DelayTime, CheckEnable, the reverse of the release field order. Within each group the free
      // raw entry comes first.
      variableNameList.Add(FreeRawTXPart + TxFreeRawMessage.Length);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_Length);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_Trans_VP_Length);
      variableNameList.Add(FreeRawTXPart + TxFreeRawMessage.Kickout);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_Kickout);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_Trans_VP_Kickout);
      variableNameList.Add(FreeRawTXPart + TxFreeRawMessage.IDFormat);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_IDFormat);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_Trans_VP_IDFormat);
      variableNameList.Add(FreeRawTXPart + TxFreeRawMessage.ID);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_Trans_VP_ID);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_ID);
      variableNameList.Add(FreeRawTXPart + TxFreeRawMessage.Enable);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_Trans_VP_Enable);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_Enable);
      variableNameList.Add(FreeRawTXPart + TxFreeRawMessage.Cyclic);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_Trans_VP_Cyclic);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_Cyclic);
      variableNameList.Add(FreeRawTXPart + TxFreeRawMessage.CycleTime);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_Trans_VP_CycleTime);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_CycleTime);
      variableNameList.Add(FreeRawTXPart + TxFreeRawMessage.DelayTime);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_DelayTime);
      variableNameList.Add(FreeRawTXPart + TxFreeRawMessage.CheckEnable);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_CheckEnable);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_Trans_CheckEnable);

      // No deduplication is done. Every name added above is returned.
      return variableNameList;
    }

    /// <summary>
    /// Deletion order takes only the message base path, so it contains no free raw paths. Its RX
    /// part matches the release list's RX part entry for entry. Its TX part is grouped by kind, not
    /// by field. Without signals it has 16 + 33 = 49 entries. Each signal adds one RX and two TX
    /// entries, and any signals at all add two more.
    /// </summary>
    public static List<string> GetNamesSortByDeletionOrder(IBnMessage message, string messageBasePath)
    {
      List<string> variableNameList = new List<string>();

      //RX
      string RXPart = messageBasePath + "/RX/";
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_DeltaTime);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_ID);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_IDFormat);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_Length);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_RXCounter);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_RXStatus);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_RXTime);

      foreach (IBnPhysicalSignal rxSig in message.PhysicalSignals)
      {
        variableNameList.Add(RXPart + "CV_" + rxSig.Name);
      }
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_Merged);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_RAW_Byte_1);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_RAW_Byte_2);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_RAW_Byte_3);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_RAW_Byte_4);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_RAW_Byte_5);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_RAW_Byte_6);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_RAW_Byte_7);
      variableNameList.Add(RXPart + rxGeneratedVariableNames.CV_RAW_Byte_8);

      //TX
      string TXPart = messageBasePath + "/TX/";

      // The CV_Trans entries and CV_DelayTime come first. CV_Trans_VP_Kickout and
      // CV_Trans_VP_Length are held back to join their VP partners further down.
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_Trans_CheckEnable);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_DelayTime);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_Trans_VP_CycleTime);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_Trans_VP_Cyclic);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_Trans_VP_Enable);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_Trans_VP_ID);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_Trans_VP_IDFormat);
      // Next come the VP entries for the header fields. VP_CheckEnable sits between VP_Enable and
      // VP_ID here.
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_CycleTime);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_Cyclic);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_Enable);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_CheckEnable);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_ID);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_IDFormat);
      // Kickout and Length are listed as pairs, VP then CV_Trans for Kickout and CV_Trans then VP
      // for Length.
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_Kickout);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_Trans_VP_Kickout);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_Trans_VP_Length);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_Length);
      // The raw bytes run from 1 to 8, each as CV_VP followed by VP, the same pair order as the
      // release list but without the free raw entry.
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_VP_RAW_Byte_1);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_RAW_Byte_1);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_VP_RAW_Byte_2);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_RAW_Byte_2);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_VP_RAW_Byte_3);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_RAW_Byte_3);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_VP_RAW_Byte_4);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_RAW_Byte_4);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_VP_RAW_Byte_5);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_RAW_Byte_5);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_VP_RAW_Byte_6);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_RAW_Byte_6);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_VP_RAW_Byte_7);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_RAW_Byte_7);
      variableNameList.Add(TXPart + txGeneratedVariableNames.CV_VP_RAW_Byte_8);
      variableNameList.Add(TXPart + txGeneratedVariableNames.VP_RAW_Byte_8);

      // The signal-related fixed names come last, and only when the message has signals.
      if (message.PhysicalSignals.Count > 0)
      {
        variableNameList.Add(TXPart + txGeneratedVariableNames.VP_RawSwitch);
        variableNameList.Add(TXPart + txGeneratedVariableNames.CV_Merged);
      }
      // This loop sits outside the signal check. With zero signals it adds nothing, so the result
      // is the same as if it were inside. Each signal gives CV_64_ then VP_.
      foreach (IBnPhysicalSignal txSig in message.PhysicalSignals)
      {
        variableNameList.Add(TXPart + "CV_64_" + txSig.Name);
        variableNameList.Add(TXPart + "VP_" + txSig.Name);
      }

      return variableNameList;
    }

    /// <summary>
    /// Returns the free raw TX paths for a reset, in the enum's declaration order with CheckEnable
    /// and DelayTime skipped. That is 16 of the 18 members. With base "Base/FreeRaw" the first
    /// entry is "Base/FreeRaw/TX/APPLIDX". It needs no message and reads no signals.
    /// </summary>
    public static List<string> GetFreeRawMessageNamesForReset(string FreeRawMessageBasePath)
    {
      List<string> freeRawMessageVariableNames = new List<string>();

      //TXFreeRaw
      string FreeRawTXPart = FreeRawMessageBasePath + "/TX/";

      // APPLIDX is added only by this method, not by the release or assign lists.
      freeRawMessageVariableNames.Add(FreeRawTXPart + TxFreeRawMessage.APPLIDX);
      freeRawMessageVariableNames.Add(FreeRawTXPart + TxFreeRawMessage.CycleTime);
      freeRawMessageVariableNames.Add(FreeRawTXPart + TxFreeRawMessage.Cyclic);
      freeRawMessageVariableNames.Add(FreeRawTXPart + TxFreeRawMessage.Enable);
      freeRawMessageVariableNames.Add(FreeRawTXPart + TxFreeRawMessage.ID);
      freeRawMessageVariableNames.Add(FreeRawTXPart + TxFreeRawMessage.IDFormat);
      freeRawMessageVariableNames.Add(FreeRawTXPart + TxFreeRawMessage.Kickout);
      freeRawMessageVariableNames.Add(FreeRawTXPart + TxFreeRawMessage.Length);
      freeRawMessageVariableNames.Add(FreeRawTXPart + TxFreeRawMessage.RAW_Byte_1);
      freeRawMessageVariableNames.Add(FreeRawTXPart + TxFreeRawMessage.RAW_Byte_2);
      freeRawMessageVariableNames.Add(FreeRawTXPart + TxFreeRawMessage.RAW_Byte_3);
      freeRawMessageVariableNames.Add(FreeRawTXPart + TxFreeRawMessage.RAW_Byte_4);
      freeRawMessageVariableNames.Add(FreeRawTXPart + TxFreeRawMessage.RAW_Byte_5);
      freeRawMessageVariableNames.Add(FreeRawTXPart + TxFreeRawMessage.RAW_Byte_6);
      freeRawMessageVariableNames.Add(FreeRawTXPart + TxFreeRawMessage.RAW_Byte_7);
      freeRawMessageVariableNames.Add(FreeRawTXPart + TxFreeRawMessage.RAW_Byte_8);

      // A new list is returned on every call, so callers can change it without affecting later
      // calls.
      return freeRawMessageVariableNames;
    }
  }
}
