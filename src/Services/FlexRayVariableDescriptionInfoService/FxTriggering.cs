/*
 * Builds the frame triggering for one FlexRay bus frame and offers typed lookups into interface
 * data. The constructor derives ID and FrameRef from the frame ID. Init then replaces the empty
 * Timings with one timing per entry found under flexray, TIMINGS and ABSOLUTELY-SCHEDULED-TIMING,
 * each filled through GetIfDataSubObject. The Extensions class reads typed items with the flexray
 * object first and the fx object as fallback, tests timings for a slot ID, and builds dictionaries
 * that keep the first element for each key.
 */
using System;
using System.Collections.Generic;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.BusNavigatorCommMatrixService;
using torneTec.BusNavigator.BusConfigurationManager;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces;
using torneTec.BusNavigator.BusConfigurationAutomation;
using torneTec.BusNavigator.Automation.FlexRay;
using torneTec.BusNavigator.Automation.FlexRay.Internal;
using torneTec.Common.BasicVarDesc;
using torneTec.Common.ServiceProviderInterfaces;
using torneTec.Common.ServiceProvider;
using torneTec.Common.MessageHandler;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.FlexRayVariableDescriptionInfoService
{
    public class FxTriggering : FxObject, IFxTriggering
    {
        public Dictionary<String, IFxTiming> Timings { get; set; }
        public String Name { get; private set; }
        public String ID { get; private set; }
        public String FrameRef { get; private set; }

        private readonly IVDBusFrame _busFrame;

        /// <summary>
        /// Example: a frame with ID F1 yields ID F1_FrameTriggering and FrameRef F1, and Name stays
        /// empty.
        /// </summary>
        public FxTriggering(IFxObject parent, IVDBusFrame busFrame)
            : base(parent)
        {
            _busFrame = busFrame;
            Name = string.Empty;
            ID = busFrame.ID + "_FrameTriggering";
            FrameRef = busFrame.ID;
            Timings = new Dictionary<String, IFxTiming>();
            Init();
        }

        private void Init()
        {
            // Replaces the empty dictionary created in the constructor. A frame without interface
            // data, or without any level of the timing chain, keeps an empty dictionary.
            Timings = GetFrameTimingInfos(this, _busFrame);
        }

        private Dictionary<String, IFxTiming> GetFrameTimingInfos(FxTriggering fxTriggering, IVDBusFrame busFrame)
        {
            var timings = new Dictionary<String, IFxTiming>();

            if (busFrame.IFDataObjects != null)
            {
                // absolutly sheduled timings
                IFDataObject fr = busFrame.IFDataObjects["flexray"];
                if (fr != null)
                {
                    IFDataObject timingsObject = fr.SubObjects["TIMINGS"];
                    if (timingsObject != null)
                    {
                        IFDataObject scheduledTimigsObject = timingsObject.SubObjects["ABSOLUTELY-SCHEDULED-TIMING"];
                        if (scheduledTimigsObject != null)
                        {
                            foreach (IFDataObject iFDataObject in scheduledTimigsObject.SubObjects)
                            {
                                FxTiming fxTiming = new FxTiming(fxTriggering, iFDataObject.Name, iFDataObject.Name);

                                // Missing items come back as defaults: null for SLOT-ID and 0 for
                                // the three cycle values.
                                fxTiming.SlotID = iFDataObject.GetIfDataSubObject<String>("SLOT-ID");
                                fxTiming.BaseCycle = iFDataObject.GetIfDataSubObject<short>("BASE-CYCLE");
                                fxTiming.CycleRepetition = iFDataObject.GetIfDataSubObject<short>("CYCLE-REPETITION");
                                fxTiming.CycleCounter = iFDataObject.GetIfDataSubObject<short>("CYCLE-COUNTER");

                                // If two entries produce the same timing ID, Dictionary.Add throws
                                // ArgumentException.
                                timings.Add(fxTiming.ID, fxTiming);
                            }
                        }
                    }
                }
            }

            return timings;
        }
    }

    public static class Extensions
    {
        /// <summary>
        /// Returns default(T) when the object is null, the item is missing or its value is null.
        /// Otherwise Convert.ChangeType converts the value, so text 3 read as short gives 3, while
        /// text that cannot be converted throws FormatException.
        /// </summary>
        public static T GetIfDataSubObject<T>(this IFDataObject ifDataObject, String identifier)
        {
            if (ifDataObject != null)
            {
                IFDataItem ifDataItem = ifDataObject.Items[identifier];

                if (ifDataItem != null && ifDataItem.Value != null)
                {
                    return (T)Convert.ChangeType(ifDataItem.Value, typeof(T));
                }
            }
            return default(T);
        }

        /// <summary>
        /// Returns true as soon as the item exists in flexray, or failing that in fx. Unlike
        /// GetIfDataItem, an item with a null value still counts as present.
        /// </summary>
        public static bool CheckIfDataItemExist(this IVDBusDataObject obj, String identifier)
        {
            if (obj.IFDataObjects != null)
            {
                IVDIFDataObject fr = obj.IFDataObjects["flexray"];
                if (fr != null)
                {
                    IFDataItem item = fr.Items[identifier];
                    if (item != null)
                    {
                        return true;
                    }
                }

                fr = obj.IFDataObjects["fx"];
                if (fr != null)
                {
                    IFDataItem item = fr.Items[identifier];
                    if (item != null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public static T GetIfDataItem<T>(this IVDBusDataObject obj, String identifier)
        {
            if (obj.IFDataObjects != null)
            {
                IVDIFDataObject fr = obj.IFDataObjects["flexray"];
                if (fr != null)
                {
                    IFDataItem item = fr.Items[identifier];
                    if (item != null && item.Value != null)
                    {
                        return (T)Convert.ChangeType(item.Value, typeof(T));
                    }
                }

                // Reached when flexray is missing, lacks the item or holds a null value, so fx
                // acts as the fallback source.
                fr = obj.IFDataObjects["fx"];
                if (fr != null)
                {
                    IFDataItem item = fr.Items[identifier];
                    if (item != null && item.Value != null)
                    {
                        return (T)Convert.ChangeType(item.Value, typeof(T));
                    }
                }
            }
            return default(T);
        }

        /// <summary>
        /// Converts each stored SlotID with Convert.ToInt32 and compares it; entries with a null
        /// timing or null SlotID are skipped. Example: a SlotID of 12 matches slotID 12. The scan
        /// is linear over all timings and stops at the first match.
        /// </summary>
        public static bool ContainsSlotID(this Dictionary<String, IFxTiming> obj, int slotID)
        {
            foreach (KeyValuePair<String, IFxTiming> item in obj)
            {
                if (item.Value!= null && item.Value.SlotID != null && Convert.ToInt32(item.Value.SlotID) == slotID)
                {
                    return true;
                }
            }
            return false;
        }

        public static Dictionary<TKey, TSource> ToDictionaryDup<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (keySelector == null)
            {
                throw new ArgumentNullException("keySelector");
            }

            // this implementation will only consider the first value for each key in the source enumerable

            Dictionary<TKey, TSource> d = new Dictionary<TKey, TSource>();
            // Keeps the first element for each key and drops later duplicates instead of throwing:
            // keys A, B, A give two entries, with A mapped to the first element. keySelector runs
            // twice for each new key, so it must return the same key both times.
            foreach (TSource element in source)
            {
                if (!d.ContainsKey(keySelector(element)))
                {
                    d.Add(keySelector(element), element);
                }
            }
            return d;
        }

    }

}
