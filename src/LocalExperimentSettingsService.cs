/*
 * Keeps a map from keys to window placement strings and persists it in the local experiment
 * settings stream. Reading and saving both open the BusNavigator section, and inside it a
 * versioned Documents section that holds one Document_n subsection per entry with Key and
 * Placement values. The constructor registers the instance as ILocalExperimentSettingsService, and
 * the settings stream is reached through the lazily resolved LocalSettings.
 */
using System;
using System.Collections.Generic;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.Services.LocalExperimentSettingsService;
using torneTec.Common.InterfaceDefinitions;
using torneTec.Common.Serialization;
using torneTec.Common.Types.Utilities;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter
{
    internal class LocalExperimentSettingsService : ILocalExperimentSettingsService
    {
        private const string DocumentsSection = "Documents";
        /// <summary>
        /// Format pattern for subsection names; when saving, the index starts at 1.
        /// </summary>
        private const string DocumentSection = "Document_{0}";
        private const string DocumentKeyKey = "Key";
        private const string DocumentPlacementKey = "Placement";
        private const string ComponentName = "BusNavigator";

        /// <summary>
        /// Shared by the Set and Remove methods, by the reader that fills it and by the writer that
        /// enumerates it.
        /// </summary>
        private Dictionary<string, string> windowPlacements = new Dictionary<string, string>();
        private IDSLocalExperimentSettings localSettings;

        internal IDSLocalExperimentSettings LocalSettings
        { 
            // A null result from GetService is not cached, because ?? repeats the lookup on the
            // next access.
            get
            {
                // Since the local experiment settings are only accessible after the
                // experiment has been loaded, we dynamically search for the service at
                // any attempt to read or save the settings.
                return localSettings ?? (localSettings = ServiceAccess.GetService<IDSLocalExperimentSettings>());
            }
        }

        public bool HideWindows { get; set; }

        public Dictionary<string, string> WindowPlacements
        {
            get
            {
                return windowPlacements;
            }
            // Replaces the whole map, and later Set, Remove, read and save calls work on the
            // assigned instance.
            set
            {
                windowPlacements = value;
            }
        }

        /// <summary>
        /// Adds or overwrites, so a later entry with the same key wins.
        /// </summary>
        public void SetWindowPlacement(string key, string placement)
        {
            WindowPlacements[key] = placement;
        }

        /// <summary>
        /// Absent keys are ignored.
        /// </summary>
        public void RemoveWindowPlacement(string key)
        {
            if (WindowPlacements.ContainsKey(key))
            {
                WindowPlacements.Remove(key);
            }
        }

        /// <summary>
        /// Registers this instance with the service provider under ILocalExperimentSettingsService
        /// as soon as it is constructed.
        /// </summary>
        public LocalExperimentSettingsService()
        {
            var provider = new BusNavigatorServiceProvider();
            provider.TryAddService(this, typeof(ILocalExperimentSettingsService));
        }

        /// <summary>
        /// Read errors are not reported. Any exception empties the map, so a failed read never
        /// leaves a partly filled map behind.
        /// </summary>
        internal void ReadLocalExperimentSettings()
        {
            try
            {
                // During restart of the application, we must not restore stale data from the
                // GlobalAppDataSettingsService. So we clear all entries to avoid duplicated entries.
                WindowPlacements.Clear();

                IDSSerializeExt serializeExt = LocalSettings?.Stream as IDSSerializeExt;
                if (serializeExt != null)
                {
                    string section = ComponentName;
                    // OpenSection returns 0 on success. Each successful open is paired with
                    // CloseSection in a finally block, so the stream's section nesting stays
                    // balanced even if reading throws.
                    if (serializeExt.OpenSection(ref section) == 0)
                    {
                        try
                        {
                            ReadWindowPlacements(serializeExt as IDSSerialize);
                        }
                        finally
                        {
                            serializeExt.CloseSection();
                        }
                    }
                }
            }
            catch (Exception)
            {
                WindowPlacements.Clear();
            }
        }

        /// <summary>
        /// Returns -1 when the stream does not expose IDSStreamInfo, and the reader treats that as
        /// an unsupported version.
        /// </summary>
        private long GetCurrentSectionVersion(IDSSerialize stream)
        {
            long version = -1;
            IDSStreamInfo streamInfo = stream as IDSStreamInfo;
            if (streamInfo != null)
            {
                version = streamInfo.CurrentSectionVersion;
            }
            return version;
        }

        private void ReadWindowPlacements(IDSSerialize stream)
        {
            string section = DocumentsSection;
            if (stream != null && stream.OpenSection(ref section) == 0)
            {
                try
                {
                    // Only version 1 is read. Any other version, including -1, leaves the map
                    // empty, but the section is still closed.
                    if (GetCurrentSectionVersion(stream) == 1)
                    {
                        string subsection = string.Empty;
                        // GetSubsection walks the subsections through the ref name and returns 0
                        // while another one is found. Each subsection is opened, read and closed
                        // before the next one.
                        while (stream.GetSubsection(ref subsection) == 0)
                        {
                            if (stream.OpenSection(ref subsection) == 0)
                            {
                                try
                                {
                                    string keyEntry = DocumentKeyKey;
                                    stream.ReadData(ref keyEntry, out object obj);
                                    string key = obj as string;

                                    string placementEntry = DocumentPlacementKey;
                                    stream.ReadData(ref placementEntry, out obj);
                                    string placement = obj as string;

                                    // Entries whose key or placement is missing, not a string or
                                    // empty are skipped; for duplicate keys the last value read is
                                    // kept.
                                    if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(placement))
                                    {
                                        SetWindowPlacement(key, placement);
                                    }
                                }
                                finally
                                {
                                    stream.CloseSection();
                                }
                            }
                        }
                    }
                }
                finally
                {
                    stream.CloseSection();
                }
            }
        }

        private void SetCurrentSectionVersion(IDSSerialize stream, int version)
        {
            IDSStreamInfo streamInfo = stream as IDSStreamInfo;
            if (streamInfo != null)
            {
                streamInfo.CurrentSectionVersion = version;
            }
        }

        /// <summary>
        /// The existing Documents section is deleted first, so keys removed from the map do not
        /// survive in the stream.
        /// </summary>
        private void SaveWindowPlacements(IDSSerialize stream)
        {
            if (stream != null)
            {
                stream.DeleteSection(DocumentsSection);

                string section = DocumentsSection;
                if (stream.OpenSection(ref section) == 0)
                {
                    try
                    {
                        SetCurrentSectionVersion(stream, 1);     //  Version 1 => Subsections contain window placements

                        int index = 0;
                        foreach (KeyValuePair<string, string> docPlacement in WindowPlacements)
                        {
                            // The pre-increment numbers subsections from 1. Three placements are
                            // written as Document_1, Document_2 and Document_3, in the map's
                            // enumeration order.
                            string subsection = string.Format(DocumentSection, ++index);
                            if (stream.OpenSection(ref subsection) == 0)
                            {
                                try
                                {
                                    stream.WriteData(DocumentKeyKey, docPlacement.Key);
                                    stream.WriteData(DocumentPlacementKey, docPlacement.Value);
                                }
                                finally
                                {
                                    stream.CloseSection();
                                }
                            }
                        }
                    }
                    finally
                    {
                        stream.CloseSection();
                    }
                }
            }
        }

        /// <summary>
        /// Write failures are swallowed, so callers get no signal when saving did not happen.
        /// </summary>
        internal void SaveLocalExperimentSettings()
        {
            try
            {
                IDSSerializeExt serializeExt = LocalSettings?.Stream as IDSSerializeExt;
                if (serializeExt != null)
                {
                    string section = ComponentName;
                    if (serializeExt.OpenSection(ref section) == 0)
                    {
                        try
                        {
                            SaveWindowPlacements(serializeExt as IDSSerialize);
                        }
                        finally
                        {
                            serializeExt.CloseSection();
                        }
                    }
                }
            }
            catch (Exception)
            {
                // error or exception
            }
        }
    }
}
