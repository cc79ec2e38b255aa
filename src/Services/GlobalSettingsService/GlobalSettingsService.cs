/*
 * Stores application options through settings readers and writers looked up from a service
 * provider, and keeps per-bus-type monitoring defaults, including column sets, in memory. Column
 * sets are exported to a file as XML, then a newline, then an SHA1 tag holding a hash of that XML.
 * Importing splits the file at its last newline, checks the hash, deserializes the XML, renames
 * old column IDs and drops unknown columns. Merges update existing monitor defaults in place,
 * matching them by protocol type and matching column sets by Guid, and raise rename and
 * default-change events. MonitorDefaultSettings must be assigned before any column-set method
 * runs, and the two ethernet filter lists are cached on first read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using torneTec.BusNavigator.BusConfigurationDocument;
using torneTec.BusNavigator.BusConfigurationManager.SerializationV4;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Extensions;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Helper;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Properties;
using torneTec.BusNavigator.Data.Model.Bus.Enums;
using torneTec.BusNavigator.Internal.MonitoringViewSettings;
using torneTec.BusNavigator.Services.ErrorService;
using torneTec.BusNavigator.Services.GlobalSettingsService;
using torneTec.Common.Configuration;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.GlobalSettingsService
{
    /// <summary>
    /// Implements IGlobalSettingsService on top of the settings services and the monitor default
    /// settings object assigned from outside.
    /// </summary>
    public class GlobalSettingsService : IGlobalSettingsService
    {
        /// <summary>
        /// The SHA1 tag string
        /// </summary>
        private static readonly string Sha1Tag = "SHA1";

        /// <summary>
        /// The MD5 tag string
        /// </summary>
        private static readonly string Md5Tag = "MD5";

        /// <summary>
        /// The BusNavigator settings string
        /// </summary>
        private static readonly string BusNavigatorSettings = "BusNavigator";

        /// <summary>
        /// The settings root string
        /// </summary>
        private static readonly string SettingsRoot = $@"{BusNavigatorSettings}\Options\General";

        /// <summary>
        /// The section of the global settings for the custom ethernet capture filters
        /// </summary>
        private static readonly string EthernetCustomFiltersSection = $@"{BusNavigatorSettings}\Options\EthernetCaptureFilter\CustomFilters";

        /// <summary>
        /// The section of the global settings for the predefined ethernet capture filters
        /// </summary>
        private static readonly string EthernetPredefinedCustomFiltersSection = $@"{BusNavigatorSettings}\Options\EthernetCaptureFilter\PredefinedFilters";

        #region Private members

        /// <summary>
        /// The monitor default setting for each BusLine
        /// </summary>
        private IMonitorDefaultSettings monitorDefaultSettings;

        /// <summary>
        /// The cached predefined ethernet capture filters
        /// </summary>
        private List<Tuple<string, string>> predefinedEthernetFilters;

        /// <summary>
        /// The cached custom ethernet capture filters
        /// </summary>
        private List<Tuple<string, string>> customEthernetFilters;

        #endregion Private members

        /// <summary>
        /// Removes any registration for IGlobalSettingsService from a newly created provider before
        /// adding this instance, so the add is not made while another registration still holds that
        /// service type.
        /// </summary>
        public GlobalSettingsService()
        {
            var serviceProvider = new BusNavigatorServiceProvider();
            serviceProvider.TryRemoveService(typeof(IGlobalSettingsService));
            serviceProvider.TryAddService(this, typeof(IGlobalSettingsService));
        }

        /// <summary>
        /// Inverts the stored option, so delayed load is on only when LoadBusSignalsAutomatically
        /// exists and reads as 0. For example, a stored 1 gives Convert.ToBoolean(1) = true, and
        /// the property returns false. A stored 0 returns true. A missing value or a missing reader
        /// returns false.
        /// </summary>
        public bool EnableDelayedLoad
        {
            get
            {
                var readSettings = ServiceProviderHelper.GetService<IReadSettings>();
                if (readSettings != null)
                {
                    string value = "LoadBusSignalsAutomatically";
                    var doesSettingExist = readSettings.IsSet(SettingsRoot, value);
                    if (doesSettingExist)
                    {
                        // The default of 0 is not normally used, because IsSet has already
                        // confirmed that the value is present.
                        var valueFromSetting = readSettings.ReadInt32(SettingsRoot, value, 0);
                        return Convert.ToBoolean(valueFromSetting) == false;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Gets the monitor default setting for each ProtocolType
        /// </summary>
        public IMonitorDefaultSettings MonitorDefaultSettings
        {
            // A plain backing field with no null check. It stays null until a caller assigns it,
            // and every column-set method dereferences it.
            get => monitorDefaultSettings;
            set => monitorDefaultSettings = value;
        }

        /// <summary>
        /// Gets the default SOME/IP ports
        /// </summary>
        public IEnumerable<ushort> DefaultSomeIpPorts
        {
            // Not cached: each access reads the default monitoring XML from the global settings
            // again and parses it. Only the first SOME/IP entry is used, and its SD port numbers
            // are returned. The result is an empty list when there is no global reader or no
            // SOME/IP entry.
            get
            {
                var ports = new List<ushort>();
                var globalReadSettings = ServiceProviderHelper.GetService<IReadSettingsGlobal>();
                if (globalReadSettings != null)
                {
                    var xml = globalReadSettings.ReadString(SettingsRoot, "DefaultMonitoringSettings", string.Empty);
                    var monitoringViewDefaultSetting = new MonitoringViewDefaultSetting();
                    monitoringViewDefaultSetting.InitByXml(xml);
                    var monitoringViewSettings =
                        monitoringViewDefaultSetting.MonitoringViewSettings.FirstOrDefault(
                            a => a.ProtocolType == torneTec.BusNavigator.BusConfigurationManager.SerializationV4.ProtocolType.SomeIp);
                    if (monitoringViewSettings != null)
                    {
                        ports.AddRange(monitoringViewSettings.SomeIpSdPorts.Ports.Select(port => port.Number));
                    }
                }

                return ports;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the disclaimer for external decoder libraries should always be shown
        /// </summary>
        public bool AlwaysShowExternalDecoderDisclaimer
        {
            // Reads with a default of 1, so a missing value shows the disclaimer. Only a stored 1
            // means true, and any other number, for example 2, gives false. With no reader the
            // property returns true.
            get
            {
                var canRead = true;
                var readSettings = ServiceProviderHelper.GetService<IReadSettings>();
                if (readSettings != null)
                {
                    canRead = readSettings.ReadInt32(BusNavigatorSettings, "AlwaysShowExternalDecoderDisclaimer", 1) ==
                              1;
                }

                return canRead;
            }
            // Stores the flag as 1 or 0 so the getter's equality check with 1 reads it back. With
            // no writer available, the value is dropped without notice.
            set
            {
                var writeSettings = ServiceProviderHelper.GetService<IWriteSettings>();
                if (writeSettings != null)
                {
                    writeSettings.WriteInt32(BusNavigatorSettings, "AlwaysShowExternalDecoderDisclaimer", value ? 1 : 0);
                }
            }
        }

        /// <summary>
        /// Gets the predefined ethernet capture filters
        /// </summary>
        public IEnumerable<Tuple<string, string>> PredefinedEthernetFilters
        {
            // Loads the list once from the global settings and caches it for the lifetime of this
            // instance. If no global reader exists on first access, an empty list is cached and
            // never retried. Entries with an empty or null filter string are skipped.
            get
            {
                if (predefinedEthernetFilters == null)
                {
                    predefinedEthernetFilters = new List<Tuple<string, string>>();
                    var globalReadSettings = ServiceProviderHelper.GetService<IReadSettingsGlobal>();
                    if (globalReadSettings != null)
                    {
                        var section = EthernetPredefinedCustomFiltersSection;
                        var filterNames = globalReadSettings.GetValueNames(section);
                        foreach (var filterName in filterNames)
                        {
                            var filterString = globalReadSettings.ReadString(section, filterName, string.Empty);
                            if (!string.IsNullOrEmpty(filterString))
                            {
                                predefinedEthernetFilters.Add(new Tuple<string, string>(filterName, filterString));
                            }
                        }
                    }
                }

                return predefinedEthernetFilters;
            }
        }

        /// <summary>
        /// Gets or sets the custom ethernet capture filters
        /// </summary>
        public IEnumerable<Tuple<string, string>> CustomEthernetFilters
        {
            // Cached the same way as the predefined filters, but read through IReadSettings
            // instead of the global reader. Entries whose filter string is empty are kept, unlike
            // the predefined list.
            get
            {
                if (customEthernetFilters == null)
                {
                    customEthernetFilters = new List<Tuple<string, string>>();
                    var readSettings = ServiceProviderHelper.GetService<IReadSettings>();
                    if (readSettings != null)
                    {
                        var section = EthernetCustomFiltersSection;
                        var filterNames = readSettings.GetValueNames(section);
                        foreach (var filterName in filterNames)
                        {
                            var filterString = readSettings.ReadString(section, filterName, string.Empty);
                            customEthernetFilters.Add(new Tuple<string, string>(filterName, filterString));
                        }
                    }
                }

                return customEthernetFilters;
            }
            // ToList builds a new list, so later changes to the caller's sequence do not reach the
            // cache, and a null value throws before anything is written. The section is cleared
            // first so that filters missing from the new list disappear from storage. Then each
            // pair is written as name and filter string.
            set
            {
                customEthernetFilters = value.ToList();
                var writeSettings = ServiceProviderHelper.GetService<IWriteSettings>();
                var section = EthernetCustomFiltersSection;
                writeSettings.ClearSection(section);

                foreach (var filter in customEthernetFilters)
                {
                    writeSettings.WriteString(section, filter.Item1, filter.Item2);
                }
            }
        }

        /// <summary>
        /// Raised by SetDefaultGuid with the new active Guid after it has been accepted.
        /// </summary>
        public event EventHandler<string> ColumnSetDefaultGuidChanged;

        /// <summary>
        /// Raised during a column-set merge when a set with the same Guid arrives under a different
        /// name.
        /// </summary>
        public event EventHandler<ColumnSetNameEventArgs> ColumnSetRenamed;

        /// <summary>
        /// Parses the XML, converts it to the in-memory model and merges it into the current
        /// defaults. Each protocol type in the XML must already have exactly one entry in
        /// MonitorDefaultSettings, because the merge uses Single and throws otherwise.
        /// </summary>
        public void SetMonitoringViewDefaultSettingsByXml(string value)
        {
            var monitoringViewDefaultSetting = new MonitoringViewDefaultSetting();
            monitoringViewDefaultSetting.InitByXml(value);
            var newSettings = monitoringViewDefaultSetting.GetBnInstance();
            MergeNewSettingsIntoCurrent(newSettings.MonitoringViewSettings);
        }

        /// <summary>
        /// Gets the column sets of a given bus type
        /// </summary>
        /// <param name="busType">The primary bus type for which the column sets should be loaded</param>
        /// <returns>All column sets of the given primary bus type</returns>
        public IObservableList<IColumnSet> GetColumnSets(BusType busType)
        {
            // Single throws InvalidOperationException if no monitoring setting maps to the bus
            // type, or if several do.
            return MonitorDefaultSettings.MonitoringViewSettings.Single(a => a.ProtocolType.ToBusType() == busType)
                .WorkingColumnSets;
        }

        /// <summary>
        /// Sets the column sets of all protocol types
        /// </summary>
        /// <param name="busType">The primary bus type for which the column sets should be set</param>
        /// <param name="addColumnSets">A list of column sets which should be set as bus spezific default</param>
        /// <param name="guidOfDefaultColumnSet">The GUID of the default column set.</param>
        public void SetColumnSets(BusType busType, IObservableList<IColumnSet> addColumnSets,
            string guidOfDefaultColumnSet)
        {
            // Sets the active Guid before merging and does not check that the Guid belongs to any
            // of the supplied sets. Unlike SetDefaultGuid, it raises no
            // ColumnSetDefaultGuidChanged event, although renames found by the merge are still
            // reported.
            var currentSettings =
                MonitorDefaultSettings.MonitoringViewSettings.Single(a => a.ProtocolType.ToBusType() == busType);
            currentSettings.GuidOfActiveColumnSet = guidOfDefaultColumnSet;
            MergeColumnSetsIntoMonitoringViewSettings(currentSettings, addColumnSets);
        }

        /// <summary>
        /// Reads the column sets from file.
        /// </summary>
        /// <param name="busType">The bus type the column set has to be added</param>
        /// <param name="filePath">The file path to select</param>
        /// <param name="columnSets">The column sets read from the file</param>
        /// <returns>TRUE if successful otherwise FALSE</returns>
        public bool ReadColumnSetsFromFile(BusType busType, string filePath, out IList<IColumnSet> columnSets)
        {
            // The reader is created outside the try block, so a missing or locked file throws to
            // the caller instead of producing the unsupported-file warning.
            using (var reader = new System.IO.StreamReader(filePath))
            {
                try
                {
                    var fileContent = reader.ReadToEnd();
                    // Splits at the last newline. For text "<xml…>\r\n<SHA1>A1-B2</SHA1>", xml
                    // receives everything before the newline, and hash receives the newline plus
                    // the tag. If the file has no newline, no split happens and control reaches
                    // the warning below.
                    int lastIndex = fileContent.LastIndexOf(Environment.NewLine, StringComparison.InvariantCultureIgnoreCase);
                    if (lastIndex >= 0)
                    {
                        var xml = fileContent.Substring(0, lastIndex);
                        var hash = fileContent.Substring(lastIndex);
                        var isHashValid = false;

                        // Detect MD5 hash definition
                        if (hash.IndexOf($"<{Md5Tag}>", StringComparison.OrdinalIgnoreCase) != -1)
                        {
                            isHashValid = true;
                        }
                        else
                        {
                            // Trim removes the leading newline, and the two Replace calls remove
                            // the tags, leaving a dashed hex string such as "A1-B2-…" to compare
                            // against the recomputed hash.
                            hash = hash.Trim();
                            hash = hash.Replace($"<{Sha1Tag}>", string.Empty);
                            hash = hash.Replace($"</{Sha1Tag}>", string.Empty);
                            isHashValid = VerifySha1Hash(xml, hash);
                        }

                        // On a hash mismatch control falls through to the unsupported-file
                        // warning. On a match, TryGetColumnSetsFromXml reports its own errors, so
                        // this warning is not shown as well.
                        if (isHashValid)
                        {
                            // XML has a valid hash (no tampering), we can read it
                            return TryGetColumnSetsFromXml(busType, xml, out columnSets);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            // Reached when there is no newline, the hash does not match, or reading throws. It
            // shows a warning that passes the Success code, and sets the out value to null.
            var errorService = BusNavigatorServiceProvider.GetService<IErrorMessageService>();
            errorService.Show((int) CommonError.Success, Severity.Warning, DialogFormat.Classic,
                new[] { Resources.GlobalSettingsServiceReadColumnSetsFromFileUnsupportedFile });
            columnSets = null;
            return false;
        }

        /// <summary>
        /// Migrates the ColumnSetting from files prior version 3.10 (which had "ChecksumMode" instead of "ChecksumModel")
        /// </summary>
        /// <param name="columnSetsInFile"></param>
        internal void MigrateChecksumMode(List<ColumnSet> columnSetsInFile)
        {
            // Flattens the columns of every set and keeps those with the old ID. Changing an ID
            // while this lazy query runs only alters the column already yielded, and no list is
            // modified, so the loop neither skips nor repeats a column.
            var columns = columnSetsInFile.SelectMany(columnSet => columnSet.ColumnSetting, (columnSet, column) => new { columnSet, column }).Where(a => a.column.ID == "ChecksumMode").Select(a => a.column);
            foreach (var column in columns)
            {
                column.ID = "ChecksumModel";
            }
        }

        /// <summary>
        /// Hashes the UTF-16 bytes of the content, matching GetSha1Hash. BitConverter.ToString
        /// yields uppercase pairs joined by dashes, such as "2F-D4-…". The comparison is ordinal
        /// and case-sensitive, so a lowercase hash in the file fails.
        /// </summary>
        private bool VerifySha1Hash(string content, string hash)
        {
            using (SHA1 sha1Hash = SHA1.Create())
            {
                byte[] sourceBytes = System.Text.Encoding.Unicode.GetBytes(content);
                var calculatedHash = BitConverter.ToString(sha1Hash.ComputeHash(sourceBytes));
                return calculatedHash.Equals(hash);
            }
        }

        /// <summary>
        /// Writes the column sets to file.
        /// </summary>
        /// <param name="busType">The bus type of the column set</param>
        /// <param name="filePath">The file name</param>
        /// <param name="columnSets">The columns sets to be serialized</param>
        public void WriteColumnSetsToFile(BusType busType, string filePath, IList<IColumnSet> columnSets)
        {
            // Builds the XML, appends a newline and the tagged SHA1 of exactly that XML, and
            // overwrites the file in UTF-16. The reader relies on the hash following the last
            // newline. Only IOException is caught and shown, with the ColumnNameNotFound code;
            // other exceptions, such as UnauthorizedAccessException, propagate.
            var content = GetXmlFromColumnSets(busType, columnSets);
            var hash = GetSha1Hash(content);
            content = $"{content}{Environment.NewLine}<{Sha1Tag}>{hash}</{Sha1Tag}>";
            try
            {
                using (var writer = new System.IO.StreamWriter(filePath, false, System.Text.Encoding.Unicode))
                {
                    writer.Write(content);
                }
            }
            catch (System.IO.IOException ex)
            {
                var errorService = BusNavigatorServiceProvider.GetService<IErrorMessageService>();
                errorService?.Show((int) CommonError.ColumnNameNotFound, Severity.Error, DialogFormat.Classic,
                    new[] { ex.Message });
            }
        }

        /// <summary>
        /// Returns an empty string for null or empty input without creating a hash object.
        /// Otherwise it produces the same dashed uppercase format as VerifySha1Hash, because both
        /// use UTF-16 and BitConverter.ToString.
        /// </summary>
        private static string GetSha1Hash(string textToHash)
        {
            if ((textToHash == null) || (textToHash.Length == 0))
            {
                return string.Empty;
            }
            else
            {
                using (SHA1 sha1Hash = SHA1.Create())
                {
                    byte[] sourceBytes = System.Text.Encoding.Unicode.GetBytes(textToHash);
                    var hash = BitConverter.ToString(sha1Hash.ComputeHash(sourceBytes));
                    return hash;
                }
            }
        }

        private string GetXmlFromColumnSets(BusType busType, IList<IColumnSet> columnSets)
        {
            // The bus type is mapped to the serialization protocol enum and stored in the file. On
            // import, the reverse mapping must equal the target bus type's protocol, otherwise the
            // file is rejected.
            var exportContainer =
                new ProjectExperimentSetting
                {
                    ProtocolType = ConfigurationHelper.ToProtocolType(busType).MapEnum<torneTec.BusNavigator.BusConfigurationManager.SerializationV4.ProtocolType>()
                };

            // Copies each in-memory set into a serialization ColumnSet, keeping its Guid so that a
            // later import can match and replace existing sets.
            foreach (var edited in columnSets)
            {
                var columnSet = new ColumnSet
                {
                    Guid = edited.Guid,
                    Name = edited.Name,
                    Semantic = edited.Semantic.MapEnum<ColumnSetSemanticType>(),
                    ColumnSetting = new List<Column>()
                };
                foreach (var column in edited.Columns)
                {
                    var columnToAdd = new Column
                    {
                        IsConfigured = column.IsConfigured,
                        SortOrder = column.SortOrder.MapEnum<SortOrderType>(),
                        Width = column.Width,
                        ID = string.Empty
                    };

                    // Translates the column's property ID into its enum name for the file. A
                    // column with no enum name is still written, with an empty ID, and the import
                    // check decides whether it is kept.
                    if (PropertyHelper.TryGetEnumNameByPropertyId(busType.ConvertAutomationToBusType(), column.ID,
                        out var enumValueName))
                    {
                        columnToAdd.ID = enumValueName;
                    }

                    columnSet.ColumnSetting.Add(columnToAdd);
                }

                exportContainer.ColumnSets.Add(columnSet);
            }

            return SerializationHelper.GetXml(exportContainer);
        }

        /// <summary>
        /// Sets a column set
        /// </summary>
        /// <param name="busType">The bus type for which the column should be added</param>
        /// <param name="newColumnSet">The column sets to add</param>
        public void SetColumnSet(BusType busType, IColumnSet newColumnSet)
        {
            // Replaces the set with the same Guid, or appends the new set if none matches.
            // SingleOrDefault throws if two working sets share that Guid.
            var monitorDefaultSetting =
                MonitorDefaultSettings.MonitoringViewSettings.Single(a => a.ProtocolType.ToBusType() == busType);
            var oldColumnSet = monitorDefaultSetting.WorkingColumnSets.SingleOrDefault(a => a.Guid.Equals(newColumnSet.Guid));
            if (oldColumnSet != null)
            {
                monitorDefaultSetting.WorkingColumnSets.Replace(oldColumnSet, newColumnSet);
            }
            else
            {
                monitorDefaultSetting.WorkingColumnSets.Add(newColumnSet);
            }
        }

        private bool TryGetColumnSetsFromXml(BusType busType, string xml, out IList<IColumnSet> columnSetsFromXml)
        {
            // The out value is assigned an empty list first, so every return path leaves it
            // non-null.
            columnSetsFromXml = new List<IColumnSet>();
            if (!SerializationHelper.CreateTypeByXmlString(xml, out ProjectExperimentSetting exportProjectExperiment))
            {
                var errorService = BusNavigatorServiceProvider.GetService<IErrorMessageService>();
                errorService.Show((int)CommonError.ColumnSetDeserializeError, Severity.Error,
                    DialogFormat.Classic, null);
                return false;
            }

            // Rejects files exported for another protocol and reports the bus type by name. A
            // matching protocol with zero column sets gets its own error code instead.
            if (ConfigurationHelper.ToProtocolType(busType) == exportProjectExperiment.ProtocolType.MapEnum<torneTec.BusNavigator.Data.Model.Bus.Enums.ProtocolType>())
            {
                var columnSets = exportProjectExperiment.ColumnSets;
                if (columnSets.Any())
                {
                    // The rename runs before RemoveInvalidColumns so that old "ChecksumMode" IDs
                    // are looked up under their current name "ChecksumModel" rather than being
                    // dropped.
                    MigrateChecksumMode(columnSets);
                    RemoveInvalidColumns(columnSets, busType.ConvertAutomationToBusType());
                    // Converts each serialized set to the runtime model for the protocol's bus
                    // type.
                    columnSetsFromXml = columnSets.Select(a =>
                            a.GetBnInstance(ConfigurationHelper.ToProtocolType(busType).ConvertToBusType()))
                        .ToList();
                    return true;
                }

                var errorService = BusNavigatorServiceProvider.GetService<IErrorMessageService>();
                errorService.Show((int)CommonError.ColumnSetSerializingCurrentlyUnsupported, Severity.Error,
                    DialogFormat.Classic, null);
            }
            else
            {
                var errorService = BusNavigatorServiceProvider.GetService<IErrorMessageService>();
                errorService.Show((int)CommonError.WrongProtocolType, Severity.Error,
                    DialogFormat.Classic, new[] { busType.ToString() });
            }

            return false;
        }

        /// <summary>
        /// Removes each column whose ID cannot be mapped to a property ID for the bus type. A set
        /// stays in the list even if all of its columns are removed, and the looked-up value itself
        /// is discarded.
        /// </summary>
        private void RemoveInvalidColumns(List<ColumnSet> columnSetsFromXml, BusNavigatorCommonTypes.Data.BusType busType)
        {
            foreach (var setting in columnSetsFromXml)
            {
                setting.ColumnSetting.RemoveAll(column =>
                {
                    bool convertionSuccess = PropertyHelper.TryGetPropertyIdByEnumValueName(busType,
                        column.ID, out int propertyValue);

                    return !convertionSuccess;
                });
            }
        }

        /// <summary>
        /// Returns the guid of the column set which is the default, e.g. marked as active
        /// </summary>
        /// <param name="busType">The busType of the column set</param>
        /// <returns>The guid of the default column set. String.Empty if no default column set present</returns>
        public string GetDefaultGuid(BusType busType)
        {
            // Returns string.Empty when no setting exists for the bus type. When a setting exists
            // but its active Guid matches no working set, FirstOrDefault returns null and the
            // null-conditional access yields null rather than string.Empty.
            var monitoringViewSetting =
                MonitorDefaultSettings.MonitoringViewSettings.SingleOrDefault(a =>
                    a.ProtocolType.ToBusType() == busType);
            if (monitoringViewSetting != null)
            {
                var guid = monitoringViewSetting.WorkingColumnSets
                    .FirstOrDefault(cs => cs.Guid.Equals(monitoringViewSetting.GuidOfActiveColumnSet))?.Guid;
                return guid;
            }

            return string.Empty;
        }

        /// <summary>
        /// Sets the Guid of the default column set, e.g. the column set marked as active
        /// </summary>
        /// <param name="guidOfNewDefault">The guid which details the new default column set</param>
        /// <param name="busType">The bus type</param>
        public void SetDefaultGuid(BusType busType, string guidOfNewDefault)
        {
            // The request is ignored when the bus type has no setting or the Guid names no working
            // set. The event fires only after the value has actually been stored.
            var monitoringViewSetting =
                MonitorDefaultSettings.MonitoringViewSettings.SingleOrDefault(a =>
                    a.ProtocolType.ToBusType() == busType);
            if (monitoringViewSetting != null &&
                monitoringViewSetting.WorkingColumnSets.Any(cs => cs.Guid.Equals(guidOfNewDefault)))
            {
                monitoringViewSetting.GuidOfActiveColumnSet = guidOfNewDefault;
                OnColumnSetDefaultGuidChanged(monitoringViewSetting.GuidOfActiveColumnSet);
            }
        }

        /// <summary>
        /// Merges the new settings into the currentl ones.
        /// </summary>
        /// <param name="newSettings">The new settings.</param>
        private void MergeNewSettingsIntoCurrent(IObservableList<IMonitorDefaultSetting> newSettings)
        {
            // Each incoming setting is matched to the existing one by ProtocolType, and its
            // properties are copied onto that existing object. Holders of the existing object see
            // the new values, and an unmatched protocol makes Single throw.
            foreach (var newMonitoringViewSetting in newSettings)
            {
                var oldMonitoringViewSetting =
                    MonitorDefaultSettings.MonitoringViewSettings.Single(a =>
                        a.ProtocolType == newMonitoringViewSetting.ProtocolType);

                // update standard properties
                oldMonitoringViewSetting.GuidOfActiveColumnSet = newMonitoringViewSetting.GuidOfActiveColumnSet;
                oldMonitoringViewSetting.ProtocolType = newMonitoringViewSetting.ProtocolType;
                oldMonitoringViewSetting.Version = newMonitoringViewSetting.Version;
                oldMonitoringViewSetting.KernelViewMode = newMonitoringViewSetting.KernelViewMode;
                oldMonitoringViewSetting.KernelSubViewMode = newMonitoringViewSetting.KernelSubViewMode;
                oldMonitoringViewSetting.ScrollMode = newMonitoringViewSetting.ScrollMode;
                oldMonitoringViewSetting.IdDisplayFormat = newMonitoringViewSetting.IdDisplayFormat;
                oldMonitoringViewSetting.DataDisplayFormat = newMonitoringViewSetting.DataDisplayFormat;
                oldMonitoringViewSetting.BusStatisticsVisible = newMonitoringViewSetting.BusStatisticsVisible;
                oldMonitoringViewSetting.BusStatisticsWindowSize = newMonitoringViewSetting.BusStatisticsWindowSize;
                oldMonitoringViewSetting.SomeIpSdPorts = newMonitoringViewSetting.SomeIpSdPorts;

                // now update the column set
                MergeColumnSetsIntoMonitoringViewSettings(oldMonitoringViewSetting,
                    newMonitoringViewSetting.WorkingColumnSets);
            }
        }

        /// <summary>
        /// Works in three passes. Example: current {A, B} and new {B', C}. A is removed because its
        /// Guid is absent from the new sets. B is replaced by B' if the two are not equal. C is
        /// appended at the end. New sets with duplicate Guids make the Single call in the second
        /// pass throw.
        /// </summary>
        private void MergeColumnSetsIntoMonitoringViewSettings(IMonitorDefaultSetting currentMonitorDefaultSetting,
            IObservableList<IColumnSet> newColumnSets)
        {
            // Removes column sets which are not any more present after the settings are updated
            var columnSetsToRemove = currentMonitorDefaultSetting.WorkingColumnSets
                .Where(columnSet => newColumnSets.All(a => a.Guid != columnSet.Guid)).ToList();
            // Removal comes first, so the update pass below only visits sets whose Guid also
            // exists in the new sets and Single can find a partner.
            foreach (var columnSetToRemove in columnSetsToRemove)
            {
                currentMonitorDefaultSetting.WorkingColumnSets.Remove(columnSetToRemove);
            }

            // Updates the named and unnamed default column sets of the active column set, so it gets the new properties 
            // like "IsConfigured" or "SortOrder"
            foreach (var oldColumnSet in currentMonitorDefaultSetting.WorkingColumnSets.Except(columnSetsToRemove).ToList())
            {
                // The ToList above snapshots the sets, so Replace does not change the sequence
                // being looped over.
                var newColumnSet = newColumnSets.Single(a => a.Guid == oldColumnSet.Guid);
                if (!oldColumnSet.Equals(newColumnSet))
                {
                    currentMonitorDefaultSetting.WorkingColumnSets.Replace(oldColumnSet, newColumnSet);
                    // The rename check uses the old object still held after Replace. Name
                    // comparison is ordinal and case-sensitive, so "Foo" becoming "foo" raises
                    // ColumnSetRenamed.
                    if (!oldColumnSet.Name.Equals(newColumnSet.Name))
                    {
                        OnColumnSetRenamed(new ColumnSetNameEventArgs(newColumnSet.Guid, oldColumnSet.Name,
                            newColumnSet.Name));
                    }
                }
            }

            // Add new columns sets.
            var columnSetsToAdd = newColumnSets
                .Where(columnSet =>
                    currentMonitorDefaultSetting.WorkingColumnSets.All(a => a.Guid != columnSet.Guid)).ToList();
            // Computed after the replacements, so sets already present under the same Guid are not
            // added a second time.
            foreach (var columnSet in columnSetsToAdd)
            {
                currentMonitorDefaultSetting.WorkingColumnSets.Add(columnSet);
            }
        }

        /// <summary>
        /// Invokers the <see cref="ColumnSetDefaultGuidChanged"/> event.
        /// </summary>
        /// <param name="e">The <see cref="T:System.String"/> instance containing the event data.</param>
        protected virtual void OnColumnSetDefaultGuidChanged(string e)
        {
            // The null-conditional invoke makes raising the event a no-op when nothing is
            // subscribed.
            ColumnSetDefaultGuidChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Called when [column set renamed].
        /// </summary>
        /// <param name="e">The <see cref="ColumnSetNameEventArgs" /> instance containing the event data.</param>
        protected virtual void OnColumnSetRenamed(ColumnSetNameEventArgs e)
        {
            // Virtual so a derived class can intercept rename notifications; with no subscribers
            // nothing happens.
            ColumnSetRenamed?.Invoke(this, e);
        }
    }
}
