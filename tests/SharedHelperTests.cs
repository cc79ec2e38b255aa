using System;
using System.Collections.Generic;
using System.IO;
using torneTec.BusNavigator.Business.Enums;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.Common.ServiceProvider;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.ProjectExperimentInternalLib5;
using Xunit;

namespace BusNavigatorConfigurationAdapter.Tests
{
    [Collection("Host")]
    public class SharedHelperTests
    {
        [Fact]
        public void PlatformTypeIsLookedUpByNameAsExtension()
        {
            var platform = HostObject.Of<IPlatformObject>(new { PoExperimentName = "Platform1", ProvidedPlatformType = PfmPlatformType.BusTools4fiberopticLinEsy });
            var access = HostObject.Of<IExperimentPlatformAccess>(new
            {
                GetPlatform = (Func<string, IPlatformObject>)(name => name == "Platform1" ? platform : null),
            });
            new ServiceProvider().AddService(typeof(IExperimentPlatformAccess), access);
            try
            {
                Assert.Equal(PfmPlatformType.BusTools4fiberopticLinEsy, "Platform1".GetPlatformTypeByName());
                Assert.Equal(PfmPlatformType.Unsupported, "Platform2".GetPlatformTypeByName());
                Assert.Equal(SystemType.LIN, PlatformManagementHelper.GetSystemTypeByPlatformName("Platform1"));
                Assert.Equal(SystemType.Undefined, PlatformManagementHelper.GetSystemTypeByPlatformName("Platform2"));
            }
            finally
            {
                new ServiceProvider().RemoveService(typeof(IExperimentPlatformAccess));
            }
        }

        [Fact]
        public void UserDatabaseIsCopiedIntoTheBackupFolderAndRegistered()
        {
            string directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(directory);
            string database = Path.Combine(directory, "user.dbc");
            File.WriteAllText(database, "VERSION \"\"");
            // The bus navigator node holds the full folder path in its name.
            var busNavigatorItem = HostObject.Of<IDSNavigatorItem5>(new { StoragePath = directory, Name = Path.Combine(directory, "BusNavigator"), DisplayName = "BusNavigator" });
            var added = new List<IDSNavigatorItem>();
            var experiment = HostObject.Of<IDSExperiment>(new
            {
                GetRootItem = (Func<string, string, IDSNavigatorItem>)((component, root) => busNavigatorItem),
                AddItem = (Action<IDSNavigatorItem, IDSNavigatorItem>)((item, parent) => added.Add(item)),
            });
            var project = HostObject.Of<IDSProject>(new { GetActiveExperiment = (Func<IDSExperiment>)(() => experiment) });
            var projectManager = HostObject.Of<IDSProjectManager>(new
            {
                GetActiveProject = (Func<IDSProject>)(() => project),
                NewItem = (Func<IDSNavigatorItem>)(() => HostObject.Of<IDSNavigatorItem7>()),
            });
            new ServiceProvider().AddService(typeof(IDSProjectManager), projectManager);
            try
            {
                Assert.True(ProjectExperimentHelper.AddUDDBDataBase("CanA", database));

                Assert.Equal("VERSION \"\"", File.ReadAllText(Path.Combine(directory, "BusNavigator", "CanA", "user.dbc")));
                Assert.Equal(2, added.Count);
            }
            finally
            {
                new ServiceProvider().RemoveService(typeof(IDSProjectManager));
                Directory.Delete(directory, true);
            }
        }
    }
}
