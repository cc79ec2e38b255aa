/*
 * Parses a system description text into its version, system type, master and slaves, and checks
 * the configuration file names each processor derives from its File entry. A second test writes
 * small files into a temporary directory and checks that the FIBEX and FlexRay configuration
 * checkers tell valid files from others, including a missing one.
 */
using System.IO;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper.Checkers;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.SdfHandler;
using Xunit;
using SdfSystem = torneTec.BusNavigator.BusNavigatorConfigurationAdapter.SdfHandler.System;

namespace BusNavigatorConfigurationAdapter.Tests
{
    public class SdfAndFileCheckTests
    {
        /// <summary>
        /// The master is masterA, although it is RTP1; the slaves come out in RTP order without it:
        /// slaveB (RTP0), slaveC (RTP2), slaveD (RTP3).
        /// </summary>
        private const string Sdf =
            "[SystemDescription]\nVersion=2.1\nStatus=OK\nSystemType=MultiProcessorSystem\n" +
            "RTP0=slaveB\nRTP1=masterA\nRTP2=slaveC\nRTP3=slaveD\n" +
            "[masterA]\nType=DS1202\nState=Enabled\nServiceID=1\nBoardName=ds1202\nFile=app.x86\n" +
            "[slaveB]\nType=DS2510\nState=Disabled\nServiceID=2\nFile=io.x86\n" +
            "[slaveC]\nType=OFFLINE\nState=Enabled\nServiceID=3\nFile=model.sdf\n" +
            "[slaveD]\nType=DS1103\nState=Enabled\nServiceID=4\nFile=old.x86\n";

        [Fact]
        public void SdfGivesMasterSlavesTypesAndDerivedFileNames()
        {
            var system = new SdfSystem(Sdf);

            Assert.Equal("2.1", system.Version);
            Assert.Equal(SystemType.MultiProcessorSystem, system.SystemType);
            Assert.Equal("masterA", system.Master.Name);
            Assert.Equal(ProcessorType.DS1202, system.Master.ProcessorType);
            Assert.Equal(ProcessorState.Enabled, system.Master.ProcessorState);
            // Master names keep the base of File=app.x86 and add a bus-specific suffix and
            // extension; slave names below use the bare base, e.g. io.x86 gives io.cancfg.
            Assert.Equal("app_RTICANMM.cancfg", system.Master.CanConfigurationFile);
            Assert.Equal("app_RTILINMM.lincfg", system.Master.LinConfigurationFile);
            Assert.Equal("app_FRCT.flxcfg", system.Master.FlxConfigurationFile);

            Assert.Equal(3, system.Slaves.Count);
            var io = system.Slaves.Item(0);
            Assert.Equal("slaveB", io.Name);
            Assert.Equal(ProcessorType.DS2510, io.ProcessorType);
            Assert.Equal(2, io.ServiceID);
            Assert.Equal("io.cancfg", io.CanConfigurationFile);
            Assert.Equal("io.lincfg", io.LinConfigurationFile);
            Assert.Equal("io.flxcfg", io.FlxConfigurationFile);
            Assert.Equal("io.expswcfg", io.ExpSwConfigurationFile);
            var offline = system.Slaves.Item(1);
            Assert.Equal(ProcessorType.OFFLINE, offline.ProcessorType);
            // The offline processor's File=model.sdf still yields model.expswcfg, while its CAN
            // configuration name is empty.
            Assert.Equal("model.expswcfg", offline.ExpSwConfigurationFile);
            Assert.Equal(string.Empty, offline.CanConfigurationFile);
            Assert.Equal(ProcessorType.DS1103, system.Slaves.Item(2).ProcessorType);
        }

        // A FIBEX file needs exactly one FIBEX root in its namespace; a FlexRay configuration maps each bus to its FIBEX file.
        [Fact]
        public void FibexAndFlexRayConfigurationFilesAreRecognised()
        {
            // A randomly named directory under the temp path keeps runs apart; it is deleted
            // recursively at the end.
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            var fibex = Path.Combine(dir, "bus.xml");
            File.WriteAllText(fibex, "<fx:FIBEX xmlns:fx=\"http://www.asam.net/xml/fbx\" VERSION=\"3.1.0\"><fx:PROJECT ID=\"p\"/></fx:FIBEX>");
            var plain = Path.Combine(dir, "plain.xml");
            File.WriteAllText(plain, "<FIBEX/>");
            var config = Path.Combine(dir, "app.flxcfg");
            File.WriteAllText(config,
                "<EXP-SW-CFG xmlns=\"http://www.tornetec.de/ExpSWCfgFile\"><BUS-SYSTEMS>" +
                "<BUS-SYSTEM ID=\"FR_A\"><VARIATION-INFO><ABSOLUTE-FILE-PATH>D:\\db</ABSOLUTE-FILE-PATH>" +
                "<COM-MATRIX-FILE-NAME>bus.xml</COM-MATRIX-FILE-NAME></VARIATION-INFO></BUS-SYSTEM></BUS-SYSTEMS></EXP-SW-CFG>");

            Assert.True(new FibexChecker(fibex).IsFibexFile());
            Assert.False(new FibexChecker(plain).IsFibexFile());
            // A file that does not exist is reported as not FIBEX, with no exception.
            Assert.False(new FibexChecker(Path.Combine(dir, "missing.xml")).IsFibexFile());
            var checker = new FlxCfgChecker(config);
            Assert.True(checker.IsFlxCfgFile());
            // The entry is keyed by the BUS-SYSTEM ID and joins ABSOLUTE-FILE-PATH and
            // COM-MATRIX-FILE-NAME with a backslash.
            Assert.Equal("D:\\db\\bus.xml", checker.FibexFiles["FR_A"]);
            // A valid FIBEX file is not taken for a FlexRay configuration.
            Assert.False(new FlxCfgChecker(fibex).IsFlxCfgFile());
            Directory.Delete(dir, true);
        }
    }
}
