/*
 * Tests the global settings service's monitoring-view defaults and its import and export of column
 * set files. Each test uses a fresh AdapterHost with a recording message handler and its own
 * temporary directory. Defaults and Set build CAN monitoring settings and column sets in
 * serialized form, which tests convert with GetBnInstance or SerializationHelper.GetXml. Sha1
 * reproduces the hash trailer that import checks, so tests can write hand-built files the service
 * accepts, or corrupt an exported file so that it is refused. Messages the service reports are
 * read back from the handler's Submitted and Displayed lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using torneTec.BusNavigator.BusConfigurationManager.SerializationV4;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Helper;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Properties;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.GlobalSettingsService;
using torneTec.BusNavigator.Internal.MonitoringViewSettings;
using torneTec.BusNavigator.Services.ErrorService;
using torneTec.BusNavigator.Services.GlobalSettingsService;
using torneTec.Common.MessageHandler;
using Xunit;
using BusType = torneTec.BusNavigator.Data.Model.Bus.Enums.BusType;

namespace BusNavigatorConfigurationAdapter.Tests
{
    /// <summary>
    /// Tests in the same xUnit collection never run in parallel with one another, so these tests do
    /// not overlap with the other Host tests.
    /// </summary>
    [Collection("Host")]
    public class GlobalSettingsServiceTests : IDisposable
    {
        /// <summary>
        /// A unique folder name per test instance keeps each test's files apart; the N format
        /// leaves out the hyphens.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "gss" + Guid.NewGuid().ToString("N"));
        private readonly AdapterHost host = new AdapterHost();
        private readonly IGlobalSettingsService service = BusNavigatorServiceProvider.GetService<IGlobalSettingsService>();

        public GlobalSettingsServiceTests()
        {
            Directory.CreateDirectory(dir);
        }

        private RecordingMessageHandler handler => host.Messages;

        /// <summary>
        /// The temporary directory is deleted recursively, together with everything written into
        /// it.
        /// </summary>
        public void Dispose()
        {
            host.Dispose();
            Directory.Delete(dir, true);
        }

        private static MonitoringViewDefaultSetting Defaults(string activeGuid, params ColumnSet[] sets)
        {
            // Each settings object is for the CAN protocol and holds the given sets and the active
            // set's guid; the collection initializer adds it to the default setting's existing
            // list.
            var settings = new MonitoringViewSettings { ProtocolType = ProtocolType.Can, GuidOfActiveColumnSet = activeGuid, ColumnSet = sets.ToList() };
            return new MonitoringViewDefaultSetting { MonitoringViewSettings = { settings } };
        }

        private static ColumnSet Set(string guid, string name, params string[] columns)
        {
            // Every column gets width 50 and is marked configured, so only the IDs differ between
            // columns.
            return new ColumnSet { Guid = guid, Name = name, ColumnSetting = columns.Select(c => new Column { ID = c, Width = 50, IsConfigured = true }).ToList() };
        }

        private static string Sha1(string text)
        {
            using (var sha1 = SHA1.Create())
            {
                // Hashes the UTF-16 bytes of the text and formats the hash as hyphen-separated hex
                // pairs for the SHA1 trailer.
                return BitConverter.ToString(sha1.ComputeHash(Encoding.Unicode.GetBytes(text)));
            }
        }

        [Fact]
        public void MonitorDefaultsSetByXmlAreMergedAndReadBack()
        {
            var renamed = new List<ColumnSetNameEventArgs>();
            service.ColumnSetRenamed += (s, e) => renamed.Add(e);
            // The defaults start with g1 active and the sets g1 Default and g0 Dropped; the XML
            // then brings g1 under a new name and makes a new set g2 active.
            service.MonitorDefaultSettings =
                Defaults("g1", Set("g1", "Default", "Time"), Set("g0", "Dropped", "Data")).GetBnInstance();

            service.SetMonitoringViewDefaultSettingsByXml(
                SerializationHelper.GetXml(Defaults("g2", Set("g1", "Renamed", "Time"), Set("g2", "Second", "Identifier"))));

            // After the merge, only the XML's sets remain, in the XML's order; g0 is gone, and the
            // default follows the XML to g2.
            Assert.Equal(new[] { "Renamed", "Second" }, service.GetColumnSets(BusType.Can).Select(c => c.Name));
            Assert.Equal("g2", service.GetDefaultGuid(BusType.Can));
            var rename = Assert.Single(renamed);
            // A single rename event carries g1 with its old and new names; the added g2 and the
            // dropped g0 raise no rename.
            Assert.Equal(new[] { "g1", "Default", "Renamed" }, new[] { rename.Guid, rename.OldName, rename.NewName });
        }

        [Fact]
        public void OnlyAKnownColumnSetBecomesTheDefault()
        {
            var changes = new List<string>();
            service.ColumnSetDefaultGuidChanged += (s, e) => changes.Add(e);
            service.MonitorDefaultSettings = Defaults("g1", Set("g1", "Default", "Time"), Set("g2", "Other", "Time")).GetBnInstance();

            // The unknown guid is ignored without an event, while g2 is a known set, so it becomes
            // the default and raises one change event carrying g2.
            service.SetDefaultGuid(BusType.Can, "unknown");
            service.SetDefaultGuid(BusType.Can, "g2");

            Assert.Equal(new[] { "g2" }, changes);
            Assert.Equal("g2", service.GetDefaultGuid(BusType.Can));
        }

        [Fact]
        public void ExportedColumnSetsImportWithTheSameColumns()
        {
            var path = Path.Combine(dir, "sets.xml");
            // The set is converted with the common data model's CAN value, a different BusType
            // enum from the one passed to the service.
            var exported = Set("g1", "Mine", "Time", "ChecksumModel").GetBnInstance(torneTec.BusNavigator.BusNavigatorCommonTypes.Data.BusType.CAN);

            service.WriteColumnSetsToFile(BusType.Can, path, new List<IColumnSet> { exported });

            Assert.True(service.ReadColumnSetsFromFile(BusType.Can, path, out var imported));
            var set = Assert.Single(imported);
            Assert.Equal(new[] { "g1", "Mine" }, new[] { set.Guid, set.Name });
            // Every column's ID, width, configured flag and sort order must round-trip, compared
            // as tuples in order.
            Assert.Equal(exported.Columns.Select(c => Tuple.Create(c.ID, c.Width, c.IsConfigured, c.SortOrder)),
                set.Columns.Select(c => Tuple.Create(c.ID, c.Width, c.IsConfigured, c.SortOrder)));
            Assert.Empty(handler.Submitted);
        }

        [Fact]
        public void AFileWhoseHashDoesNotMatchIsRefused()
        {
            var path = Path.Combine(dir, "sets.xml");
            service.WriteColumnSetsToFile(BusType.Can, path, new List<IColumnSet> { Set("g1", "Mine", "Time").GetBnInstance(torneTec.BusNavigator.BusNavigatorCommonTypes.Data.BusType.CAN) });
            // Replacing the name changes the XML but not its hash trailer; the file is rewritten
            // in UTF-16.
            File.WriteAllText(path, File.ReadAllText(path).Replace("Mine", "Yours"), Encoding.Unicode);

            Assert.False(service.ReadColumnSetsFromFile(BusType.Can, path, out var imported));

            Assert.Null(imported);
            var message = Assert.Single(handler.Submitted);
            // The refusal is one warning whose code is CommonError.Success, whose first parameter
            // is the unsupported-file resource text padded to three, and which is also displayed.
            Assert.Equal(((int)CommonError.Success, torneTec.Common.MessageHandler.Severity.Warning), (message.MessageCode, message.Severity));
            Assert.Equal(new object[] { Resources.GlobalSettingsServiceReadColumnSetsFromFileUnsupportedFile, "", "" }, message.Parameters);
            Assert.Same(message, Assert.Single(handler.Displayed));
        }

        [Fact]
        public void ImportMigratesChecksumModeDropsUnknownColumnsAndChecksTheProtocol()
        {
            var path = Path.Combine(dir, "old.xml");
            // This file is built by hand: the XML of a ProjectExperimentSetting, a newline, then a
            // SHA1 trailer over the XML, which the import accepts.
            var xml = SerializationHelper.GetXml(new ProjectExperimentSetting(new List<ColumnSet> { Set("g1", "Old", "ChecksumMode", "NoSuchColumn") }, ProtocolType.Can));
            File.WriteAllText(path, $"{xml}{Environment.NewLine}<SHA1>{Sha1(xml)}</SHA1>", Encoding.Unicode);

            Assert.True(service.ReadColumnSetsFromFile(BusType.Can, path, out var imported));
            // ChecksumMode is migrated to ChecksumModel and NoSuchColumn is dropped, leaving one
            // column.
            Assert.Equal(new[] { (int)MonitorColumnProperty.ChecksumModel }, Assert.Single(imported).Columns.Select(c => c.ID));

            // The second file has a valid hash but the SomeIp protocol, so reading it as CAN must
            // fail.
            xml = SerializationHelper.GetXml(new ProjectExperimentSetting(new List<ColumnSet> { Set("g1", "Old", "Time") }, ProtocolType.SomeIp));
            File.WriteAllText(path, $"{xml}{Environment.NewLine}<SHA1>{Sha1(xml)}</SHA1>", Encoding.Unicode);

            Assert.False(service.ReadColumnSetsFromFile(BusType.Can, path, out _));
            // The single submitted message carries WrongProtocolType, which also shows that the
            // successful first read reported nothing.
            Assert.Equal((int)CommonError.WrongProtocolType, Assert.Single(handler.Submitted).MessageCode);
        }
    }
}
