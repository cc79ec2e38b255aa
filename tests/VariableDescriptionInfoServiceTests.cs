/*
 * Checks how the description-info service registered with the host resolves a processor. It takes
 * the processor's parent bus configuration and passes the PoExperimentName of its platform to the
 * active experiment of IVariablesManagement. That gives the active legacy description, which the
 * wrapper converter turns into a container part. The container's bus data supplies the file name,
 * and the root group's bus-model references supply the clusters. AdapterHost makes the
 * variables-management object available for the length of the using block. A second lookup with a
 * processor whose configuration has no platform shows the empty result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService.Enums;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.Data.Model.Configuration.Interfaces;
using torneTec.BusNavigator.Data.Model.Features.Interfaces;
using torneTec.Common.BasicVarDesc;
using torneTec.Common.VariableFramework.VariableDescriptionModel;
using torneTec.ControlDesk.VariablesManagementInterfaces;
using torneTec.InterfaceDefinitions.PlatformManagement;
using Xunit;

namespace BusNavigatorConfigurationAdapter.Tests
{
    /// <summary>The host asks the registered service for the description info of a processor.</summary>
    [Collection("Host")]
    public class VariableDescriptionInfoServiceTests
    {
        [Fact]
        public void ProcessorOfAPlatformGivesItsDescriptionFileAndCluster()
        {
            // The processor's bus configuration runs on platform "Platform1", whose active description holds one CAN cluster.
            var cluster = HostObject.Of<IBusCANCluster>(new { UniqueIdentifier = "clu1" });
            // The root group's bus data lists exactly one reference, to the cluster. The cluster's
            // UniqueIdentifier "clu1" becomes both the dictionary key and the ID in the assert
            // below.
            var busData = HostObject.Of<IBusData>(new { BusModelReferences = new List<IBusModelReference> { HostObject.Of<IBusModelReference>(new { Reference = cluster }) } });
            var root = HostObject.Of<IGroup>(new
            {
                Name = "CAN_Cluster",
                FormatSpecificData = HostObject.Of<IGroupFormatSpecificData>(new { BusData = HostObject.Of<IBusGroupData>(new { BusData = busData }) }),
            });
            // The path includes the temp directory, but the assert expects only "bus.xml", so
            // FileName holds the file name without its directory.
            var container = HostObject.Of<IVariableDescriptionContainer>(new
            {
                FormatSpecificData = HostObject.Of<IContainerFormatSpecificData>(new
                {
                    BusData = HostObject.Of<IContainerBusData>(new { VariableDescriptionFile = Path.Combine(Path.GetTempPath(), "bus.xml") }),
                }),
            });
            var part = HostObject.Of<IVariableDescriptionContainerPart>(new { RootGroup = root, Container = container });
            var legacy = HostObject.Of<IVDVariableDescription>();
            // Each delegate returns its object only for the exact expected input, either
            // "Platform1" or the legacy description, and null for anything else. A lookup that
            // takes a different path therefore finds nothing.
            var variablesManagement = HostObject.Of<IVariablesManagement>(new
            {
                ActiveExperiment = HostObject.Of<IVmExperiment>(new
                {
                    GetActiveLegacyVariableDescriptionOfPlatform = (Func<string, IVDVariableDescription>)(id => id == "Platform1" ? legacy : null),
                }),
                VarDescWrapperConverter = HostObject.Of<IVarDescWrapperConverter>(new
                {
                    GetModernForLegacy = (Func<IVDVariableDescription, IVariableDescriptionContainerPart>)(d => d == legacy ? part : null),
                }),
            });
            // PoExperimentName "Platform1" is the key that the service passes to
            // GetActiveLegacyVariableDescriptionOfPlatform.
            var configuration = HostObject.Of<IBusConfiguration>(new { Platform = HostObject.Of<IPlatformObject>(new { PoExperimentName = "Platform1" }) });
            var processor = HostObject.Of<IProcessor>(new { Parent = configuration });

            // The dictionary maps each interface type to the object returned for it while the host
            // is alive.
            using (new AdapterHost(new Dictionary<Type, object> { [typeof(IVariablesManagement)] = variablesManagement }))
            {
                var system = BusNavigatorServiceProvider.GetService<IFlexRayVariableDescriptionInfoService>()
                    .GetFlexRayVariableDescriptionInfo(processor).System;

                Assert.Equal("bus.xml", system.FileName);
                var fxCluster = Assert.Single(system.FxClusters);
                // Key and ID both come from UniqueIdentifier "clu1", and Name comes from the root
                // group.
                Assert.Equal(("clu1", "CAN_Cluster", "clu1", FxBusClusterTypeConstants.CAN),
                             (fxCluster.Key, fxCluster.Value.Name, fxCluster.Value.ID, fxCluster.Value.ClusterType));

                // A processor whose bus configuration has no platform has no description: no file and no cluster.
                var none = BusNavigatorServiceProvider.GetService<IFlexRayVariableDescriptionInfoService>()
                    .GetFlexRayVariableDescriptionInfo(HostObject.Of<IProcessor>(new { Parent = HostObject.Of<IBusConfiguration>() })).System;
                // A configuration with no platform gives a null file name and an empty cluster
                // collection, not an exception.
                Assert.Null(none.FileName);
                Assert.Empty(none.FxClusters);
            }
        }
    }
}
